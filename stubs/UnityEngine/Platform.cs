// Stand-in for the engine (UnityEngine): Application, Input, Time and Debug of an Android phone, driven by the stand-in player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public static class Application
    {
        internal static bool quitRequested;
        /// <summary>
        /// Always Android here, whatever machine runs the code, while Unity reports the platform
        /// the player really runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
        /// <summary>
        /// Only prints the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }
    }

    public class Gyroscope
    {
        public Vector3 gravity { get; internal set; } = new Vector3(0, -1, 0);
        public bool enabled { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        // The player presses a key for the coming frame and clears presses when the frame ends.
        internal static void PressKey(KeyCode key) => pressed.Add(key);
        internal static void EndFrame() => pressed.Clear();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        static string Text(object message) => message?.ToString() ?? "Null";
        public static void Log(object message) => Console.WriteLine("[Log] " + Text(message));
        public static void LogError(object message) => Console.WriteLine("[Error] " + Text(message));
    }
}

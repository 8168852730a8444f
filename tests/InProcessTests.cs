/*
 * Exercises game code directly inside the test process rather than through a launched example.
 * Console output is captured so that it can be asserted on. The detection test starts a local
 * service through App. It points this process's SERVER_URL at that service and builds a small
 * scene from indented text. It then drives that scene with the player loop and with typed "wait"
 * and "show" commands. The "console" collection keeps these tests from running in parallel with
 * each other, because Capture swaps the process-wide Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Calls that no control of the scene makes, run in this process with the player's own loop.
[Collection("console")]
public class InProcessTests
{
    [Fact]
    public void AndroidADHelper_SplashLogsTheActivitysTest()
    {
        // Only the console text is checked, so the splash call must write its activity line
        // through Console.Out while Capture holds it.
        var console = Capture(() => AndroidADHelper.ShowSplashAd());
        Assert.Contains("[Error] activity: test ok", console);
    }

    [Fact]
    public void GetImg_UploadsToGameInfoUrlAndMakesDancersFromTheReply()
    {
        using var app = new App();
        // App.Start passes SERVER_URL only to child processes, and GetImg runs in this process, so
        // the variable must be set here before the upload.
        Environment.SetEnvironmentVariable("SERVER_URL", app.Url);
        // Each indented line is a child of the line above it. The Cam line names the objects that
        // its PhoneCamera is wired to.
        var root = StandIn.PrefabText.Build("Canvas: size=1280,720\n  AnimTrans: size=1280,720 AudioSource BeatDetection\n  Bg: RawImage\n  Text: Text\n"
            + "  Cam: PhoneCamera canvas=. rawImgBg=Bg animTrans=AnimTrans text=Text");
        var camera = root.transform.Find("Cam").GetComponent<PhoneCamera>();
        var photo = new Texture2D(2, 2);
        photo.LoadImage(File.ReadAllBytes(App.Sample));
        // The photo and its rectangle go straight into PhoneCamera's private fields, which nothing
        // in this scene sets. The rectangle covers the whole sample image.
        Set(camera, "originalTex", photo);
        Set(camera, "sourceRect", new Rect(0, 0, photo.width, photo.height));
        bool done = false;
        // GetImg only starts the request. The callback has to run inside the player loop below,
        // which waits 12 seconds, and the test asserts it ran with the console text as the failure
        // message.
        camera.GetImg(() => done = true);
        var console = Capture(() => StandIn.Player.Run(root, new StringReader("wait 12\nshow AnimTrans"), 4));
        Assert.True(done, console);
        Assert.Equal(5, App.Count(console, "Dancer(Clone)"));
        Assert.Contains("Bottle: sprite=106x126", console);
        // Of the five dancers, exactly three must have bottleType 0.
        Assert.Equal(3, GameInfo.Instance().allObj.FindAll(o => o.GetComponent<DanceContrl>().bottleType == 0).Count);

        // A song with a low thump and a high click every half second: its beats drive each band's
        // move (code "1,2,3,4": low, whole and high bands warp the TL, TR and BL corners) and the mouth.
        File.WriteAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Music", "beat.wav"), BeatWav());
        // The clip is loaded from the file written just above, so the write has to come first.
        root.transform.Find("AnimTrans").GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/beat");
        // Each dancer is stopped and played again so that it starts over with the new clip.
        foreach (var o in GameInfo.Instance().allObj) { o.GetComponent<DanceContrl>().StopDance(); o.GetComponent<DanceContrl>().PlayDance(); }
        // After 2 seconds of playback, AnimTrans is shown 30 times at 0.1-second steps, which
        // covers about six of the song's half-second beats.
        console = Capture(() => StandIn.Player.Run(root, new StringReader("wait 2\n" + string.Concat(Enumerable.Repeat("wait 0.1\nshow AnimTrans\n", 30))), 4));
        foreach (var part in new[] { "cornerOffsetTL", "cornerOffsetTR", "cornerOffsetBL", "Mouth: sprite=4_0" }) Assert.Contains(part, console);
    }

    /// <summary>
    /// Builds a standard 10-second, 8 kHz, mono, 8-bit PCM WAV in memory. It has a 44-byte header,
    /// and the RIFF size is 36 plus the 80000 data bytes.
    /// </summary>
    static byte[] BeatWav()
    {
        const int rate = 8000, n = rate * 10;
        var wav = new MemoryStream();
        var w = new BinaryWriter(wav);
        w.Write("RIFF"u8); w.Write(36 + n); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8); w.Write("data"u8); w.Write(n);
        for (int i = 0; i < n; i++)
        {
            // t is the time inside the current half-second period. For example, sample 4100 gives
            // 100 % 4000 / 8000 = 0.0125 seconds.
            double t = i % (rate / 2) / (double)rate;
            // An 80 Hz sine at 0.8 sounds for the first 0.06 seconds of each period. For the first
            // 0.01 seconds, a square wave of ±0.15 that flips every two samples (2000 Hz) is added
            // on top.
            double v = (t < 0.06 ? 0.8 * Math.Sin(2 * Math.PI * 80 * t) : 0) + (t < 0.01 ? (i % 4 < 2 ? 0.15 : -0.15) : 0);
            // Unsigned 8-bit samples centre on 128. The peak of |v| = 0.95 gives bytes between 7
            // and 248, so the cast never wraps.
            w.Write((byte)(128 + 127 * v));
        }
        return wav.ToArray();
    }

    /// <summary>
    /// Sets a private instance field by name. A misspelt field makes GetField return null, and
    /// SetValue then throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    static string Capture(Action action)
    {
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        // The finally restores the old writer even when the action throws, so later tests still
        // write to the real console.
        try { action(); } finally { Console.SetOut(old); }
        return text.ToString();
    }
}

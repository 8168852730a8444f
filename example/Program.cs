// The start: does the engine's part. It builds the scene of Scene.prefab (the objects that the
// scripts look up, with their inspector fields wired) and hands it to the stand-in player, which
// runs the frames and reads the typed commands from the console. `--speed N` runs N times faster.
using System;
using System.Globalization;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        float speed = args.Length == 2 && args[0] == "--speed" ? float.Parse(args[1], CultureInfo.InvariantCulture) : 1f;
        var root = StandIn.PrefabText.Build(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scene.prefab")));
        StandIn.Player.Run(root, Console.In, speed);
    }
}

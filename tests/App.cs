using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

// Runs the program as a user does: the service stand-in on a loopback port, then the example
// with typed commands; the output is what the console showed.
public sealed class App : IDisposable
{
    public static readonly string Root = FindRoot();
    static readonly string Config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
    public static readonly string Sample = Path.Combine(Root, "stubs", "sample.png");

    public readonly string Url;
    public readonly string WorkDir = Directory.CreateTempSubdirectory("app").FullName;
    Process server;

    public App(string serverArgs = "")
    {
        int port = FreePort();
        Url = "http://127.0.0.1:" + port;
        server = Start(Path.Combine(Root, "stubs", "Server", "bin", Config, "net10.0", "Server.dll"), "--port " + port + " " + serverArgs);
        server.OutputDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        using var http = new HttpClient();
        for (int i = 0; i < 100; i++)
        {
            try { http.GetAsync(Url + "/Config.txt").Result.Dispose(); return; }
            catch (AggregateException) { Thread.Sleep(100); }
        }
    }

    // Stores a file in the service stand-in (as the OSS client does).
    public void Put(string name, string text)
    {
        using var http = new HttpClient();
        http.PutAsync(Url + "/" + name, new StringContent(text)).Result.EnsureSuccessStatusCode();
    }

    // Stops the service as run.sh does (SIGTERM), so it deletes its data folder.
    public void StopServer() { Process.Start("kill", server.Id.ToString()).WaitForExit(); server.WaitForExit(); }

    // Types the commands into the program and returns all it printed once it has ended.
    public string Run(string commands, string webcam = null, float speed = 4)
    {
        var p = Start(Path.Combine(Root, "example", "bin", Config, "net10.0", "Example.dll"), "--speed " + speed, webcam ?? Sample);
        var output = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        p.StandardInput.Close();
        if (!p.WaitForExit(180000)) { p.Kill(true); }
        return output.Result;
    }

    // What the program printed for the n-th run of a command (from its "> " line to the next one).
    public static string After(string output, string command, int n = 1)
    {
        int i = -1;
        for (int k = 0; k < n; k++) i = output.IndexOf("> " + command + "\n", i + 1, StringComparison.Ordinal);
        if (i < 0) return "";
        int end = output.IndexOf("\n> ", i + 1, StringComparison.Ordinal);
        return end < 0 ? output.Substring(i) : output.Substring(i, end - i);
    }

    // The first line that starts (after its indentation) with start.
    public static string Line(string text, string start)
    {
        foreach (var l in text.Split('\n')) if (l.TrimStart().StartsWith(start, StringComparison.Ordinal)) return l.Trim();
        return null;
    }

    // The lines of the object shown on the line that starts with head, and of its children.
    public static string Block(string text, string head)
    {
        var lines = text.Split('\n');
        int i = Array.FindIndex(lines, l => l.TrimStart().StartsWith(head, StringComparison.Ordinal));
        if (i < 0) return "";
        int indent = lines[i].Length - lines[i].TrimStart().Length, j = i + 1;
        while (j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > indent) j++;
        return string.Join("\n", lines, i, j - i);
    }

    public static int Count(string text, string part) => text.Split(part).Length - 1;

    // How many different poses (the dancers' Bottle lines) the first n runs of a show command printed.
    public static int Poses(string output, string command, int n)
    {
        var poses = new System.Collections.Generic.HashSet<string>();
        for (int k = 1; k <= n; k++)
            poses.Add(string.Join("\n", Array.FindAll(After(output, command, k).Split('\n'), l => l.TrimStart().StartsWith("Bottle:"))));
        return poses.Count;
    }

    Process Start(string dll, string args, string webcam = null)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = WorkDir,
        };
        info.Environment["SERVER_URL"] = Url;
        if (webcam != null) info.Environment["WEBCAM_IMAGE"] = webcam;
        return Process.Start(info);
    }

    static int FreePort()
    {
        var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string FindRoot()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "DancingObjects.slnx"))) d = d.Parent;
        return d.FullName;
    }

    public void Dispose()
    {
        if (!server.HasExited) StopServer();
        try { Directory.Delete(WorkDir, true); } catch (IOException) { }
    }
}

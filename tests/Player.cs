using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the player as a user does: options, then one command a line; returns what it printed.</summary>
static class Player
{
    public const string GoHome = "tap UIManager.GoToHome\nwait 0.1\n";
    public const string ObbFolder = "Android/obb/com.example.paintings";

    public static string NewData() { return Directory.CreateTempSubdirectory("player-").FullName; }

    public static string Run(string data, string input, params string[] options)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(data);
        foreach (string option in options)
            start.ArgumentList.Add(option);
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(input);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>What was printed from the n-th screen command (0 first) up to the next one.</summary>
    public static string Screen(string output, int n) { return output.Split("[player] screen:")[n + 1]; }

    public static int Count(string text, string part) { return text.Split(part).Length - 1; }
}

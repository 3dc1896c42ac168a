using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Plays the example in a process of its own, its saves in a new folder of the test's.
static class Game
{
    // A new save folder holding what an earlier start would have left: Serializer's data and PlayerPrefs lines.
    public static string NewSave(string data = "", string prefs = "")
    {
        string save = Directory.CreateTempSubdirectory("bottle").FullName;
        File.WriteAllText(Path.Combine(save, "data.txt"), data);
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), prefs);
        return save;
    }

    // Each `show` that the commands give, a line an entry.
    public static string[][] Play(string save, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PERSISTENT_DATA_PATH"] = save;
        using Process game = Process.Start(start);
        // The closing quit ends the game once the commands run out.
        game.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        game.StandardInput.Close();
        // All output is read before WaitForExit, so a full pipe cannot leave both processes
        // waiting.
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        Assert.DoesNotContain("Exception", output);
        // Each show begins with its screen line. Text before the first one is dropped and the
        // prefix put back, so Read("screen") works on every show.
        return output.Split("screen: ").Skip(1).Select(s => ("screen: " + s).TrimEnd().Split('\n')).ToArray();
    }

    // What a line of a show says, or null where the show has no such line.
    public static string Read(this string[] show, string line)
    {
        // Skips the name and ": ". For example, "text Score: 3" read as "text Score" gives "3".
        return show.FirstOrDefault(l => l.StartsWith(line + ": "))?.Substring(line.Length + 2);
    }
}

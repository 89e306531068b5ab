/*
 * Boot-sequence tests: each one runs the player on a fresh data folder from Player.NewData with a
 * short command script, and then checks the text log that comes back. Some tests first place files
 * in the expansion folder. Order in the log is checked by comparing IndexOf positions, and an
 * early quit shows up as a missing screen dump.
 */
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void MissingObbIsFetchedThenMainLoads()
    {
        string data = Player.NewData();
        string output = Player.Run(data, "screen\n");
        // The fetch message must come before Main loads. After the fetch, both the main and the
        // patch expansion files must exist in the folder.
        Assert.True(output.IndexOf("fetched") < output.IndexOf("Scene loaded: Main"));
        Assert.True(File.Exists(Path.Combine(data, Player.ObbFolder, "main.1.com.example.paintings.obb")));
        Assert.True(File.Exists(Path.Combine(data, Player.ObbFolder, "patch.1.com.example.paintings.obb")));
    }

    [Fact]
    public void PresentObbLoadsMainAtOnceAndSplashFollows()
    {
        string data = Player.NewData();
        // Both files are written before the run, so the app must load Main without fetching and
        // then play the splash transition with its progress bar.
        Directory.CreateDirectory(Path.Combine(data, Player.ObbFolder));
        File.WriteAllText(Path.Combine(data, Player.ObbFolder, "main.1.com.example.paintings.obb"), "main");
        File.WriteAllText(Path.Combine(data, Player.ObbFolder, "patch.1.com.example.paintings.obb"), "patch");
        string output = Player.Run(data, "screen\n");
        Assert.DoesNotContain("fetched", output);
        Assert.Contains("Scene loaded: Main", output);
        Assert.Contains("transitionAnim {isTransitioning=True}", output);
        Assert.Contains("  progressBar\n", output);
    }

    [Fact]
    public void UnreadableObbEndsTheApp()
    {
        string data = Player.NewData();
        Directory.CreateDirectory(Path.Combine(data, Player.ObbFolder));
        // A symbolic link to a path that does not exist leaves the file present but unreadable.
        // The app must then log the load error and quit before Main loads or the screen command
        // runs.
        File.CreateSymbolicLink(Path.Combine(data, Player.ObbFolder, "main.1.com.example.paintings.obb"), Path.Combine(data, "gone", "main.obb"));
        string output = Player.Run(data, "screen\n");
        Assert.Contains("Error: WWW error", output);
        Assert.Contains("Application.Quit", output);
        Assert.DoesNotContain("Scene loaded: Main", output);
        Assert.DoesNotContain("[player] screen", output);
    }

    [Fact]
    public void FirstStartShowsTutorialsAndLaterStartGoesHome()
    {
        string data = Player.NewData();
        // The same data folder is run twice. The first start shows Tutorials with no back button,
        // and the second skips it and opens Home with the torch, continuous focus and camera set
        // up.
        string first = Player.Run(data, "screen\n");
        Assert.Contains("\n  Tutorials\n", first);
        Assert.DoesNotContain("BackButton", first);

        string later = Player.Run(data, "screen\n");
        Assert.DoesNotContain("Tutorials", later);
        Assert.Contains("\n  Home\n", later);
        Assert.Contains("flash_available", later);
        Assert.Contains("focus mode FOCUS_MODE_CONTINUOUSAUTO", later);
        Assert.Contains("camera on", later);
    }

    [Fact]
    public void FirstPlayGoingHomeFindsPaintings()
    {
        // Player.GoHome is prefixed so that even a first run reaches Home before the painting is
        // shown to the camera.
        string output = Player.Run(Player.NewData(), Player.GoHome + "see North_Shore\nwait 0.5\n");
        Assert.Contains("Analytics event: ar / found / north_shore / 0", output);
    }
}

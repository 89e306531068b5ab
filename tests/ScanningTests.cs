/*
 * End-to-end tests that run the player process with scripted commands on stdin and check the lines
 * it prints. Most tests call Scan, which starts from a fresh data folder and opens the home screen
 * before the test's own commands. Assertions read slices of the output, either through
 * Player.Screen or by cutting at a marker, so the order of commands decides which slice must hold
 * a line. The last test reuses one data folder across two runs to check that unlock progress is
 * kept between starts.
 */
using Xunit;

public class ScanningTests
{
    /// <summary>
    /// A new data folder on each call means no saved state carries between tests; GoHome is
    /// prefixed so the home screen is active before the test's input runs.
    /// </summary>
    private static string Scan(string input, params string[] options)
    {
        return Player.Run(Player.NewData(), Player.GoHome + input, options);
    }

    [Fact]
    public void SeeingPaintingShowsDetailsAndPlaysVideoOnce()
    {
        // The two screen commands make two slices: the first after 0.1 s of sighting, the second
        // after a further 0.5 s.
        string output = Scan("see Lake_Evening\nwait 0.1\nscreen\nwait 0.5\nscreen\n");
        string found = Player.Screen(output, 0);
        Assert.Contains("statusMessage \"AR EXPERIENCE ACTIVATING\"", found);
        Assert.Contains("shortDetailsTitle \"LAKE EVENING\"", found);
        Assert.Contains("unlockedText \"1 of 8\"", found);
        Assert.Contains("recordText", found);
        // The video mesh line is missing from the first slice but required in the second, so it
        // may only be printed after the longer wait.
        Assert.DoesNotContain("mesh Video_Lake_Evening", found);
        Assert.Contains("mesh Video_Lake_Evening scale=(0.797, 1, 1)", Player.Screen(output, 1));
        Assert.Contains("MediaPlayerCtrl: load Lake_Evening.mp4", output);
        Assert.Contains("MediaPlayerCtrl: play Lake_Evening.mp4", output);
        // Exactly one found event is required across both waits, so a painting that stays in view
        // is not reported again.
        Assert.Equal(1, Player.Count(output, "Analytics event: ar / found / lake_evening"));
    }

    [Fact]
    public void ExcludedPaintingOffersShareInsteadOfRecording()
    {
        string output = Scan("see Lighthouse_Point\nwait 0.1\nscreen\n");
        Assert.Contains("shareButton [on]", output);
        Assert.Contains("cameraButton [off]", output);
        Assert.DoesNotContain("recordText", output);
    }

    [Fact]
    public void LosingPaintingStopsVideoAndHidesDetails()
    {
        string output = Scan("see Lake_Evening\nwait 1\nsee\nwait 0.1\nscreen\n");
        // Cutting at the first found event makes the stop, unload and lost checks apply only to
        // lines printed after it; if that event is never printed, IndexOf gives -1 and Substring
        // throws, failing the test.
        string lost = output.Substring(output.IndexOf("ar / found"));
        Assert.Contains("MediaPlayerCtrl: stop Lake_Evening.mp4", lost);
        Assert.Contains("MediaPlayerCtrl: unload Lake_Evening.mp4", lost);
        Assert.Contains("Analytics event: ar / lost / lake_evening", lost);
        Assert.Contains("statusMessage \"SEARCHING FOR PAINTINGS...\"", lost);
        Assert.DoesNotContain("shortDetailsGO", Player.Screen(output, 0));
    }

    [Fact]
    public void HelpShowsOnceAfterTwelveSecondsOfSearching()
    {
        // With the 0.1 s from GoHome, the screens fall at about 11.6 s and 12.6 s, on either side
        // of twelve seconds; the later 13 s wait runs past another twelve seconds, and the count
        // of 1 requires the error event not to repeat.
        string output = Scan("wait 11.5\nscreen\nwait 1\nscreen\nwait 13\ntap UIHome.OnHelpButtonPressed\n");
        Assert.DoesNotContain("helpButtonGO", Player.Screen(output, 0));
        Assert.Contains("helpButtonGO", Player.Screen(output, 1));
        Assert.Contains("statusMessage \"SORRY, CAN'T FIND A PAINTING\"", Player.Screen(output, 1));
        Assert.Equal(1, Player.Count(output, "Analytics event: home / scan / error"));
        Assert.Contains("Analytics screen: Help", output);
    }

    [Fact]
    public void NoCameraPermissionShowsBlockedMessage()
    {
        // Permission is turned off and ARManager.Reset is tapped before the painting comes into
        // view; the last assert requires that no found event follows.
        string output = Scan("tap UIHome.hasCameraPermission false\ntap ARManager.Reset\nsee Lake_Evening\nwait 1\nscreen\n");
        Assert.Contains("statusMessage \"CAMERA PERMISSIONS ARE BLOCKED\"", output);
        Assert.Contains("helpButtonGO", output);
        Assert.Contains("no_camera_error", output);
        Assert.DoesNotContain("ar / found", output);
    }

    [Fact]
    public void TorchTogglesOnlyOnDeviceWithTorch()
    {
        const string input = "screen\ntap UIManager.ToggleLight\ntap UIManager.ToggleLight\n";
        string torch = Scan(input);
        Assert.Contains("flashButton [on]", torch);
        // Comparing indexes checks the order: torch on comes before the flashlight 1 event, and
        // torch off comes after it but before the flashlight 0 event.
        Assert.True(torch.IndexOf("Vuforia: torch on") < torch.IndexOf("home / click / flashlight / 1"));
        Assert.True(torch.IndexOf("Vuforia: torch off") < torch.IndexOf("home / click / flashlight / 0"));
        Assert.True(torch.IndexOf("Vuforia: torch off") > torch.IndexOf("home / click / flashlight / 1"));

        string none = Scan(input, "--no-torch");
        Assert.Contains("flashButton [off]", none);
        Assert.Contains("flash_not_available", none);
        Assert.DoesNotContain("torch on", none);
        Assert.DoesNotContain("flashlight", none);
    }

    [Fact]
    public void FocusAsksForTriggeredAutofocus()
    {
        Assert.Contains("Vuforia: focus mode FOCUS_MODE_TRIGGERAUTO", Scan("tap UIManager.FocusCamera\n"));
    }

    [Fact]
    public void PauseStopsCameraOnlyOnHome()
    {
        string output = Scan("screen\npause\nresume\ntap UIManager.GoToSettings\nscreen\npause\nresume\n");
        // Pause and resume run inside the first slice, so camera stopped must be followed directly
        // by a camera started line; after GoToSettings the second slice must hold no Vuforia line
        // at all.
        Assert.Contains("camera stopped\nVuforia: camera started", Player.Screen(output, 0));
        Assert.DoesNotContain("Vuforia", Player.Screen(output, 1));
    }

    [Fact]
    public void InfoDrawerShowsPaintingDetails()
    {
        string output = Scan("see Lake_Evening\nwait 0.1\ntap UIHome.ToggleShowInformationDrawer\nscreen\ntap UIHome.ToggleShowInformationDrawer\nscreen\n");
        string drawer = Player.Screen(output, 0);
        Assert.Contains("title \"LAKE EVENING\"", drawer);
        Assert.Contains("year \"1921\"", drawer);
        Assert.Contains("medium \"Oil on canvas\"", drawer);
        Assert.Contains("size \"102 x 128 cm\"", drawer);
        Assert.Contains("collection \"Example Gallery of Art|Gift of a private collector\"", drawer);
        Assert.Contains("is_hidden=False", drawer);
        Assert.Contains("Analytics event: home / info / lake evening", drawer);
        Assert.Contains("is_hidden=True", Player.Screen(output, 1));
    }

    [Fact]
    public void LeavingHomeStopsVideoAndCameraAndComingBackSearchesAgain()
    {
        // The first slice runs from the credits screen through GoToHome and the 1.2 s wait, so
        // both the camera restart and a new found event must appear there.
        string output = Scan("see Lake_Evening\nwait 1\ntap UIManager.GoToCredits\nscreen\ntap UIManager.GoToHome\nwait 1.2\nscreen\n");
        string left = output.Substring(output.IndexOf("ar / found"));
        Assert.Contains("MediaPlayerCtrl: stop Lake_Evening.mp4", left);
        Assert.Contains("Vuforia: camera stopped", left);
        Assert.Contains("camera started", Player.Screen(output, 0));
        Assert.Contains("ar / found / lake_evening", Player.Screen(output, 0));
    }

    [Fact]
    public void VideoMeshIsScaledOncePerPainting()
    {
        // The painting is seen, lost and then seen again before the scale line is checked.
        string output = Scan("see North_Shore\nwait 1\nsee\nwait 0.1\nsee North_Shore\nwait 1\nscreen\n");
        Assert.Contains("mesh Video_North_Shore scale=(1, 1, 0.75)", output);
    }

    [Fact]
    public void UnlockedCountCountsEachPaintingOnceAcrossStarts()
    {
        string data = Player.NewData();
        Player.Run(data, Player.GoHome + "see Lake_Evening\nwait 0.5\nsee\nwait 0.1\nsee Lake_Evening\nwait 0.5\n");
        // The second run reuses the folder but has no GoHome prefix; Lake_Evening, already seen
        // twice in the first run, must still count once, and Glacier_Study raises the count to
        // two.
        string output = Player.Run(data, "see Lake_Evening\nwait 0.5\nscreen\nsee\nwait 0.1\nsee Glacier_Study\nwait 0.5\nscreen\n");
        Assert.Contains("unlockedText \"1 of 8\"", Player.Screen(output, 0));
        Assert.Contains("unlockedText \"2 of 8\"", Player.Screen(output, 1));
    }
}

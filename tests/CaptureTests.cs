/*
 * Capture tests: a painting is put in front of the camera, and screenshots and recordings are then
 * taken through taps and clicks. The files written under Pictures and DCIM are inspected alongside
 * the log. Player.Screen(output, i) is read as the text after the i-th screen marker, so it holds
 * that dump and also whatever is logged after it. That is why one index can check both a hidden
 * canvas and the save that follows.
 */
using System.IO;
using System.Linq;
using StbImageSharp;
using Xunit;

public class CaptureTests
{
    /// <summary>
    /// Found goes home, shows Lake_Evening to the camera and waits one second so the painting is
    /// tracked before any capture starts.
    /// </summary>
    private const string Found = Player.GoHome + "see Lake_Evening\nwait 1\n";

    [Fact]
    public void ScreenshotIsSavedAsJpegOfTheScreen()
    {
        string data = Player.NewData();
        // The torch is switched on before the shot so the test can see it switched off again,
        // along with the video stopping, once the screenshot is taken.
        string output = Player.Run(data, Found + "tap UIManager.ToggleLight\ntap UIHome.CaptureScreenshot\nscreen\nwait 0.1\nscreen\n");
        Assert.Contains("Canvas (hidden)", Player.Screen(output, 0));
        string after = Player.Screen(output, 0);
        Assert.Contains("Analytics event: share / save_screenshot / Lake_Evening / 1", after);
        Assert.Contains("MediaPlayerCtrl: stop Lake_Evening.mp4", after);
        Assert.Contains("Vuforia: torch off", after);
        Assert.Contains("\n  _Share\n", Player.Screen(output, 1));
        string file = Directory.GetFiles(Path.Combine(data, "Pictures")).Single();
        Assert.StartsWith("Lake_Evening_photo_", Path.GetFileName(file));
        Assert.EndsWith(".jpg", file);
        // The saved file is decoded as an image to prove it is a real picture at the 1080x1920
        // screen size, not just a file with the right name.
        ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file));
        Assert.Equal((1080, 1920), (image.Width, image.Height));
    }

    [Fact]
    public void RecordingStopsByItselfAtTenSeconds()
    {
        string data = Player.NewData();
        // At 1.02 s the counter reads 00:01 and the bar is at 0.10, one tenth of the ten-second
        // limit. After another 9.5 s the total passes 10 s, so the recording must end on its own
        // and the Share page opens.
        string output = Player.Run(data, Found + "tap UIHome.StartRecording\nscreen\nwait 1.02\nscreen\nwait 9.5\nscreen\n");
        Assert.Contains("currentRecordingTime \"00:00\"", Player.Screen(output, 0));
        Assert.Contains("currentRecordingTime \"00:01\"", Player.Screen(output, 1));
        Assert.Contains("videoProgressBar fill=0.10", Player.Screen(output, 1));
        Assert.Contains("\n  _Share\n", Player.Screen(output, 2));
        Assert.Equal(1, Player.Count(output, "stopping, saving recording"));
        Assert.Contains(" at 1080x1920", output);
        string clip = Directory.GetFiles(Path.Combine(data, "DCIM")).Single();
        // Each line of the clip file counts as one frame, and the log must report the same count.
        // A range of 149 to 151 over ten seconds matches about fifteen frames per second.
        int frames = File.ReadAllLines(clip).Length;
        Assert.InRange(frames, 149, 151);
        Assert.Contains("with " + frames + " frames", output);
    }

    [Fact]
    public void StoppingRecordingEarlyStopsItOnce()
    {
        // The recording is stopped by hand at three seconds. The extra ten-second wait proves that
        // the automatic stop does not fire a second time.
        string output = Player.Run(Player.NewData(), Found + "tap UIHome.StartRecording\nwait 3\ntap UIHome.DoneRecordingVideo\nwait 10\n");
        Assert.Equal(1, Player.Count(output, "stopping, saving recording"));
        Assert.Contains("Analytics screen: _Share", output);
        // The number after the first " with " in the log is the frame count. Three seconds at
        // about fifteen per second gives 45, hence the range 44 to 46.
        Assert.InRange(int.Parse(output.Split(" with ")[1].Split(' ')[0]), 44, 46);
    }

    [Fact]
    public void LosingThePaintingWhileRecordingEndsTheClip()
    {
        string data = Player.NewData();
        // An empty see command takes the painting away. The recording must then end, the button
        // must revert to Start Recording, and the clip must keep about three seconds of frames.
        string output = Player.Run(data, Found + "tap UIHome.StartRecording\nwait 3\nsee\nwait 0.1\nscreen\n");
        Assert.Contains("GUI [Start Recording]", Player.Screen(output, 0));
        Assert.Contains("\n  _Share\n", Player.Screen(output, 0));
        Assert.InRange(File.ReadAllLines(Directory.GetFiles(Path.Combine(data, "DCIM")).Single()).Length, 44, 46);
    }

    [Fact]
    public void StoppingWithNoRecordingPageAwakeThrowsNothing()
    {
        // StopRecording is tapped before any painting is found or any recording is started. The
        // save message must still appear, with no exception in the log.
        string output = Player.Run(Player.NewData(), "tap VideoCapture.StopRecording\nwait 0.1\n");
        Assert.Contains("stopping, saving recording", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ScreenshotIsBlockedWhileRecordingUntilHomeIsShownAgain()
    {
        string output = Player.Run(Player.NewData(), Found + "tap UIHome.StartRecording\ntap UIHome.CaptureScreenshot\nwait 10\nscreen\n"
            + "tap UIManager.GoToHome\nwait 1.2\ntap UIHome.CaptureScreenshot\nwait 0.1\n");
        // The text before the first screen marker covers the screenshot tapped during recording,
        // and it must hold no trace of a screenshot. Only after GoToHome does the second tap log
        // one.
        Assert.DoesNotContain("screenshot", output.Split("[player] screen:")[0]);
        Assert.Contains("home / click / screenshot", Player.Screen(output, 0));
    }

    [Fact]
    public void CaptureButtonStartsAndStopsCapturing()
    {
        string data = Player.NewData();
        // The on-screen capture button both starts and stops the capture, and the clip it leaves
        // must hold exactly 16 frame lines.
        string output = Player.Run(data, Player.GoHome + "click [Start Recording]\nwait 1\nscreen\nclick [Stop Recording]\nwait 0.1\nscreen\n");
        Assert.Contains("GUI [Stop Recording]", output);
        Assert.Contains("GUI [Start Recording]", Player.Screen(output, 1));
        Assert.Equal(16, File.ReadAllLines(Directory.GetFiles(Path.Combine(data, "DCIM")).Single()).Length);
    }

    [Fact]
    public void ExcludedPaintingSharesGenericImage()
    {
        string data = Player.NewData();
        // For Lighthouse_Point, sharing uses generic.jpg written into the data folder. The
        // analytics line marks that share as generic.
        string output = Player.Run(data, Player.GoHome + "see Lighthouse_Point\nwait 1\ntap UIHome.OnShareGeneric\n");
        Assert.Contains("UniShare: " + Path.Combine(data, "generic.jpg") + " | Experience", output);
        Assert.Contains("Analytics event: home / share / generic Lighthouse_Point / 1", output);
        Assert.True(File.Exists(Path.Combine(data, "generic.jpg")));
    }
}

/*
 * Page navigation tests drive UIManager and the page controllers through tap commands. They read
 * the canvas dumps printed by screen and check analytics lines, dialogs and opened URLs in the
 * log. Most run the player through Player.Run, but one starts Program in-process so it can inspect
 * UIManager state directly. Log pieces are taken in two ways: with Player.Screen, the text after a
 * given screen marker, or by splitting on the marker, where piece i is the text logged before dump
 * i.
 */
using System.Linq;
using MSocial;
using Xunit;

public class PagesTests
{
    [Fact]
    public void EachGoToShowsItsPageAloneAndLogsIt()
    {
        // Each row pairs a UIManager method with the page name that its canvas dump and its
        // analytics screen line must show.
        string[,] pages =
        {
            { "GoToTutorials", "Tutorials" }, { "GoToSettings", "Settings" }, { "GoToCollection", "Art" },
            { "GoToPrivacyPolicy", "Privacy_Policy" }, { "GoToTermsOfUse", "Terms_of_Use" }, { "GoToDeveloper", "Developer" },
            { "GoToHelp", "Help" }, { "GoToGallery", "Galleries" }, { "GoToDocumentary", "Documentary" },
            { "GoToViewScreenshot", "_Share" }, { "GoToPermissions", "Permissions" }, { "GoToCredits", "Credits" }, { "GoToHome", "Home" },
        };
        string data = Player.NewData();
        // An empty first run uses up the first start, so the second run on this folder begins on
        // Home rather than Tutorials.
        Player.Run(data, "");
        string input = "";
        for (int i = 0; i < pages.GetLength(0); i++)
            input += "tap UIManager." + pages[i, 0] + "\nscreen\n";
        string output = Player.Run(data, input);
        for (int i = 0; i < pages.GetLength(0); i++)
        {
            // The text after the Canvas heading is the canvas dump. Lines indented by exactly two
            // spaces are its direct children, and the first word of each line is that child's
            // name.
            string canvas = Player.Screen(output, i).Split("\nCanvas\n")[1];
            string[] shown = canvas.Split('\n').Where(l => l.StartsWith("  ") && !l.StartsWith("   ")).Select(l => l.Trim().Split(' ')[0]).ToArray();
            // Only the side bar, the page itself and, on every page except Home, the back button
            // may be visible. Any other page left active would add a child and fail.
            Assert.Equal(pages[i, 1] == "Home" ? new[] { "sideBarAnimator", "Home" } : new[] { "sideBarAnimator", "BackButton", pages[i, 1] }, shown);
            // Piece i of the split is the text logged between the previous dump and dump i, so it
            // holds the analytics screen line for tap i.
            Assert.Contains("Analytics screen: " + pages[i, 1], output.Split("[player] screen:")[i]);
        }
    }

    [Fact]
    public void BackReturnsAlongTheHistoryAndHomeClearsIt()
    {
        // The history builds up as Home, Settings, Permissions, and two backs reach Settings and
        // then Home. Going to Credits and then to Home clears the history.
        string output = Player.Run(Player.NewData(), Player.GoHome + "tap UIManager.GoToSettings\ntap UIManager.GoToPermissions\n"
            + "tap UIManager.GoBack\nscreen\ntap UIManager.GoBack\nscreen\ntap UIManager.GoToCredits\ntap UIManager.GoToHome\ntap UIManager.GoBack\nscreen\n");
        Assert.Contains("\n  Settings\n", Player.Screen(output, 0));
        Assert.Contains("\n  Home\n", Player.Screen(output, 1));
        // The third back, with the history cleared, is expected to log an
        // InvalidOperationException while Home stays on screen.
        Assert.Contains("Exception: InvalidOperationException", output.Split("[player] screen:")[2]);
        Assert.Contains("\n  Home\n", Player.Screen(output, 2));
    }

    [Fact]
    public void SideBarTogglesAndNavigationHidesIt()
    {
        // Toggling shows the side bar, and any navigation hides it again.
        string output = Player.Run(Player.NewData(), "tap UIManager.ToggleShowSideBar\nscreen\ntap UIManager.GoToSettings\nscreen\n");
        Assert.Contains("sideBarAnimator {isHidden=False}", Player.Screen(output, 0));
        Assert.Contains("sideBarAnimator {isHidden=True}", Player.Screen(output, 1));
    }

    [Fact]
    public void GoToPaintingAndGoToShareSetWhatTheyShow()
    {
        // The app is started in-process so that UIManager can be inspected directly. Reading
        // paintings[2] needs at least three loaded paintings.
        Program.Start(new[] { "--data", Player.NewData() });
        Painting painting = UICollection.instance.paintings[2];
        // GoToPainting and GoToShare must set both the current page type and the static field that
        // holds the object passed in, without copying it.
        UIManager.instance.GoToPainting(painting);
        Assert.Equal(Page.Painting, UIManager.instance.currentPage.pageType);
        Assert.Same(painting, UIManager.currentPainting);
        SocialNetwork network = new SocialNetwork();
        UIManager.instance.GoToShare(network);
        Assert.Equal(Page.Share, UIManager.instance.currentPage.pageType);
        Assert.Same(network, UIManager.currentSocialNetwork);
        Assert.True(UIManager.instance.currentPage.gameObject.activeInHierarchy);
    }

    [Fact]
    public void EachLinkOpensItsUrlOnYesWithItsAnalyticsLine()
    {
        // The columns are: the page to open, the link method, the URL expected after answering
        // yes, and the expected analytics text. An empty last column makes that Contains check
        // pass for any log.
        string[,] links =
        {
            { "GoToHome", "UIManager.OpenAppWebsite", "https://app.example", "" },
            { "GoToHome", "UIManager.OpenAppWebsiteFromDrawer", "https://app.example", "home / click / website" },
            { "GoToCredits", "UICredits.OpenBRALATIALink", "http://broadcaster.example", "link-bralatia" },
            { "GoToCredits", "UICredits.OpenAlsaDexLink", "http://studio.example", "link-sl" },
            { "GoToCredits", "UICredits.OpenDorroTixsLink", "http://www.producer.example", "link-dorrotix" },
            { "GoToCredits", "UICredits.OpenSymeLiaLink", "http://fund.example", "link-symelia" },
            { "GoToCredits", "UICredits.OpenPelviDorLink", "http://www.network.example", "link-pelvidor" },
            { "GoToCredits", "UICredits.OpenMMLink", "https://www.gallery.example/", "link-mm" },
            { "GoToDocumentary", "UIDocumentary.OpenDocumentaryLink", "http://broadcaster.example/video/documentaries/where-the-universe-sings", "documentary / click / website" },
            { "GoToDocumentary", "UIDocumentary.OpenFacebookLink", "https://www.facebook.com/ExampleProducer/", "documentary / click / facebook" },
            { "GoToDocumentary", "UIDocumentary.OpenTwitterLink", "https://twitter.com/example_producer", "documentary / click / twitter" },
            { "GoToGallery", "UIGallery.OpenWebsite", "https://harbour.example", "gallery / click / harbour gallery website" },
            { "GoToGallery", "UIGallery.OpenMap", "https://maps.example/harbour", "gallery / click / map" },
            { "GoToGallery", "UIGalleries.OpenMapsCreditsLink", "http://www.openstreetmap.org/copyright", "" },
        };
        string input = "";
        for (int i = 0; i < links.GetLength(0); i++)
            input += "tap UIManager." + links[i, 0] + "\nwait 0.1\nscreen\ntap " + links[i, 1] + "\nanswer yes\n";
        string output = Player.Run(Player.NewData(), input);
        for (int i = 0; i < links.GetLength(0); i++)
        {
            string after = Player.Screen(output, i);
            Assert.Contains("Dialog: Leaving App: Are you sure you want to leave the app?", after);
            Assert.Contains("OpenURL: " + links[i, 2] + "\n", after);
            Assert.Contains(links[i, 3], after);
        }
    }

    [Fact]
    public void DialogOpensOnlyTheLastUrlOnYesAndNothingOnNo()
    {
        // Answering no opens nothing. Two links tapped before a single yes open only the later
        // one, so exactly one OpenURL appears, and it is for the MM link.
        string output = Player.Run(Player.NewData(), "tap UIManager.GoToCredits\ntap UICredits.OpenMMLink\nanswer no\nscreen\n"
            + "tap UICredits.OpenSymeLiaLink\ntap UICredits.OpenMMLink\nanswer yes\n");
        Assert.Contains("No button pressed", output.Split("[player] screen:")[0]);
        Assert.DoesNotContain("OpenURL", output.Split("[player] screen:")[0]);
        Assert.Equal(1, Player.Count(output, "OpenURL"));
        Assert.Contains("OpenURL: https://www.gallery.example/", output);
    }

    [Fact]
    public void GalleriesAreListedFromThePrefab()
    {
        string output = Player.Run(Player.NewData(), "tap UIManager.GoToGallery\nwait 0.1\nscreen\n");
        Assert.Contains("Harbour Gallery at=(-15, 660)\n        image\n        galleryNameText \"HARBOUR GALLERY\"", output);
        Assert.Contains("phoneText \"T: 555 0100\"", output);
        Assert.Contains("descriptionText \"Open daily|Free on Sundays\"", output);
        Assert.Contains("Hill Museum at=(-15, 310)", output);
        Assert.Contains("copyrightGO at=(0, -40)", output);
    }

    [Fact]
    public void TabletShiftsAndSizesPagesAndPhoneDoesNot()
    {
        // The same script runs once as a tablet and once as a phone. Settings is opened twice,
        // each time followed by a short wait, before the first dump.
        const string input = "tap UIManager.GoToSettings\nwait 0.1\ntap UIManager.GoToSettings\nwait 0.1\nscreen\ntap UIManager.GoToDocumentary\nwait 0.1\nscreen\n"
            + "tap UIManager.GoToPrivacyPolicy\nwait 0.1\nscreen\ntap UIManager.GoToTermsOfUse\nwait 0.1\nscreen\n";
        string tablet = Player.Run(Player.NewData(), input, "--tablet");
        // On a tablet, aboutText moves 80 units down and permissionsGO is not shown. The
        // documentary content and copy move 42 down, and the privacy and terms scroll areas get
        // heights of 4300 and 5400.
        Assert.Contains("versionText \"App Version: (v1.0)\"\n    aboutText local=(0, -80)\n", Player.Screen(tablet, 0));
        Assert.DoesNotContain("permissionsGO", Player.Screen(tablet, 0));
        Assert.Contains("content local=(0, -42)\n    copy local=(0, -42)", Player.Screen(tablet, 1));
        Assert.Contains("contentRect size=(0, 4300)", Player.Screen(tablet, 2));
        Assert.Contains("contentRect size=(0, 5400)", Player.Screen(tablet, 3));

        // On a phone no local offset or size appears anywhere in the log, so nothing is moved or
        // resized.
        string phone = Player.Run(Player.NewData(), input);
        Assert.Contains("versionText \"App Version: (v1.0)\"\n    aboutText\n", Player.Screen(phone, 0));
        Assert.DoesNotContain("local=", phone);
        Assert.DoesNotContain("size=", phone);
    }

    [Fact]
    public void OpenOSSettingsOpensTheAppsSettingsPage()
    {
        string output = Player.Run(Player.NewData(), "tap UIManager.GoToSettings\ntap SettingsController.OpenOSSettings\n");
        // The permissions analytics line must come immediately before the app-settings: URL is
        // opened.
        Assert.Contains("Analytics event: permissions / click / setting / 1\nOpenURL: app-settings:\n", output);
    }

    [Fact]
    public void SoundToggleIsKeptAcrossStarts()
    {
        string data = Player.NewData();
        // Each Screen piece starts right after its marker, so the volume line leads the dump.
        // Sound turned off in one run must still be off at the next start, and a second toggle
        // restores volume 1.
        Assert.StartsWith(" volume 0,", Player.Screen(Player.Run(data, "tap DataManager.ToggleSound\nscreen\n"), 0));
        string next = Player.Run(data, "screen\ntap DataManager.ToggleSound\nscreen\n");
        Assert.StartsWith(" volume 0,", Player.Screen(next, 0));
        Assert.StartsWith(" volume 1,", Player.Screen(next, 1));
    }

    [Fact]
    public void ResetErasesDataAndQuits()
    {
        string data = Player.NewData();
        // A reset after a painting is found must quit before the screen command runs. The next run
        // on the same folder then behaves as a first start, showing Tutorials, and counts only the
        // newly seen Glacier_Study as 1 of 8.
        string output = Player.Run(data, Player.GoHome + "see Lake_Evening\nwait 0.5\ntap UIManager.ResetData\nscreen\n");
        Assert.Contains("Application.Quit", output);
        Assert.DoesNotContain("[player] screen", output);
        string next = Player.Run(data, "screen\n" + Player.GoHome + "see Glacier_Study\nwait 0.5\nscreen\n");
        Assert.Contains("\n  Tutorials\n", Player.Screen(next, 0));
        Assert.Contains("unlockedText \"1 of 8\"", Player.Screen(next, 1));
    }
}

/*
 * Each test drives the example scene as a user would, through its own App. It types a script of
 * wait, click, show, tilt, key, select, slide and save commands and then asserts on the printed
 * output. App.After cuts the text that follows the n-th echo of a command. The shared Enter and
 * Detect prefixes move through login and detection first, so later steps can assume the main or
 * dance screen is open. Timings in the scripts are game seconds at App.Run's default speed of 4,
 * and several assertions depend on when a show falls relative to the animations.
 */
using System.IO;
using Xunit;

// One short test a job of shared/DESIGN.md, tapping through the example's scene as a user does.
public class JobTests
{
    /// <summary>
    /// Waits out the logo, taps the login background, and gives the main screen a second to fade
    /// in.
    /// </summary>
    public const string Enter = "wait 2.5;click Panel_Login/Bg;wait 1;";
    /// <summary>
    /// The 16-second wait gives the detection request, its polling and the building of the dancers
    /// time to finish before the dance panel is used.
    /// </summary>
    public const string Detect = Enter + "click Panel_Main/Bg/Btn_detect;wait 16;";
    public const string Dancers = "AnimTrans/Dancer(Clone)";

    /// <summary>
    /// The first show, at 1 second, must still be on the logo panel. The second, at 3 seconds, must
    /// be on login, with the 640x360 camera image as background.
    /// </summary>
    [Fact]
    public void Start_PlaysLogoThenPulsingLoginAndStartsCamera()
    {
        using var app = new App();
        var o = app.Run("wait 1;show;wait 2;show;wait 0.3;show Panel_Login/Bg/Text");
        Assert.Contains("Panel_Initial", App.After(o, "show"));
        Assert.DoesNotContain("Panel_Login", App.After(o, "show"));
        var login = App.After(o, "show", 2);
        Assert.DoesNotContain("Panel_Initial", login);
        Assert.Contains("Background: texture=640x360", login);
        // The login hint line is taken at 3 seconds and again 0.3 seconds later. The two must
        // differ in something printed on that line, which shows the text is animated.
        Assert.NotEqual(App.Line(login, "Text: \"点击"), App.Line(App.After(o, "show Panel_Login/Bg/Text"), "Text: \""));
    }

    [Fact]
    public void Config_LeavesOutForbiddenSongsAndOpensUpdatePanel()
    {
        using var app = new App();
        // Only music ids 2 and 7 are listed in the config. The first list loses "Paper Boats"
        // compared with the offline run below, and the second keeps three songs.
        app.Put("Config.txt", "{\"url\": \"http://download.example/new\", \"version\": \"1.0.2\", \"music\": \"2,7\"}");
        var o = app.Run("wait 3;show Panel_Version;show Panel_Dance/Bg/Up/Dropdown_music_1;show Panel_Dance/Bg/Up/Dropdown_music_2;click Panel_Version/Bg/Btn_web;wait 1");
        Assert.Contains("Bg: sprite=none", App.After(o, "show Panel_Version"));
        Assert.Contains("options=[Sunny Morning|Little Steps|Blue Lantern|Spring Dance]", o);
        Assert.Contains("options=[River Song|Firefly Night|Maple Road]", o);
        Assert.Contains("OpenURL: http://download.example/new", o);

        // Offline: the config cannot be read, and both song lists are built in full.
        app.StopServer();
        var offline = app.Run("wait 3;show Panel_Dance/Bg/Up/Dropdown_music_1");
        Assert.Contains("options=[Sunny Morning|Paper Boats|Little Steps|Blue Lantern|Spring Dance]", offline);
    }

    [Fact]
    public void UserId_IsFetchedAndKept_AnErrorReplyShowsNetworkError()
    {
        using var app = new App();
        // Both runs share WorkDir, where the example writes PlayerPrefs.json. The first run must
        // store a 12-hex-digit UserID.
        app.Run("wait 4");
        var prefs = File.ReadAllText(Path.Combine(app.WorkDir, "PlayerPrefs.json"));
        Assert.Matches("\"UserID\": ?\"[0-9a-f]{12}\"", prefs);
        app.Run("wait 1");
        // After a second run the file must be byte-identical, so a stored id is neither fetched
        // again nor rewritten.
        Assert.Equal(prefs, File.ReadAllText(Path.Combine(app.WorkDir, "PlayerPrefs.json")));
        app.StopServer();
        // With the service stopped, the same start-up request fails and the main screen's error
        // text must show its message.
        var o = app.Run("wait 3;show Panel_Main/Bg/Anim_error/Text");
        Assert.Contains("\"网络错误！\"", o);
    }

    [Fact]
    public void Enter_FadesInMainScreenAndShowsBanner()
    {
        using var app = new App();
        var o = app.Run("wait 2.5;click Panel_Login/Bg;wait 0.2;show Panel_Login;wait 1;show Panel_Main");
        // 0.2 seconds after the tap, the login panel must not print alpha=1, so it is still
        // fading. After another second the main panel must be fully opaque.
        Assert.DoesNotContain("alpha=1", App.After(o, "show Panel_Login"));
        Assert.Contains("Panel_Main: alpha=1", o);
        Assert.Contains("[Android] banner ad shown", o);
    }

    [Fact]
    public void Orientation_UprightShowsDetect_TiltedShowsTip()
    {
        using var app = new App();
        // The first show uses the default orientation, and each later show follows a tilt with a
        // 0.1-second settle.
        var o = app.Run(Enter + "show Panel_Main/Bg;tilt 0.2 -0.8 0.6;wait 0.1;show Panel_Main/Bg;"
            + "tilt 0.3 -0.9 0;wait 0.1;show Panel_Main/Bg;tilt 0 -0.7 0;wait 0.1;show Panel_Main/Bg;tilt 0 -0.8 0.7;wait 0.1;show Panel_Main/Bg");
        for (int i = 1; i <= 5; i++)
        {
            var main = App.After(o, "show Panel_Main/Bg", i);
            // The default pose and the tilt (0.2,-0.8,0.6) must show the detect button. The tilts
            // (0.3,-0.9,0), (0,-0.7,0) and (0,-0.8,0.7) must show the tip instead.
            Assert.Equal(i <= 2, main.Contains("Btn_detect"));
            Assert.Equal(i > 2, main.Contains("Tip"));
        }
    }

    [Fact]
    public void Detect_MakesDancersOfObjectsAndAdverts_FillsBackgroundAndOpensDance()
    {
        using var app = new App();
        string bg = Path.Combine(app.WorkDir, "bg.png");
        // The save command writes the background image to a PNG in WorkDir, which is read back
        // below.
        var o = app.Run(Detect + "show AnimTrans;show Panel_Dance;save ARCamera/RawImgBg " + bg);
        var anim = App.After(o, "show AnimTrans");
        // The dance must already be playing clip 1 when the dancers appear.
        Assert.Contains("clip=1 playing=True", anim);
        Assert.Equal(5, App.Count(anim, "Dancer(Clone)"));
        // Each dancer is its roi plus 5 pixels, at its centre on the canvas (twice the photo's size).
        Assert.Contains("Dancer(Clone): pos=(-405,-5)\n    Bottle: sprite=75x275", anim);
        Assert.Contains("Dancer(Clone): pos=(404,104)\n    Bottle: sprite=106x126", anim);
        Assert.Contains("Dancer(Clone): pos=(24,-146)\n    Bottle: sprite=184x94", anim);
        Assert.Contains("Dancer(Clone): pos=(560,-270)\n    Bottle: sprite=120x120", anim);
        Assert.Contains("Dropdown_music_1", App.After(o, "show Panel_Dance"));
        var tex = new UnityEngine.Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(bg));
        // Pixel (5,5) is taken as the background colour. Each listed point, where the sample photo
        // had an object, must be close to that colour once filled.
        var back = tex.GetPixel(5, 5);
        foreach (var (x, y) in new[] { (115, 176), (519, 230), (329, 105) })
            Assert.True(Near(back, tex.GetPixel(x, y)), "object left at " + x + "," + y);

        // The result is ready on the third poll; the object is near the right edge of a table lit
        // from the right, and its fill blends into the background beside it.
        using var slow = new App("--delay 2.5");
        var photo = new UnityEngine.Texture2D(640, 360);
        // The table is grey, brightening from 0.40 at x 0 to 0.52 at x 639. A red box covers x 560
        // to 630 and y 150 to 250.
        UnityEngine.Color Table(int x) { float grey = 0.4f + 0.12f * x / 639; return new UnityEngine.Color(grey, grey, grey, 1); }
        for (int x = 0; x < 640; x++)
            for (int y = 0; y < 360; y++) photo.SetPixel(x, y, x >= 560 && x <= 630 && y >= 150 && y <= 250 ? new UnityEngine.Color(1, 0, 0, 1) : Table(x));
        string table = Path.Combine(slow.WorkDir, "table.png");
        File.WriteAllBytes(table, photo.EncodeToPNG());
        // The custom table photo replaces the sample as the webcam image. Thirty seconds leaves
        // room for the slower polls.
        var edge = slow.Run(Enter + "click Panel_Main/Bg/Btn_detect;wait 30;show Panel_Dance;save ARCamera/RawImgBg " + bg, table);
        Assert.Contains("Dropdown_music_1", App.After(edge, "show Panel_Dance"));
        tex.LoadImage(File.ReadAllBytes(bg));
        // Pixel (635,200) lies between the red box and the image edge. Table(635) is 0.4 + 0.12 ×
        // 635 / 639, about 0.519 per channel. The fill there must come within Near of that, not of
        // the darker grey further left.
        Assert.True(Near(Table(635), tex.GetPixel(635, 200)), "fill at the right edge");
    }

    [Fact]
    public void Dance_PlaysSongRoutineAfterIntro_EndOfSongOpensEndPanel()
    {
        using var app = new App();
        // Then song "2": the bottle jumps to the top (local y 633), lands, and ends in its rest shape.
        string bottle = "show " + Dancers + "/Bottle";
        // Twelve shows 0.3 seconds apart sample the routine. Waiting 33 more seconds reaches the
        // end panel. Selecting index 1 then starts the next song, and the bottle is shown once at
        // 0.1 seconds, then 20 times at 0.03-second steps after 11.5 seconds, then once more after
        // 2 seconds.
        var o = app.Run(Detect + string.Concat(System.Linq.Enumerable.Repeat("show AnimTrans;wait 0.3;", 12)) + "wait 33;show Panel_End;"
            + "select Panel_Dance/Bg/Up/Dropdown_music_1 1;wait 0.1;" + bottle + ";wait 11.5;"
            + string.Concat(System.Linq.Enumerable.Repeat(bottle + ";wait 0.03;", 20)) + "wait 2;" + bottle);
        var dancers = App.After(o, "show AnimTrans");
        Assert.Contains("playing=True", dancers);
        // Each of the five dancers must carry one clone named either Yanhua or Chunlian.
        Assert.Equal(5, App.Count(dancers, "Yanhua(Clone)") + App.Count(dancers, "Chunlian(Clone)"));
        // How long detection took decides where in the routine the shows fall; the pose changes in any of them.
        Assert.True(App.Poses(o, "show AnimTrans", 12) > 1, o);
        Assert.Contains("Btn_rePlay", App.After(o, "show Panel_End"));
        // At least one of the quick bottle shows must catch the local position (0,633).
        Assert.Contains("pos=(0,633)", o);
        // The first and the 22nd (last) bottle shows print the same Bottle line, so the jump ends
        // in the shape the bottle started from.
        Assert.Equal(App.Line(App.After(o, bottle), "Bottle:"), App.Line(App.After(o, bottle, 22), "Bottle:"));
    }

    [Fact]
    public void Songs_ChoosingRestartsDance_Songs3And4LockDecorations_ListToggleSwitches()
    {
        using var app = new App();
        // The panel is shown four times: after choosing index 3, after index 4, after switching to
        // list 2 and choosing its index 2, and after switching back to list 1.
        var o = app.Run(Detect + "select Panel_Dance/Bg/Up/Dropdown_music_1 3;wait 0.1;show Panel_Dance/Bg;show AnimTrans;"
            + "select Panel_Dance/Bg/Up/Dropdown_music_1 4;wait 0.1;show Panel_Dance/Bg;"
            + "click Panel_Dance/Bg/Up/Mode_2/Toggle_2;select Panel_Dance/Bg/Up/Dropdown_music_2 2;wait 0.1;show Panel_Dance/Bg;show AnimTrans;"
            + "click Panel_Dance/Bg/Up/Mode_2/Toggle_1;wait 0.1;show Panel_Dance/Bg");
        var song4 = App.After(o, "show Panel_Dance/Bg");
        // After index 3, the eye toggle and the blink button are off and not interactable, and
        // AnimTrans is reset to clip 4, stopped at time 0.
        Assert.Contains("Toggle_eye: sprite=none isOn=False interactable=False", song4);
        Assert.Contains("Btn_anim: sprite=none interactable=False", song4);
        Assert.Contains("clip=4 playing=False time=0", App.After(o, "show AnimTrans"));
        // The newline right after isOn=False makes this fail if anything, such as an interactable
        // flag, follows on the mouth toggle's line.
        Assert.Contains("Toggle_mouth: sprite=none isOn=False\n", App.After(o, "show Panel_Dance/Bg", 2));
        var list2 = App.After(o, "show Panel_Dance/Bg", 3);
        Assert.Contains("Dropdown_music_2", list2);
        Assert.DoesNotContain("Dropdown_music_1", list2);
        Assert.Contains("Btn_setMode", list2);
        // Choosing index 2 in the second list must switch AnimTrans to clip 8.
        Assert.Contains("clip=8", App.After(o, "show AnimTrans", 2));
        var list1 = App.After(o, "show Panel_Dance/Bg", 4);
        Assert.Contains("Dropdown_music_1", list1);
        Assert.DoesNotContain("Btn_setMode", list1);
    }

    [Fact]
    public void Filter_StopsNonBottlesMovesKnobAndFadesTip()
    {
        using var app = new App();
        // The panel is checked 0.5 seconds after the filter tap, the dancers 4 seconds later, and
        // the tip 3 seconds after that.
        var o = app.Run(Detect + "click Panel_Dance/Bg/Up/Mode_1/Toggle_filter;wait 0.5;show Panel_Dance/Bg;wait 4;show AnimTrans;wait 3;show Panel_Dance/Bg/Tip");
        var dance = App.After(o, "show Panel_Dance/Bg");
        // The filter's knob image must have moved to x 20, and the tip must be fully shown.
        Assert.Contains("Image: sprite=none pos=(20,0)\n", dance);
        Assert.Contains("Tip: alpha=1", dance);
        var anim = App.After(o, "show AnimTrans");
        // Only the bottle (and the adverts, which count as bottles) still dance.
        Assert.Contains("Offset", App.Block(anim, "Dancer(Clone): pos=(-405,-5)"));
        Assert.DoesNotContain("Offset", App.Block(anim, "Dancer(Clone): pos=(404,104)"));
        Assert.DoesNotContain("Offset", App.Block(anim, "Dancer(Clone): pos=(24,-146)"));
        Assert.Contains("Tip: alpha=0", App.After(o, "show Panel_Dance/Bg/Tip"));
    }

    [Fact]
    public void Decorations_TogglesShowAndHideOverlays_BlinkSwapsEye()
    {
        using var app = new App();
        // The eye and glasses toggles are turned on, then the blink button is pressed and shown
        // 0.05 seconds later, then the eye toggle is turned off.
        var o = app.Run(Detect + "click Panel_Dance/Bg/Toggle_eye;click Panel_Dance/Bg/Toggle_glasses;wait 0.1;show " + Dancers
            + ";click Panel_Dance/Bg/Btn_anim;wait 0.05;show " + Dancers + ";click Panel_Dance/Bg/Toggle_eye;wait 0.1;show " + Dancers);
        var on = App.After(o, "show " + Dancers);
        // The trailing space keeps "8_1" from matching a longer sprite name, and requires more on
        // the line after it.
        Assert.Contains("Eye: sprite=8_1 ", on);
        Assert.DoesNotContain("Eye: sprite=8_1 enabled=False", on);
        Assert.DoesNotContain("Glasses: sprite=6 enabled=False", on);
        Assert.Contains("Mouth: sprite=4_1 enabled=False", on);
        // The blink must show sprite 8_0 while it lasts.
        Assert.Contains("Eye: sprite=8_0 ", App.After(o, "show " + Dancers, 2));
        Assert.Contains("Eye: sprite=8_1 enabled=False", App.After(o, "show " + Dancers, 3));
    }

    [Fact]
    public void Exit_FirstEscapeShowsTip_SecondWithinTwoSecondsQuits()
    {
        using var app = new App();
        // The first Escape shows the tip, which has gone 2.5 seconds later. The next two Escapes
        // come 1 second apart, and a final show follows.
        var o = app.Run("wait 3;key Escape;wait 0.7;show ExitTip;wait 2.5;show ExitTip;key Escape;wait 1;key Escape;wait 1;show");
        Assert.Contains("ExitTip: alpha=1", App.After(o, "show ExitTip"));
        Assert.Contains("active=False", App.After(o, "show ExitTip", 2));
        Assert.Contains("> wait 1", o);
        // The echo "> wait 1" proves the script got that far. No bare "> show" is echoed because
        // the program quit on the second Escape before reading that command.
        Assert.DoesNotContain("> show\n", o);
    }

    [Fact]
    public void AnimTest_ObjectAnimationWithSound_AndCrossFadePulseTiltBounce()
    {
        using var app = new App();
        // The object and "kadian" buttons are tapped together. AnimTest is shown after 1 second,
        // Image1 after 2.5 more, and then the dancer 8 times at 0.3-second steps.
        var o = app.Run("wait 3;click AnimTest/Btn_obj;click AnimTest/Btn_kadian;wait 1;show AnimTest;wait 2.5;show AnimTest/Image1"
            + string.Concat(System.Linq.Enumerable.Repeat(";wait 0.3;show AnimTest/Dancer(Clone)", 8)));
        var test = App.After(o, "show AnimTest");
        Assert.Contains("AnimTest: clip=1 playing=True", test);
        // The two leading spaces require the dancer to sit one level under AnimTest.
        Assert.Contains("  Dancer(Clone)", test);
        // "fill=0." requires a fill amount below 1 at the first show.
        Assert.Contains("fill=0.", App.Line(test, "Image1"));
        Assert.Contains("rot=(0,0,-60)", App.After(o, "show AnimTest/Image1"));
        // The dancer dances: its pose (warp, position, scale) changes between the shows.
        Assert.True(App.Poses(o, "show AnimTest/Dancer(Clone)", 8) > 1, o);
    }

    /// <summary>
    /// Sums the absolute RGB differences and ignores alpha. For example, 0.519 against 0.470 on all
    /// three channels gives 0.147, which still passes.
    /// </summary>
    static bool Near(UnityEngine.Color a, UnityEngine.Color b) =>
        System.Math.Abs(a.r - b.r) + System.Math.Abs(a.g - b.g) + System.Math.Abs(a.b - b.b) < 0.15f;
}

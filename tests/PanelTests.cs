/*
 * Covers the set-mode editor, the end panel, the back button and detection failures, each through
 * one typed script against its own App. The set-mode scripts share a prefix that detects objects
 * and switches to the second song list, which shows the set-mode button, and then opens the
 * editor. Edits saved there land in PlayerPrefs.json under WorkDir. The file is parsed directly
 * and is also read back by a second run of the same App.
 */
using System.IO;
using System.Text.Json;
using Xunit;

// The jobs of the set-mode, end and dance panels, with the rules they rest on.
public class PanelTests
{
    /// <summary>
    /// Toggle_2 switches to the second song list, the only one whose panel shows Btn_setMode.
    /// </summary>
    const string SetMode = JobTests.Detect + "click Panel_Dance/Bg/Up/Mode_2/Toggle_2;wait 0.2;click Panel_Dance/Bg/Btn_setMode;wait 0.2;";
    const string Left = "Panel_SetMode/Bg/Left/";
    const string Bottle = "Panel_SetMode/Bg/Middle/UI_DanceAnim/Bottle";

    [Fact]
    public void SetMode_EditsSavesLoadsAndPlaysPresets()
    {
        using var app = new App();
        // The script picks preset 1, sets its action to item 5, sets range to 1 and time to -1,
        // and previews the bottle. It chooses eye, mouth and glasses items and saves. It then
        // switches presets via the dropdown and plays preset 2. Finally it reopens the editor and
        // closes it with the close button.
        var o = app.Run(SetMode + "show AnimTrans;click " + Left + "Toggle_1;click " + Left + "Image_1/Scroll View_action/Content/5;"
            + "slide " + Left + "Slider_range/Slider 1;slide " + Left + "Slider_time/Slider -1;wait 0.1;show " + Left + "Slider_range;show " + Left + "Slider_time;"
            + "show " + Bottle + ";click " + Left + "Btn_preview;wait 0.1;show " + Bottle + ";wait 3;show " + Bottle + ";"
            + "click Panel_SetMode/Bg/Right/Eye/Scroll View/Content/Item_3;click Panel_SetMode/Bg/Right/Mouth/Scroll View/Content/Item_2;"
            + "click Panel_SetMode/Bg/Right/Glasses/Scroll View/Content/Item_5;wait 0.1;show Panel_SetMode/Bg/Middle/UI_DanceAnim;click " + Left + "Btn_save;"
            + "select Panel_SetMode/Bg/Middle/Dropdown_Action 2;wait 0.1;show " + Left + "Image_1;select Panel_SetMode/Bg/Middle/Dropdown_Action 0;wait 0.1;"
            + "show " + Left + "Image_1;show " + Left + "Slider_range;select Panel_SetMode/Bg/Middle/Dropdown_Action 2;wait 0.1;click " + Left + "Btn_play;wait 0.2;show Panel_SetMode;show " + JobTests.Dancers + ";"
            + "click Panel_Dance/Bg/Btn_setMode;click " + Left + "Btn_close;wait 0.1;show Panel_SetMode");
        // Opening the editor stops the dance and hides the banner.
        Assert.Contains("playing=False", App.After(o, "show AnimTrans"));
        Assert.Contains("[Android] banner ad hidden", o);
        Assert.Contains("\"大\"", App.After(o, "show " + Left + "Slider_range"));
        Assert.Contains("\"快\"", App.After(o, "show " + Left + "Slider_time"));
        Assert.NotEqual(App.After(o, "show " + Bottle).Split('\n')[1], App.After(o, "show " + Bottle, 2).Split('\n')[1]);
        Assert.Equal(App.After(o, "show " + Bottle).Split('\n')[1], App.After(o, "show " + Bottle, 3).Split('\n')[1]);
        var doll = App.After(o, "show Panel_SetMode/Bg/Middle/UI_DanceAnim");
        Assert.Contains("Eye: sprite=3_1", doll);
        Assert.Contains("Mouth: sprite=2_1", doll);
        // The chosen glasses item must be drawn at scale 1.4.
        Assert.Contains("scale=(1.4,1.4,1.4)", App.Line(doll, "Glasses: sprite=5 "));
        // Only the chosen preset's line is replaced, in the "action,range,time" text that is read back.
        var saved = JsonDocument.Parse(File.ReadAllText(Path.Combine(app.WorkDir, "PlayerPrefs.json"))).RootElement.GetProperty("LocalAction").GetString().Split('\n');
        // Only the first line differs from the second's defaults: its second beat is "5,1,-1",
        // which is the clicked action 5, range 1 and time -1. The stored text keeps five preset
        // lines in all.
        Assert.Equal(new[] { "23,0,0:5,1,-1:9,0,0:11,0,0:3,2,5", "21,0,0:22,0,0:18,0,0:16,0,0:2,6,0" }, saved[..2]);
        Assert.Equal(5, saved.Length);
        Assert.Contains("16: isOn=True", App.After(o, "show " + Left + "Image_1"));
        // Preset 1 chosen again loads what was saved, and the sliders show the beat being edited.
        Assert.Contains(" 5: isOn=True", App.After(o, "show " + Left + "Image_1", 2));
        Assert.Contains("\"大\"", App.After(o, "show " + Left + "Slider_range", 2));
        Assert.Contains("Panel_SetMode: active=False", App.After(o, "show Panel_SetMode"));
        Assert.Contains("Eye: sprite=4_1", App.After(o, "show " + JobTests.Dancers));
        // Three banner shows are counted in the whole run, and the last must come straight after
        // the close button.
        Assert.Equal(3, App.Count(o, "[Android] banner ad shown"));
        Assert.Contains("Panel_SetMode: active=False", App.After(o, "show Panel_SetMode", 2));
        Assert.Contains("banner ad hidden\n> click " + Left + "Btn_close\n[Android] banner ad shown", o);

        string action = Left + "Image_1/Scroll View_action/Content/5", eye = "Panel_SetMode/Bg/Right/Eye/Scroll View/Content/Item_3";
        // This second run reuses the same WorkDir, so the saved choices must come back from
        // PlayerPrefs.json.
        var again = app.Run("wait 1;show " + action + ";show " + eye);
        Assert.Contains("isOn=True", App.After(again, "show " + action));
        Assert.Contains("isOn=True", App.After(again, "show " + eye));
    }

    [Fact]
    public void SetMode_LabelsFollowTheSliders()
    {
        using var app = new App();
        string slide = "";
        foreach (var v in new[] { "-1", "-0.5", "0", "1" })
            slide += "slide " + Left + "Slider_range/Slider " + v + ";slide " + Left + "Slider_time/Slider " + v + ";show " + Left + "Slider_range;show " + Left + "Slider_time;";
        var o = app.Run(SetMode + slide);
        // The expected labels follow the order of values. A value of -0.5 already gives the same
        // labels as 0.
        var labels = new[] { ("小", "快"), ("普通", "普通"), ("普通", "普通"), ("大", "慢") };
        for (int i = 0; i < 4; i++)
        {
            Assert.Contains("Text: \"" + labels[i].Item1 + "\"", App.After(o, "show " + Left + "Slider_range", i + 1));
            Assert.Contains("Text: \"" + labels[i].Item2 + "\"", App.After(o, "show " + Left + "Slider_time", i + 1));
        }
    }

    [Fact]
    public void EndPanel_CloseReplayLocksControlsUntilSongEnds_MoreOpensWebPage()
    {
        using var app = new App();
        string song = "wait 34;", endPanel = "Panel_End/Bg/";
        // At speed 8, the script detects, lets the song end, and closes the end panel. It then
        // selects index 1, lets that song end, and taps replay. It checks the locked panel, lets
        // the replayed song end, and finally opens the "more" panel and its link.
        var o = app.Run(JobTests.Enter + "click Panel_Main/Bg/Btn_detect;wait 24;" + song + "click " + endPanel + "Btn_close;wait 0.5;show Panel_End;"
            + "select Panel_Dance/Bg/Up/Dropdown_music_1 1;" + song + "click " + endPanel + "Btn_rePlay;wait 0.5;show Panel_Dance/Bg;show Panel_End;" + song
            + "show Panel_Dance/Bg;click " + endPanel + "Btn_more;wait 0.5;click Panel_More/Bg/Text_4/Btn_web;click Panel_More/Bg/Btn_ok;wait 0.5;show Panel_More", speed: 8);
        Assert.Contains("Panel_End: active=False", App.After(o, "show Panel_End"));
        var locked = App.After(o, "show Panel_Dance/Bg");
        Assert.DoesNotContain("Btn_back", locked);
        // With no config put, the full five-song list shows and index 1 is Paper Boats. During the
        // replay the dropdown, the filter and the back button are locked.
        Assert.Contains("caption=\"Paper Boats\" options=[Sunny Morning|Paper Boats|Little Steps|Blue Lantern|Spring Dance] interactable=False", locked);
        Assert.Contains("Toggle_filter: sprite=none isOn=False interactable=False", locked);
        Assert.Contains("Panel_End: active=False", App.After(o, "show Panel_End", 2));
        var open = App.After(o, "show Panel_Dance/Bg", 2);
        Assert.Contains("Btn_back", open);
        // Once the replayed song ends, nothing on the panel may still print interactable=False.
        Assert.DoesNotContain("interactable=False", open);
        Assert.Contains("OpenURL: http://portal.example/", o);
        Assert.Contains("Panel_More: active=False", App.After(o, "show Panel_More"));
    }

    [Fact]
    public void Back_ReturnsToMainRemovesDancersAndRestartsCamera()
    {
        using var app = new App();
        // Back is tapped 0.2 seconds before every screen is shown.
        var o = app.Run(JobTests.Detect + "click Panel_Dance/Bg/Up/Btn_back;wait 0.2;show Panel_Main;show AnimTrans;show ARCamera;show Panel_Dance");
        Assert.Contains("Btn_detect", App.After(o, "show Panel_Main"));
        Assert.DoesNotContain("Dancer", App.After(o, "show AnimTrans"));
        Assert.Contains("playing=False", App.After(o, "show AnimTrans"));
        // The camera background must be live again at 640x360, while the still background image is
        // disabled.
        Assert.Contains("Background: texture=640x360", App.After(o, "show ARCamera"));
        Assert.Contains("RawImgBg: texture=640x360 enabled=False", App.After(o, "show ARCamera"));
        Assert.Contains("Panel_Dance: active=False", App.After(o, "show Panel_Dance"));
    }

    [Fact]
    public void Detect_Failures_ShowTheirMessageAndReturnToMain()
    {
        // Each failure run waits 24 seconds after the tap, longer than the request is given here,
        // then shows the main screen and the error text.
        string Fail(App app, string webcam = null) => app.Run(JobTests.Enter + "click Panel_Main/Bg/Btn_detect;wait 24;show Panel_Main/Bg;show Panel_Main/Bg/Anim_error/Text", webcam);
        // A 60-second service delay makes the request outlast the wait, which must end in the
        // timeout message.
        using var slow = new App("--delay 60");
        var o = Fail(slow);
        Assert.Contains("\"请求超时！\"", App.After(o, "show Panel_Main/Bg/Anim_error/Text"));
        // By the time of the show, the error animation has left the main screen and the detect
        // button is back.
        Assert.DoesNotContain("Anim_error", App.After(o, "show Panel_Main/Bg"));
        Assert.Contains("Btn_detect", App.After(o, "show Panel_Main/Bg"));

        using var plain = new App();
        string blank = Path.Combine(plain.WorkDir, "blank.png");
        // A copy of the service's own data image is sent as the photo, and must give the "nothing
        // found" message.
        File.Copy(Path.Combine(App.Root, "stubs", "Server", "data", "1.png"), blank);
        Assert.Contains("\"什么都没有......\"", App.After(Fail(plain, blank), "show Panel_Main/Bg/Anim_error/Text"));

        using var down = new App();
        // With the service stopped, the upload fails outright and must give a different message
        // from the one the start-up check gives.
        down.StopServer();
        Assert.Contains("\"网络不稳定！\"", App.After(Fail(down), "show Panel_Main/Bg/Anim_error/Text"));
    }
}

using System.IO;
using Xunit;

// One short test a job of shared/DESIGN.md, tapping through the example's scene as a user does.
public class JobTests
{
    const string Enter = "wait 2.5;click Panel_Login/Bg;wait 1;";
    const string Detect = Enter + "click Panel_Main/Bg/Btn_detect;wait 10;";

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
        Assert.NotEqual(Line(login, "Text: \"点击"), Line(App.After(o, "show Panel_Login/Bg/Text"), "Text: \""));
    }

    static string Line(string text, string start)
    {
        foreach (var l in text.Split('\n')) if (l.TrimStart().StartsWith(start)) return l.Trim();
        return null;
    }
}

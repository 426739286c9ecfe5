/*
 * Tests start-up and the list page. Each new App sets the version the server advertises and the
 * API address, then runs the start for 0.2 s. Tests then send page links, clicks and keys as text
 * commands and check the web view, the texts that show prints, or the server's request log in the
 * output.
 */
using System;
using UnityEngine;
using Xunit;

// The start-up check, the list page bridge, the volume and the premium plan.
public class ListPageTests
{
    [Fact]
    public void UpToDateAppShowsTheListPageAndTheDeviceKeepsItsId()
    {
        new App();
        Assert.True(App.WebView.GetVisibility());
        // The address carries the numeric id the server gave this device and the app version. A
        // second App must get the same id back, so the address repeats.
        Assert.Matches(@"^https://viewer\.example/\?uid=\d+&ver=1\.0\.0$", App.WebView.Url);
        string first = App.WebView.Url;
        new App();
        Assert.Equal(first, App.WebView.Url);
    }

    /// <summary>
    /// The cases expect a part-by-part numeric comparison with the app's 1.0.0: 1.0.1 and 1.1.0 are
    /// later, and 0.99.99 is earlier.
    /// </summary>
    [Theory]
    [InlineData("1.0.1", true)]
    [InlineData("1.1.0", true)]
    [InlineData("0.99.99", false)]
    public void LaterVersionOnTheServerAsksForTheDownload(string latest, bool outdated)
    {
        App app = new App(latest);
        // An outdated app shows the notice and never creates the web view.
        Assert.Equal(outdated, GameObject.Find("WebViewObject") == null);
        if (outdated)
        {
            Assert.Contains("text Title: お知らせ", app.Show());
            app.Run("click ダウンロード");
            Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=com.example.viewer", app.Output);
        }
    }

    [Fact]
    public void NoAnswerShowsAnErrorWhoseReloadAsksAgain()
    {
        // Nothing is expected to listen on port 1, so the start-up request gets no answer. The
        // right address is set just before the reload, so only the second request reaches the
        // server.
        App app = new App(apiUrl: "http://127.0.0.1:1/api/");
        Assert.Contains("text Body: ネットワークで接続できませんでした。", app.Show());
        Environment.SetEnvironmentVariable("VIEWER_API_URL", App.ApiUrl);
        app.Run("click 再読込み");
        app.Frames(0.1f);
        Assert.True(App.WebView.GetVisibility());
    }

    [Fact]
    public void ApiAnswersAreStringsAndAnHttpErrorIsNull()
    {
        new App();
        // The numeric id comes back as a string. An id missing from movies.json gets 404 from the
        // server, which comes back as null.
        Assert.IsType<string>(new APIRequest().SetUserUUID()["id"]);
        Assert.Equal("朝の海", new APIRequest().GetMovieInfo("1")["title"]);
        Assert.Null(new APIRequest().GetMovieInfo("99"));
    }

    [Fact]
    public void PageBridgeKeepsTheCookieReloadsAfterALoadErrorAndGoesBack()
    {
        App app = new App();
        app.Run("page unity://cookie/sid=abc");
        // A load error hides the web view, and the reload button shows it again.
        app.Run("page-error x");
        Assert.False(App.WebView.GetVisibility());
        app.Run("click 再読込み");
        Assert.True(App.WebView.GetVisibility());
        Assert.Equal(1, app.Count("location.href='unity://cookie/'+document.cookie"));
        Assert.True(App.WebView.CanGoBack());
        // With history to go back over, Escape goes back a page.
        app.Run("key escape");
        Assert.False(App.WebView.CanGoBack());
        app.Run("page unity://movie/1");
        Assert.Contains("/api/movie?id=1 cookie=sid=abc -> 200", app.Output);
    }

    [Fact]
    public void VolumeIsToldToThePageAndMuteReachesThePlayer()
    {
        App app = new App();
        app.Run("page unity://getVolume/x");
        Assert.Contains("evaluteMute('False')", app.Output);
        app.Run("page unity://setVolume/mute");
        app.Run("page unity://getVolume/x");
        Assert.Contains("evaluteMute('True')", app.Output);
        app.Run("page unity://movie/1");
        app.Until(App.Playing);
        // Mute set from the page carries into the player of a later movie as volume 0.
        Assert.Equal(0f, App.Video.GetVolume());
    }

    [Fact]
    public void PremiumPopupBuysShowsTheDetailsCancelsAndRestores()
    {
        App app = new App();
        app.Run("page unity://iap/premium");
        Assert.Contains("popup プレミアムプラン: プレミアム動画を見ることができます。 [¥240/月] [プレミアムプランについて] [キャンセル]", app.Show());
        app.Run("click ¥240/月");
        app.Frames(0.3f);
        // The pattern checks the order: the indicator, then the unpaid billing answer, then the
        // reload of the uid address.
        Assert.Matches(@"showIndicator\(\)\s+Billing: purchase of premium answered unpaid\s+WebView loaded: https://viewer\.example/\?uid=", app.Output);
        app.Run("page unity://iap/premium");
        app.Run("click プレミアムプランについて");
        Assert.Equal("https://viewer.example/premium_detail.php", App.WebView.Url);
        app.Run("page unity://iap/premium");
        app.Run("click キャンセル");
        Assert.Empty(MNPopup.Open);
        app.Run("page unity://iap/restore");
        app.Frames(0.3f);
        Assert.Matches(@"showIndicator\(\)\s+Billing: restore answered unpaid\s+WebView loaded: https://viewer\.example/\?uid=", app.Output);
    }
}

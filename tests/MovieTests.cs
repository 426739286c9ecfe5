using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Movies of each play type, the playlist, the controls, Cardboard mode and the errors.
public class MovieTests
{
    private static bool Failed()
    {
        return App.Video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR;
    }

    private static bool BackOnTheList()
    {
        // The list counts as back only once the web view shows and its canvas is fully faded in. A
        // visible page over a half-faded canvas is not enough.
        return App.WebView.GetVisibility() && GameObject.Find("Canvas").GetComponent<CanvasGroup>().alpha == 1f;
    }

    private static StereoPacking Packing()
    {
        return GameObject.Find("VideoViewer").GetComponent<MediaPlayer>().m_StereoPacking;
    }

    [Fact]
    public void DirectMovieLoadsPlaysCountsTheTimeAndIsCountedOnce()
    {
        App app = new App();
        app.Run("page unity://movie/1");
        // Exactly one loading indicator exists while the movie loads, and it is gone 0.2 s after
        // playback starts.
        Assert.Single(Object.FindObjectsOfType<ActivityIndicator>());
        Assert.Equal("朝の海", App.TextOf("TitleText"));
        Assert.Equal(StereoPacking.None, Packing());
        app.Until(App.Playing);
        app.Frames(0.2f);
        Assert.Empty(Object.FindObjectsOfType<ActivityIndicator>());
        app.Frames(3f);
        // Playback has run a little over 3 s of frames, so the timer shows 0:03 or 0:04 of the 30
        // s movie.
        Assert.Matches(@"^0:0[34]/0:30$", App.TextOf("DurationText"));
        // No play is reported in the first seconds. After 10 s more, exactly one report with id 1
        // has been made.
        Assert.Equal(0, app.Count("/api/play"));
        app.Frames(7f);
        app.Frames(3f);
        Assert.Equal(1, app.Count("/api/play id=1 "));
    }

    [Fact]
    public void ThreeDLiveAndPictureMoviesEachTakeTheirOwnWay()
    {
        App app = new App();
        app.Run("page unity://movie/2");
        // Movie 2 is set up as top-bottom 3D on the media player before playback starts.
        Assert.Equal(StereoPacking.TopBottom, Packing());
        app.Until(App.Playing);
        app.Run("key escape");

        app.Run("page unity://movie/5");
        app.Until(App.Playing);
        app.Frames(3f);
        // For the live movie, the position keeps rising past 2000 while the timer, having no
        // length, shows 0:00/0:00.
        Assert.True(App.Video.GetSeekPosition() > 2000);
        Assert.Equal("0:00/0:00", App.TextOf("DurationText"));
        app.Run("key escape");

        app.Run("page unity://movie/6");
        MeshRenderer sphere = GameObject.Find("Sphere").GetComponent<MeshRenderer>();
        app.Until(() => sphere.material.mainTexture != null);
        // Movie 6 is a picture: its 67 downloaded bytes become the sphere's texture, and no
        // loading indicator is left.
        Assert.Equal(67, ((Texture2D)sphere.material.mainTexture).GetRawTextureData().Length);
        Assert.Empty(Object.FindObjectsOfType<ActivityIndicator>());
    }

    [Fact]
    public void YoutubeSizeIsCheckedAndTheEmptyNameFailsToPlay()
    {
        App app = new App();
        app.Run("page unity://movie/4");
        // Movie 4 fails on a number it cannot parse, and the parse message appears in the popup.
        // Movie 3 gets through to the player, which fails with the playback error instead.
        Assert.Contains("動画取得に失敗しました。\nお手数ですが最初からやり直してください。\n (Input string was not in a correct format.)", app.Show());
        app.Run("click ＯＫ");
        app.Run("page unity://movie/3");
        app.Until(Failed);
        string screen = app.Show();
        Assert.DoesNotContain("動画取得に失敗しました", screen);
        Assert.Contains("再生エラーが発生しました", screen);
    }

    [Fact]
    public void PlaylistPlaysEachInTurnThenReturnsToTheList()
    {
        App app = new App();
        // A comma-separated list plays each movie in order, fetching each one's info in turn, and
        // returns to the list after the last.
        app.Run("page unity://movie/1,2");
        app.Until(() => App.TextOf("TitleText") == "立体の森");
        Assert.Contains("/api/movie?id=2 ", app.Output);
        Assert.False(BackOnTheList());
        app.Until(BackOnTheList);
    }

    [Fact]
    public void ControlsPauseSeekFadeTheirPanelAndClose()
    {
        App app = new App();
        app.Run("page unity://movie/1");
        app.Until(App.Playing);
        app.Run("click PauseButton");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, App.Video.GetCurrentState());
        // While paused, the pause button is hidden and a play button is found instead.
        Assert.Null(GameObject.Find("PauseButton"));
        app.Run("click PlayButton");
        Assert.True(App.Playing());
        app.Run("seek 20000");
        // The position must land within 100 after the seek target.
        Assert.InRange(App.Video.GetSeekPosition(), 20000, 20100);

        // After two taps the panel has faded to alpha 0 within half a second, with its buttons no
        // longer interactable. A third tap brings it back.
        app.Run("click CanvasButton");
        app.Run("click CanvasButton");
        app.Frames(0.5f);
        Assert.Equal(0f, GameObject.Find("MediaCanvas").GetComponent<CanvasGroup>().alpha);
        Assert.False(GameObject.Find("PauseButton").GetComponent<Button>().interactable);
        app.Run("click CanvasButton");
        app.Frames(0.5f);
        Assert.True(GameObject.Find("PauseButton").GetComponent<Button>().interactable);

        // Both the panel close button and Escape return to the list, the latter even while the
        // movie is still loading. A movie opened after that still clears its indicator.
        app.Run("click PanelCloseButton");
        Assert.True(BackOnTheList());
        app.Run("page unity://movie/1");
        app.Run("key escape");
        Assert.True(BackOnTheList());
        app.Run("page unity://movie/1");
        app.Until(App.Playing);
        app.Frames(0.2f);
        Assert.Empty(Object.FindObjectsOfType<ActivityIndicator>());
    }

    [Fact]
    public void CardboardModeTurnsXrOnAndTheBackKeyLeavesIt()
    {
        App app = new App();
        app.Run("page unity://movie/1");
        app.Until(App.Playing);
        app.Frames(0.5f);
        // Cardboard mode turns XR on and the screen to landscape. Escape turns both back and shows
        // the controls fully.
        app.Run("click PanelCardboardButton");
        app.Frames(1f);
        Assert.True(UnityEngine.XR.XRSettings.enabled);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        app.Run("key escape");
        app.Frames(1f);
        Assert.False(UnityEngine.XR.XRSettings.enabled);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(1f, GameObject.Find("MediaCanvas").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void MovieInfoAndPlaybackErrorsLeadBackToTheList()
    {
        App app = new App();
        // For unknown id 99 the server answers 404 and the info popup shows, and OK returns to the
        // list. Movie 7 fails in the player instead.
        app.Run("page unity://movie/99");
        Assert.Contains("動画情報取得に失敗しました。", app.Show());
        app.Run("click ＯＫ");
        Assert.True(BackOnTheList());
        app.Run("page unity://movie/7");
        app.Until(Failed);
        Assert.Contains("再生エラーが発生しました。", app.Show());
        app.Run("click ＯＫ");
        Assert.True(BackOnTheList());
    }

    [Fact]
    public void AvProEventsShowTheErrorAndEndTheMovie()
    {
        App app = new App();
        app.Run("page unity://movie/1");
        VideoStreamingPlayer player = Object.FindObjectsOfType<VideoStreamingPlayer>()[0];
        // Calls the AVPro event handler directly with no player. An Error event puts its code in
        // the popup, and a FinishedPlaying event returns to the list at once.
        player.AVProEvents(null, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
        Assert.Contains("(errorCode:LoadFailed)", app.Show());
        app.Run("click ＯＫ");
        Assert.True(BackOnTheList());
        app.Run("page unity://movie/1");
        player.AVProEvents(null, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        Assert.True(BackOnTheList());
    }
}

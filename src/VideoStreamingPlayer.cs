using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;

public class VideoStreamingPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject _sphereObject;

    [SerializeField]
    private Camera _targetCamera;

    public enum VRModeType {
        Mode2D = 1,
        ModeTracking,
        ModeCardBoard,
    };

    public enum PlayType
    {
        DicrectServer = 1,
        Youtube,
        LiveStreaming,
        Picture
    };

    private MediaPlayerCtrl _player;

    private bool _muteFlg = false;         // false:ミュート解除、true:ミュート
    private bool _startFlg = false;

    private float vMax = 3;

    private float view = 60;
    private float v = 1;
    private GameObject _mediaCanvas;
    private GameObject _pauseButton;
    private GameObject _playButton;
    private GameObject _seekBar;
    private GameObject _indicator;

    private CanvasFade _canvasFade;

    private bool _panelSlide = false;

    private string _fileName;

    private int _screenWidth;
    private int _screenHeight;

    private bool _liveFlg = false;

    private ScreenOrientation _orientation;

    private bool _selectPlayed = false;
    private bool _sliderMove = false;

    private float _spinX = 0f;
    private float _spinY = 0f;

    private bool _readyMovie = false;
    private float _backDist = 0f;
    private float vMin;

    private string _cookieStr;
    
    private bool _playSend = false;
    private string _movieId;

    private List<string> _movieList = null;

    private bool _isAutoPlay = false;

    private int _playTimes = 0;

    // Use this for initialization
    void Start()
    {
        Rect bottomSafeArea = Screen.safeArea;
        float notchValue = Screen.height - bottomSafeArea.height - bottomSafeArea.y;


        _pauseButton.GetComponent<Button>().onClick.AddListener(pauseButtonOnClick);
        _playButton.GetComponent<Button>().onClick.AddListener(playButtonOnClick);
        _seekBar.GetComponent<Slider>().onValueChanged.AddListener((float a) =>
        {
            seekValueChange();
        });

        _playButton.SetActive(false);

        GameObject.Find("PanelCardboardButton").GetComponent<Button>().onClick.AddListener(viewCardBoardOnClick);
        GameObject.Find("PanelCloseButton").GetComponent<Button>().onClick.AddListener(panelCloseOnClick);

        _canvasFade = GameObject.Find("MediaCanvas").GetComponent<CanvasFade>();
        _canvasFade.endAnimation += endCanvasFade;

        GameObject.Find("CanvasButton").GetComponent<Button>().onClick.AddListener(canvasOnClick);
        _panelSlide = true;
        _liveFlg = false;

        _orientation = Screen.orientation;

        UpdatePanelPosition();

        Input.backButtonLeavesApp = false;

        XRDevice.DisableAutoXRCameraTracking(_targetCamera, disableTracking:true);

        VRModeSetting(VRModeType.ModeTracking);
    }

    void endCanvasFade(bool fadeFlg)
    {

        Debug.Log("endCanvasFade");

        if (fadeFlg == true)
        {
            if (_startFlg == true)
            {
                ControlButtonOn();
            }
        }
        else
        {
            if (_startFlg == true)
            {
                ControlButtonOff();
            }
            else
            {
                ControlButtonOffByLoad();
            }
        }
    }

    void ControlButtonOn()
    {
        _seekBar.GetComponent<Slider>().interactable = true;
        _pauseButton.GetComponent<Button>().interactable = true;
        _playButton.GetComponent<Button>().interactable = true;
        GameObject.Find("PanelCardboardButton").GetComponent<Button>().interactable = true;
        GameObject.Find("PanelCloseButton").GetComponent<Button>().interactable = true;
    }

    void ControlButtonOff()
    {
        _seekBar.GetComponent<Slider>().interactable = false;
        _pauseButton.GetComponent<Button>().interactable = false;
        _playButton.GetComponent<Button>().interactable = false;
        GameObject.Find("PanelCardboardButton").GetComponent<Button>().interactable = false;
        GameObject.Find("PanelCloseButton").GetComponent<Button>().interactable = false;
    }

    void ControlButtonOffByLoad()
    {
        _seekBar.GetComponent<Slider>().interactable = false;
        _pauseButton.GetComponent<Button>().interactable = false;
        _playButton.GetComponent<Button>().interactable = false;
        GameObject.Find("PanelCardboardButton").GetComponent<Button>().interactable = false;
        GameObject.Find("PanelCloseButton").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Initializes before all Start() method executing
    /// </summary>
    void Awake()
    {
        _pauseButton = GameObject.Find("PauseButton");
        _playButton = GameObject.Find("PlayButton");
        _seekBar = GameObject.Find("SeekBar");
        _mediaCanvas = GameObject.Find("MediaCanvas");
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Update sphere rotation
    /// </summary>
    void Update()
    {
        

        if (XRSettings.enabled == false)
        {
            var rot = InputTracking.GetLocalRotation(XRNode.CenterEye);
            transform.rotation = Quaternion.Inverse(rot);
        }
        else {
            transform.rotation = Quaternion.Euler(-_spinY, -_spinX, 0);
        }


        if ((_screenWidth != Screen.width) ||
            (_screenHeight != Screen.height))
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (XRSettings.enabled == true)
            {
                exitCardBoardOnclick();
            }
            else
            {
                BackToWebView();
            }

        }

        if (_player)
        {
            if (_player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                UpdateSeek();
            }

            int pos = _player.GetSeekPosition();
            int currentPosition = pos / 1000;

            if (currentPosition > 8 && !_playSend)
            {
                APIRequest request = new APIRequest();
                request.PlayMovie(_movieId);

                _playSend = true;
            }
        }

        if (_readyMovie == true)
        {


            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    float spinX = 40 * -Input.GetAxis("Mouse X") * Time.deltaTime;
                    float spinY = 40 * Input.GetAxis("Mouse Y") * Time.deltaTime;

                    spinX = Mathf.Clamp(spinX, -3f, 3f);
                    spinY = Mathf.Clamp(spinY, -3f, 3f);

                    _spinX += spinX;
                    _spinY += spinY;
                    
                    if (!Mathf.Approximately(_spinX, 0f) || !Mathf.Approximately(_spinY, 0f))
                    {
                        if (XRSettings.enabled == false)
                        {
                            _targetCamera.transform.rotation = Quaternion.Euler(_spinY, _spinX, 0f);
                        }
                    }
                }
            }


            MediaPlayerCtrl.MEDIAPLAYER_STATE state = _player.GetCurrentState();


            if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                _pauseButton.SetActive(true);
                _playButton.SetActive(false);


            }

            if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY ||
                state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED ||
                state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
            {
                _pauseButton.SetActive(false);
                _playButton.SetActive(true);



            }
        }
    }

    void OnGUI()
    {

    }

    void UpdatePanelPosition()
    {
    }

    void UpdateSeek()
    {
        if (_liveFlg == true)
        {
            return;
        }

        int duration = _player.GetDuration();
        int durationMin = duration / 1000;

        int pos = _player.GetSeekPosition();
        int currentPosition = pos / 1000;

        Text durationText = GameObject.Find("DurationText").GetComponent<Text>();
        durationText.text = string.Format(
            "{2}:{3:00}/{0}:{1:00}", durationMin / 60, durationMin % 60, currentPosition / 60,
            currentPosition % 60);

        _seekBar.GetComponent<Slider>().value = pos;


    }

    void BackToWebView()
    {
        

        Screen.orientation = _orientation;

        _player.Stop();
        _player.SeekTo(0);
        _player.UnLoad();

        _player.DeleteVideoTexture();

        gameObject.SetActive(false);

        var canvas0 = GameObject.Find("Canvas").GetComponent<CanvasGroup>();
        canvas0.alpha = 1;


        var webviewObject = GameObject.Find("WebViewObject").GetComponent<WebViewObject>();
        webviewObject.SetVisibility(true);

        var playerObject = GetPlayerObject();
        playerObject.SetActive(false);

        _pauseButton.SetActive(true);
        _playButton.SetActive(false);

        if (_indicator)
        {
            _indicator.GetComponent<ActivityIndicator>().Hide();
            _indicator = null;
        }

        DestroyObject(_player);
    }

    /// <summary>
    /// Init MediaPlayer
    /// </summary>
    public void InitPlayer()
    {

        UpdatePanelPosition();

        var playerObject = GetPlayerObject();
        playerObject.SetActive(true);

        if (_player != null)
        {
            return;
        }

        _player = _sphereObject.AddComponent<MediaPlayerCtrl>();
        _player.OnReady += MediaOnReady;
        _player.OnVideoFirstFrameReady += MediaOnFirstFrameReady;
        _player.OnVideoError += MediaOnError;
        _player.OnEnd += MediaOnEnd;
        _player.OnResize += MediaOnResize;
        _player.m_TargetMaterial = new GameObject[] { _sphereObject };
        _player.m_bFullScreen = false;
        _player.m_bSupportRockchip = true;
        _player.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
        _player.m_bLoop = false;
        _player.m_bAutoPlay = false;
    }

    /// <summary>
    /// Play streaming video
    /// </summary>
    public void PlayStreamingVideo(string fileName)
    {

        VRModeSetting(VRModeType.ModeTracking);
        _startFlg = false;
        var canvas0 = GameObject.Find("Canvas").GetComponent<CanvasGroup>();
        canvas0.alpha = 0;
        
        var webviewObject = GameObject.Find("WebViewObject").GetComponent<WebViewObject>();
        webviewObject.SetVisibility(false);

        _playTimes = 0;
        if (fileName.Contains(","))
        {
            _isAutoPlay = true;
            string[] arr = fileName.Split(',');
            _movieList = new List<string>(arr);
            _fileName = _movieList[0] + "";
        }
        else {
            _isAutoPlay = false;
            _fileName = fileName + "";
        }

        _movieId = _fileName;

        GameObject Loader = Resources.Load("Prefab/UI/LoadingView") as GameObject;
        _indicator = Instantiate(Loader);
        _indicator.transform.SetParent(GetComponent<RectTransform>(), false);
        _indicator.GetComponent<ActivityIndicator>().Show();


        LoadPlayer();


        _readyMovie = false;

        _spinY = 0;
        _spinX = 0;

        if (XRSettings.enabled == false)
        {
            _targetCamera.transform.rotation = Quaternion.Euler(_spinY, _spinX, 0f);
        }
           

        _pauseButton.SetActive(true);
        _playButton.SetActive(false);


        ControlButtonOffByLoad();

    }

    void requestMovieInfo(string url)
    {
        UnityWebRequest www = new UnityWebRequest(url);
        
        www.method = UnityWebRequest.kHttpVerbGET;
    }

    void LoadPlayer() {

        APIRequest request = new APIRequest();
        request.m_strCookie = _cookieStr;
        Dictionary<string, object> movieInfo = request.GetMovieInfo(_fileName);

        _movieId = _fileName;
        _playSend = false;

        if (movieInfo == null)
        {
            if (_indicator)
            {
                _indicator.GetComponent<ActivityIndicator>().Hide();
                _indicator = null;
            }

            var alert = gameObject.AddComponent<AlertView>();
            alert.title = "エラー";
            alert.body = "動画情報取得に失敗しました。\nお手数ですが最初からやり直してください。";
            
            alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
            alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
            alert.SetSizeDelta(new Vector2(450f, 300f));
            alert.AddButton("ＯＫ", () =>
            {
                alert.CloseAll();
                BackToWebView();

            });
            alert.Show();

            return;
        }

        string is3dFlg = movieInfo["3d_flg"] as string;

        if (is3dFlg == "1")
        {
            GameObject plarerObject = GetPlayerObject();
            RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer = (RenderHeads.Media.AVProVideo.MediaPlayer)plarerObject.GetComponentInChildren(typeof(RenderHeads.Media.AVProVideo.MediaPlayer));
            mediaPlayer.m_StereoPacking = RenderHeads.Media.AVProVideo.StereoPacking.TopBottom;
            _sphereObject.GetComponent<RenderHeads.Media.AVProVideo.ApplyToMesh>().ForceUpdate();
        }
        else {
            GameObject plarerObject = GetPlayerObject();
            RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer = (RenderHeads.Media.AVProVideo.MediaPlayer)plarerObject.GetComponentInChildren(typeof(RenderHeads.Media.AVProVideo.MediaPlayer));
            mediaPlayer.m_StereoPacking = RenderHeads.Media.AVProVideo.StereoPacking.None;
            _sphereObject.GetComponent<RenderHeads.Media.AVProVideo.ApplyToMesh>().ForceUpdate();
        }
        

        var title = GameObject.Find("TitleText").GetComponent<Text>();
        title.text = movieInfo["title"] as string;


        string playType = movieInfo["playtype"] as string;

        switch (int.Parse(playType))
        {
            case (int)PlayType.DicrectServer:
                DirectPlay(movieInfo);
                break;

            case (int)PlayType.Youtube:
                YoutubePlay(movieInfo);
                break;

            case (int)PlayType.LiveStreaming:
                LiveStreamPlay(movieInfo);
                break;
            case (int)PlayType.Picture:
                PicturePlay(movieInfo);
                break;
        }
        if (_panelSlide == true)
        {
            canvasOnClick();
        }

        
        int duration = _player.GetDuration();
        int durationMin = duration / 1000;

        Text durationText = GameObject.Find("DurationText").GetComponent<Text>();
        durationText.text = string.Format(
            "0:00/{0}:{1:00}", durationMin / 60, durationMin % 60);

        _seekBar.GetComponent<Slider>().maxValue = duration;
        _seekBar.GetComponent<Slider>().value = 0;
    }

    public void settingCookie(string cookiestr)
    {
        _cookieStr = cookiestr;
    }

    GameObject GetPlayerObject()
    {
        string playerName = "VideoViewer";

        Component[] cs = gameObject.GetComponentsInChildren(typeof(Transform), true);

        foreach (Transform c in cs)
        {
            if (c.name == playerName)
            {

                return c.gameObject;
            }
        }


        return null;
    }

    void DirectPlay(Dictionary<string, object> movieInfo)
    {
        _fileName = movieInfo["movieurl"] as string;
        _liveFlg = false;
        _player.Load(_fileName);
        _player.Play();
    }

    void YoutubePlay(Dictionary<string, object> movieInfo)
    {
        _fileName = movieInfo["youtubeid"] as string;

        _liveFlg = false;

        string fname = string.Empty;

        try {
            int playsize = 1080;

            int size = int.Parse(movieInfo["youtubesize_android"] as string);
            playsize = size;
        }
        catch (System.Exception ex) {
            var alert = gameObject.AddComponent<AlertView>();
            if (_indicator)
            {
                _indicator.GetComponent<ActivityIndicator>().Hide();
                _indicator = null;
            }
            alert.title = "エラー";
            alert.body = "動画取得に失敗しました。\nお手数ですが最初からやり直してください。\n (" + ex.Message + ")";

            alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
            alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
            alert.SetSizeDelta(new Vector2(450f, 300f));
            alert.AddButton("ＯＫ", () =>
            {
                alert.CloseAll();
                BackToWebView();

            });
            alert.Show();
            return;
        }

        _player.m_strFileName = fname;
        _player.Play();
    }

    void LiveStreamPlay(Dictionary<string, object> movieInfo)
    {

        _fileName = movieInfo["movieurl"] as string;
        _liveFlg = true;
        _player.Load(_fileName);
        _player.Play();
    }

    void PicturePlay(Dictionary<string, object> pictureInfo)
    {
        _fileName = pictureInfo["movieurl"] as string;

        StartCoroutine("pictureDisplay");
    }

    IEnumerator pictureDisplay()
    {

        var www = new WWW(_fileName);

        yield return www;

        Material material = _sphereObject.GetComponent<MeshRenderer>().material;
        material.mainTexture = www.textureNonReadable;

        if (_indicator)
        {
            _indicator.GetComponent<ActivityIndicator>().Hide();
            _indicator = null;
        }

        www.Dispose();
        www = null;

        _readyMovie = true;
    }

    void viewCardBoardOnClick()
    {
        if (XRSettings.enabled == false)
        {
            _canvasFade.FadeOut();

            VRModeSetting(VRModeType.ModeCardBoard);

            _panelSlide = true;
        }
    }

    void exitCardBoardOnclick()
    {
        if (XRSettings.enabled == true)
        {
            VRModeSetting(VRModeType.ModeTracking);
            _panelSlide = true;
            _canvasFade.FadeIn();
        }
    }

    void panelCloseOnClick()
    {
         BackToWebView();
    }

    void pauseButtonOnClick()
    {
        MediaPlayerCtrl.MEDIAPLAYER_STATE state = _player.GetCurrentState();

        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _player.Pause();
            _pauseButton.SetActive(false);
            _playButton.SetActive(true);
           
        }
    }

    void activePauseButton()
    {
       
    }

    void playButtonOnClick()
    {
        MediaPlayerCtrl.MEDIAPLAYER_STATE state = _player.GetCurrentState();

        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY ||
            state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED ||
            state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
        {
            _player.Play();
            _pauseButton.SetActive(true);
            _playButton.SetActive(false);
        }
    }

    void canvasOnClick()
    {
        if (XRSettings.enabled == false)
        {
            if (_panelSlide == true)
            {
                _canvasFade.FadeIn();
                if (XRSettings.enabled == true)
                {
                    _panelSlide = false;
                }
                else
                {
                    _panelSlide = false;
                }
            }
            else
            {
                _canvasFade.FadeOut();
                _panelSlide = true;
            }
        }
    }

    void seekValueChange()
    {
    }

    public void SliderOnPointerDown()
    {
        _readyMovie = false;

        MediaPlayerCtrl.MEDIAPLAYER_STATE state = _player.GetCurrentState();

        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY ||
            state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED ||
            state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
        {
            _selectPlayed = false;
        }
        else
        {
            _selectPlayed = true;
            _player.Pause();
        }

        _sliderMove = false;
    }

    public void SliderOnPointerUp()
    {
        _readyMovie = true;

        if (_sliderMove == true)
        {
            _player.SeekTo((int)_seekBar.GetComponent<Slider>().value);
        }

        if (_selectPlayed == true)
        {
            _player.Play();
        }
    }

    public void SliderOnDrag()
    {
        _sliderMove = true;

        int t = (int)_seekBar.GetComponent<Slider>().value;
        int t2 = ((int)_seekBar.GetComponent<Slider>().maxValue);

        int currentPosition = t / 1000;
        int duration = t2 / 1000;

        Text durationText = GameObject.Find("DurationText").GetComponent<Text>();
        durationText.text = string.Format(
            "{2}:{3:00}/{0}:{1:00}", duration / 60, duration % 60, currentPosition / 60,
            currentPosition % 60);


    }

    public void AVProEvents(RenderHeads.Media.AVProVideo.MediaPlayer mp, RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType et, RenderHeads.Media.AVProVideo.ErrorCode errorCode)
    {
        switch (et)
        {
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.MetaDataReady:
                MediaOnReady();
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.ReadyToPlay:
                MediaOnReady();
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Started:
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FirstFrameReady:
                MediaOnFirstFrameReady();
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FinishedPlaying:
                MediaOnEnd();
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Closing:
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Error:
                if (_indicator)
                {
                    _indicator.GetComponent<ActivityIndicator>().Hide();
                    _indicator = null;
                }

                var alert = gameObject.AddComponent<AlertView>();
                alert.title = "エラー";
                alert.body = "エラーが発生しました。\nお手数ですが最初からやり直してください。\n (errorCode:" + errorCode + ")";

                alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
                alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
                alert.SetSizeDelta(new Vector2(450f, 300f));
                alert.AddButton("ＯＫ", () =>
                {
                    alert.CloseAll();
                    BackToWebView();

                });
                alert.Show();
                break;
        }
    }

    /// <summary>
    /// Sets mode of VR
    /// </summary>
    /// <param name="mode">VRMode type</param>
    void VRModeSetting(VRModeType mode)
    {
        switch (mode)
        {
            case VRModeType.Mode2D:
                LoadDevice(string.Empty, false);
                break;

            case VRModeType.ModeTracking:

                LoadDevice("cardboard", false);

                break;

            case VRModeType.ModeCardBoard:

                LoadDevice("cardboard", true);
                break;
        }
    }

    /// <summary>
    /// Set VRMode to device
    /// </summary>
    /// <param name="newDevice">String name of device</param>
    /// <param name="vrMode">Set the vr mode enabled</param>
    void LoadDevice(string newDevice, bool vrMode)
    {
        if (vrMode)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        if (vrMode || (newDevice != XRSettings.loadedDeviceName))
        {
            
            XRSettings.LoadDeviceByName(newDevice);
        }

        if (vrMode)
        {
            Invoke("CardBoardEnable", 0.5f);
        }
        else
        {
            Invoke("CardBoardDisable", 0.2f);
        }
    }

    void LoadCardboard()
    {
        XRSettings.LoadDeviceByName("cardboard");
    }

    void CardBoardEnable()
    {
        XRSettings.enabled = true;
    }

    void CardBoardDisable()
    {
        XRSettings.enabled = false;
        Screen.orientation = ScreenOrientation.Portrait;
    }


    void MediaOnReady()
    { 
        if (_liveFlg)
        {
            _readyMovie = true;
            _spinY = 0;
            _spinX = 0;
            return;
        }

        int duration = _player.GetDuration();


        if(_muteFlg == true)
        {
            _player.SetVolume(0f);
        }
        else
        {
            _player.SetVolume(1f);
        }

        int durationMin = duration / 1000;


        Text durationText = GameObject.Find("DurationText").GetComponent<Text>();
        durationText.text = string.Format(
            "0:00/{0}:{1:00}", durationMin / 60, durationMin % 60);

        _seekBar.GetComponent<Slider>().maxValue = duration;
        _seekBar.GetComponent<Slider>().value = 0;

        _readyMovie = true;
        _spinY = 0;
        _spinX = 0;
    }

    void MediaOnFirstFrameReady()
    {
        Debug.Log("Media On First Frame Ready");
        if (_indicator)
        {
            _indicator.GetComponent<ActivityIndicator>().Hide();
            _indicator = null;
        }

        _startFlg = true;

        ControlButtonOn();

        if (_muteFlg == true)
        {
            _player.SetVolume(0f);
        }
        else
        {
            _player.SetVolume(1f);
        }
    }

    void MediaOnEnd()
    {
        Debug.Log("Media On End");
             

        if (_isAutoPlay == false)
        {
            BackToWebView();
        }
        else {
            _playTimes++;

            if (_playTimes.Equals(_movieList.Count))
            {
                BackToWebView();
            }
            else
            {

                 _player.Stop();
                 _player.SeekTo(0);


                _fileName = _movieList[_playTimes] + "";

                _movieId = _fileName;

                LoadPlayer();
            }
        }
    }

    void MediaOnResize()
    {
        Debug.Log("Media On Resize");
    }

    void MediaOnError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR erorCodeExtra)
    {
        Debug.Log("Media On Error");
        if (_indicator)
        {
            _indicator.GetComponent<ActivityIndicator>().Hide();
            _indicator = null;
        }
        
        var alert = gameObject.AddComponent<AlertView>();
        alert.title = "エラー";
        alert.body = "再生エラーが発生しました。\nお手数ですが最初からやり直してください。\n (errorCode:"+ errorCode +")";

        alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
        alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
        alert.SetSizeDelta(new Vector2(450f, 300f));
        alert.AddButton("ＯＫ", () =>
        {
            alert.CloseAll();
            BackToWebView();
       
        });
        alert.Show();
    }

    public void setMuteFlg(bool mute)
    {
        _muteFlg = mute;
    }

    public bool getMuteFlg()
    {
        return _muteFlg;

    }


    void SetBrightness(float brightnessValue)
    {
        //To set brightness to minimum use 0.01ft (NOT 0, as this will turn off the screen) minimum setting via Settings.System is 1

#if !UNITY_EDITOR
        //get the current Activity of the application running this script
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        //this must run on the UI thread since it modifies the UI
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            //create the LayoutParams object we need to modify
            AndroidJavaObject window = currentActivity.Call<AndroidJavaObject>("getWindow");
            AndroidJavaObject layoutParams = window.Call<AndroidJavaObject>("getAttributes");
            layoutParams.Set("screenBrightness", brightnessValue);

            //apply the LayoutParams to the window
            window.Call("setAttributes", layoutParams);

            //for some reason, this doesn't seem to apply when set in the layout params, so lets force it.

            //turn off schedualed brightness changing
            int SCREEN_BRIGHTNESS_MODE_MANUAL = 0;

            //set brightness
            int intbright = 1 + (int)(System.Math.Min(1f, System.Math.Max(0f, brightnessValue)) * (255f - 1f));//converts float brightness values over to our converted values

            //get reference to the Settings.System object
            AndroidJavaClass settingSystemRef = new AndroidJavaClass("android.provider.Settings$System");

            //get ContentResolver instance
            AndroidJavaObject cr = currentActivity.Call<AndroidJavaObject>("getContentResolver");

            settingSystemRef.CallStatic<bool>("putInt", cr, "screen_brightness_mode", SCREEN_BRIGHTNESS_MODE_MANUAL);
            settingSystemRef.CallStatic<bool>("putInt", cr, "screen_brightness", intbright);

        }));
#endif
    }

    float GetBrightness()
    {
        //To get brightness to an int value use getInt, here we simply convert it over to a float [0.0f to 1.0f]
        //However if screen scheduals a brightness change then we will not get the correct screen brightness

        float brightnessValue = 0f;

#if !UNITY_EDITOR
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        //get reference to the Settings.System object
        AndroidJavaClass settingSystemRef = new AndroidJavaClass("android.provider.Settings$System");

        //get ContentResolver instance
        AndroidJavaObject cr = currentActivity.Call<AndroidJavaObject>("getContentResolver");

        //get "screen_brightness" int value
        int intBrightness = settingSystemRef.CallStatic<int>("getInt", cr, "screen_brightness");

        //convert int screen_brightness to float by dividing by MAX_BRI
        brightnessValue = intBrightness / 255f;
#endif

        return brightnessValue;
    }

    void ResetBrightness()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        //get reference to the Settings.System object
        AndroidJavaClass settingSystemRef = new AndroidJavaClass("android.provider.Settings$System");

        //get ContentResolver class instance
        AndroidJavaObject cr = currentActivity.Call<AndroidJavaObject>("getContentResolver");
    }
}

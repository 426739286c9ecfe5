/*
 * Checks the app version against a server reply and then shows a web page in a web view, reacting
 * to messages the page sends back. Update runs one handler per frame, picked from a delegate array
 * indexed by the current PROCESS_NUM. Each handler moves that state on: START_CHECK goes to START
 * or NONE, and START goes to RUNNING. Page messages carry a domain and a parameter that start a
 * stream, store a cookie, report or set mute, or open purchase options. The page URL built during
 * the check is reused for every later reload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;


public class VRServiceViewer : MonoBehaviour
{
    /// <summary>
    /// The values double as indexes into the process array, so they must stay 0 to N-1 with no
    /// gaps. A new state also needs its handler assigned in Start.
    /// </summary>
    public enum PROCESS_NUM {
		NONE = 0,
		START_CHECK = 1,
		START = 2,
		RUNNING = 3,
	};

    public const string url = "https://viewer.example/";
    /// <summary>
    /// Filled from the page's cookie message and given to the player before each stream. Being
    /// public, Unity also serializes it.
    /// </summary>
    public string cookieParam;
    /// <summary>
    /// Stays false until a cookie message is stored; while false, every finished page load asks the
    /// page for its cookie again.
    /// </summary>
    private bool _cookieFlg = false;
    /// <summary>
    /// Static, so the id from the latest successful check is shared by all instances.
    /// </summary>
    public static string _userId;

    private WebViewObject _webViewObject = null;
    private APIRequest _apiManager;
    /// <summary>
    /// Built only when the version check gets a reply, and stays null otherwise. It is the address
    /// for the first load, the error retry and the reloads after a purchase.
    /// </summary>
    private string _weburl;

    private PROCESS_NUM _processNum;

    private delegate void ProcessDelegate();
    /// <summary>
    /// One handler per PROCESS_NUM value, filled in Start.
    /// </summary>
    ProcessDelegate[] process;

    /// <summary>
    /// The most recent URL reported by the load callback; nothing in this class reads it.
    /// </summary>
    string _nowUrl;

    [SerializeField] private VideoStreamingPlayer _player = null;

    /// <summary>
    /// Sizing the array from the enum's name count gives one slot per state. Unity calls Start
    /// before the first Update, so the table exists when Update indexes it.
    /// </summary>
    void Start () {
        _cookieFlg = false;
        _apiManager = new APIRequest();
        _processNum = PROCESS_NUM.START_CHECK;
        process = new ProcessDelegate[System.Enum.GetNames(typeof(PROCESS_NUM)).Length];
		process [(int)PROCESS_NUM.NONE] = ProcessNone;
		process [(int)PROCESS_NUM.START_CHECK] = ProcessVersionAndUser;
		process [(int)PROCESS_NUM.START] = ProcessLoadWebview;
		process [(int)PROCESS_NUM.RUNNING] = ProcessRunning;
    }

    void Update () {
        // Runs exactly one handler per frame; a state change made by a handler takes effect on the
        // next frame.
        process [(int)_processNum]();
    }

    /// <summary>
    /// Idles while an alert is open. Only the network-error retry button moves the state back to
    /// START_CHECK.
    /// </summary>
    void ProcessNone()
	{
	}
    /// <summary>
    /// Calls SetUserUUID each time it runs; a null result leads to the retry alert. A non-null
    /// result must hold "id" and "version" entries, and both version strings must parse, or the
    /// dictionary indexer or int.Parse throws.
    /// </summary>
    void ProcessVersionAndUser(){
        Dictionary<string, object> result = _apiManager.SetUserUUID();
        string weburl = url;
        int webver = 0;
        if (result != null)
        {
            int currentVer = parseVersion(Application.version);
            // For an id abc on app version 1.2.3, this appends ?uid=abc&ver=1.2.3 to url.
            _weburl = url + "?uid=" + result["id"] + "&ver=" + Application.version;
            webver = parseVersion((string)result["version"]);
            _userId = result["id"] as string;

            // Example: the app at 1.2.3 gives 10203 and the server at 1.3.0 gives 10300. Since
            // 10203 < 10300, the update alert shows and the state stays NONE, and its only button
            // opens the store page, so the web page is never loaded.
            if(currentVer < webver){
                if (_webViewObject != null)
                {
                    _webViewObject.SetVisibility(false);
                }
                // Each alert is added as a new AlertView component on this GameObject.
                AlertView alert = this.transform.gameObject.AddComponent<AlertView>();
			    alert.title = "お知らせ";
			    alert.body = "最新バージョンのアプリが公開されています。\nバージョンアップをお願いします。";
			    alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
			    alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
			    alert.SetSizeDelta(new Vector2(450f, 300f));
			    alert.AddButton("ダウンロード", () => {
				    alert.CloseAll();
				    Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.viewer");
			    });
			    alert.Show();
                _processNum = PROCESS_NUM.NONE;
            }
            else{
                _processNum = PROCESS_NUM.START;
            }
        }
        else{
            AlertView alert = this.transform.gameObject.AddComponent<AlertView>();
            alert.title = "エラー";
            alert.body = "ネットワークで接続できませんでした。\n通信状態が良い環境で、もう一度やり直してください。";
            alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
            alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
            alert.SetSizeDelta(new Vector2(450f, 300f));
            // Retry sets START_CHECK, so the next frame sends the request again.
            alert.AddButton("再読込み", () => {
                alert.CloseAll();
                _processNum = PROCESS_NUM.START_CHECK;
            });
            alert.Show();
            _processNum = PROCESS_NUM.NONE;
        }
    }

    /// <summary>
    /// Weights the first three dot-separated parts by 10000, 100 and 1 and ignores any later parts.
    /// For example, "2.5.1" gives 20000 + 500 + 1 = 20501 and "1.2" gives 10200. Parts must stay
    /// below 100 for the places not to overlap, and a non-numeric part makes int.Parse throw.
    /// </summary>
    private int parseVersion(string version){
        string[] verarr = version.Split('.');
        int result = 0;
        for (int i = 0; i < verarr.Length; i++){
            int ireq = 0;
            if(i == 0){
                ireq = 10000;
            }
            else if(i == 1){
                ireq = 100;
            }
            else if(i == 2){
                ireq = 1;
            }
            else{
                break;
            }
            result = result + int.Parse(verarr[i]) * ireq;
        }
        return result;
    }

    /// <summary>
    /// Runs on one frame only: it builds the web view and then moves to RUNNING. The scene needs a
    /// GameObject named Canvas with a RectTransform.
    /// </summary>
    void ProcessLoadWebview(){
        RectTransform canvasTransform = GameObject.Find("Canvas").GetComponent<RectTransform>();
        // The canvas's vertical scale is cast to int and used as the top margin, so a scale of 1.5
        // becomes 1.
        float scaleheightrate = canvasTransform.localScale.y;

        string useragent = string.Empty;

        _webViewObject =
            (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        // The callbacks, in order, handle messages from the page, show a retry alert on failure,
        // and record each finished load.
        _webViewObject.Init(
            (msg) =>
            {
                if(msg != null && msg != string.Empty){
                    //Unity側に通信
                    Regex reg = new Regex(@"//(?<domain>[a-zA-Z0-9]+)/(?<param>.+)", RegexOptions.IgnoreCase);
                    Match match = reg.Match(msg);
                    string domain = match.Groups["domain"].Value;
                    string param = match.Groups["param"].Value;

                    // Activates and initialises the player, then gives it the cookie before
                    // starting the stream. cookieParam is unset if no cookie message has been
                    // stored yet.
                    if(domain == "movie"){
                        //動画再生
                        _player.gameObject.SetActive (true);
                        _player.InitPlayer();
                        _player.settingCookie(cookieParam);
                        _player.PlayStreamingVideo(param);
                    }
                    else if(domain == "cookie"){
                        // Shares the cookie with later streams and with the API object. Setting
                        // the flag stops the load callback from asking for it again.
                        _cookieFlg = true;
                        cookieParam = param;
                        _apiManager.m_strCookie = cookieParam;
                    }
                    else if(domain == "getVolume"){
                        // Answers the page by calling its evaluteMute function with the bool as
                        // text, either 'True' or 'False'.
                        bool muteFlg = _player.getMuteFlg();
                        _webViewObject.EvaluateJS("evaluteMute('" + muteFlg.ToString () + "')");
                    }
                    else if(domain == "setVolume"){
                        // Only "mute" and "unmute" change the player; any other value is ignored.
                        if(param == "mute"){
                            _player.setMuteFlg(true);
                        }
                        else if(param == "unmute"){
                            _player.setMuteFlg(false);
                        }
                    }
                    else if(domain == "iap"){
                        // Choosing the price shows the page's indicator, then runs PurchaseProduct
                        // 0.2 seconds later. Invoke finds the method by its name string, so that
                        // string must match the method name.
                        if(param == "premium"){
                            MNPopup popup = new MNPopup("プレミアムプラン", "プレミアム動画を見ることができます。");
                            popup.AddAction("¥240/月", () => { 
                                _webViewObject.EvaluateJS("showIndicator()");
                                Invoke("PurchaseProduct", 0.2f);
                            });
                            popup.AddAction("プレミアムプランについて", () => { 
                                _webViewObject.LoadURL("https://viewer.example/premium_detail.php");
                            });
                            popup.AddAction("キャンセル", () => { });
                            popup.AddDismissListener(() => {
                            });
                            popup.Show();
                        }
                        else if(param == "restore"){
                            _webViewObject.EvaluateJS("showIndicator()");
                            Invoke("PurchaseRestore", 0.2f);
                        }
                    }
                }
            },
            false,
            useragent,
            (msg)=>{
                // Hides the view and offers a retry that shows it again and reloads _weburl. The
                // state stays RUNNING meanwhile, and each failure adds another AlertView.
                _webViewObject.SetVisibility(false);
                AlertView alert = this.transform.gameObject.AddComponent<AlertView>();
                alert.title = "エラー";
                alert.body = "一覧画面の表示が行えませんでした。\n通信状態が良い環境で、もう一度やり直してください。";
                alert.SetAlertViewStyle(AlertView.AlertViewStyle.AlertViewStyleSimple);
                alert.SetAnchorPosition(AlertView.AnchorType.MiddleCenter);
                alert.SetSizeDelta(new Vector2(450f, 300f));
                alert.AddButton("再読込み", () => {
                    alert.CloseAll();
                    _webViewObject.SetVisibility(true);
                    _webViewObject.LoadURL(_weburl);
                });
                alert.Show();
            },
            (loaded) =>
            {
                _nowUrl = loaded;
                if(!_cookieFlg){
                    _webViewObject.EvaluateJS("location.href='unity://cookie/'+document.cookie");
                }
            },
            null,
            false,
            null
            );
        // Loads the page, applies the top margin and shows the view before moving on, so this
        // setup happens once per START.
        _webViewObject.LoadURL(_weburl);
        _webViewObject.SetMargins(0, (int)scaleheightrate, 0, 0);
        _webViewObject.SetVisibility(true);  

        _processNum = PROCESS_NUM.RUNNING;
    }
    /// <summary>
    /// Escape, which Unity also reports for the Android back button, navigates back only while the
    /// view is visible and has history; otherwise the key does nothing.
    /// </summary>
    void ProcessRunning(){
        if (_webViewObject.GetVisibility() && Input.GetKeyDown(KeyCode.Escape))
        {
            if (_webViewObject.CanGoBack())
            {
                _webViewObject.GoBack();
            }
        }
    }

    /// <summary>
    /// Runs through Invoke from the premium popup, 0.2 seconds after the page's indicator is shown.
    /// </summary>
    void PurchaseProduct(){
        // The store answers after the purchase ends either way; the list page shows the plan the
        // server knows once it loads again.
        Billing.Purchase("premium", (paid) => {
            _webViewObject.LoadURL(_weburl);
        });
    }

    /// <summary>
    /// Like PurchaseProduct: the paid flag is not read, and the list page is reloaded whatever the
    /// outcome.
    /// </summary>
    void PurchaseRestore(){
        Billing.Restore((paid) => {
            _webViewObject.LoadURL(_weburl);
        });
    }

    void OnEnable() {
    }

    /// <summary>
    /// The web view lives on its own root GameObject, not under this one, so it is destroyed here
    /// explicitly.
    /// </summary>
    void OnDisable () {
        if (_webViewObject != null && _webViewObject.gameObject != null)
        {
            DestroyObject(_webViewObject.gameObject);
        }
    }
}

// Stand-in for the embedded web view plugin (a browser, not rebuilt): it keeps the page history,
// reports each page as loaded and prints the scripts it is given. The start hands it the page's
// messages and load errors.
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private readonly List<string> _history = new List<string>();
    private Callback _onMessage;
    private Callback _onError;
    private Callback _onLoaded;
    private bool _visible;

    public void Init(Callback cb, bool transparent, string ua, Callback err, Callback ld, Callback httpErr, bool enableWKWebView, Callback started)
    {
        _onMessage = cb;
        _onError = err;
        _onLoaded = ld;
    }

    public string Url { get { return _history.Count > 0 ? _history[_history.Count - 1] : null; } }

    public void LoadURL(string url)
    {
        _history.Add(url);
        Loaded();
    }

    private void Loaded()
    {
        Debug.Log("WebView loaded: " + Url);
        if (_onLoaded != null) _onLoaded(Url);
    }

    public void EvaluateJS(string js) { Debug.Log("WebView script: " + js); }
    public void SetMargins(int left, int top, int right, int bottom) { }
    public void SetVisibility(bool visibility) { _visible = visibility; }
    public bool GetVisibility() { return _visible; }
    public bool CanGoBack() { return _history.Count > 1; }

    public void GoBack()
    {
        _history.RemoveAt(_history.Count - 1);
        Loaded();
    }

    public void PageMessage(string message) { _onMessage(message); }
    public void PageError(string error) { _onError(error); }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The app as the start builds and drives it, against the backend replacement on a free port, with
/// what it prints kept for the test.
/// </summary>
public class App
{
    public static readonly string ApiUrl;
    private readonly StringWriter _output = new StringWriter();

    static App()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new Server(port).Start();
        ApiUrl = "http://127.0.0.1:" + port + "/api/";
        // As http_proxy does for the start: the media and asset hosts are the server too.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("VIEWER_DATA_PATH", Path.Combine(Path.GetTempPath(), "viewer-tests"));
    }

    public App(string latestVersion = "1.0.0", string apiUrl = null)
    {
        Server.LatestVersion = latestVersion;
        Environment.SetEnvironmentVariable("VIEWER_API_URL", apiUrl ?? ApiUrl);
        Console.SetOut(_output);
        Player.Build();
        Frames(0.2f);
    }

    public string Output { get { return _output.ToString(); } }
    public static WebViewObject WebView { get { return GameObject.Find("WebViewObject").GetComponent<WebViewObject>(); } }
    public static MediaPlayerCtrl Video { get { return GameObject.Find("Sphere").GetComponent<MediaPlayerCtrl>(); } }

    public static bool Playing()
    {
        return Video != null && Video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
    }

    public static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public void Run(string command)
    {
        Player.Execute(command);
    }

    public string Show()
    {
        int start = Output.Length;
        Run("show");
        return Output.Substring(start);
    }

    /// <summary>Runs frames of a tenth of a second for that long, faster than real time.</summary>
    public void Frames(float seconds)
    {
        for (float played = 0f; played < seconds - 0.01f; played += 0.1f)
        {
            PlayerLoop.RunFrame(0.1f);
            Thread.Sleep(2);
        }
    }

    public void Until(Func<bool> condition)
    {
        for (int frame = 0; frame < 1000 && !condition(); frame++) Frames(0.1f);
        Assert.True(condition());
    }

    public int Count(string text)
    {
        return Output.Split(new[] { text }, StringSplitOptions.None).Length - 1;
    }
}

// The start: does the Unity player's part, as the engine is not to be had here. It builds the scene
// that the scripts expect, runs 30 frames a second and takes the user's input as commands, one a
// line on standard input: page MESSAGE, page-error TEXT, key escape, click NAME-OR-LABEL, seek MS,
// swipe DX DY, wait SECONDS, download BUNDLE, show, quit.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using Object = UnityEngine.Object;

public static class Player
{
    public const float FrameSeconds = 1f / 30f;

    public static void Main()
    {
        Build();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string typed;
            while ((typed = Console.ReadLine()) != null) lines.Add(typed);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            string line;
            if (!lines.TryTake(out line, (int)(FrameSeconds * 1000)))
            {
                PlayerLoop.RunFrame(FrameSeconds);
                continue;
            }
            try
            {
                if (!Execute(line)) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Builds the scene as the app's scene holds it, with the inspector's settings.</summary>
    public static void Build()
    {
        PlayerLoop.Reset();
        Resources.Register("Prefab/UI/LoadingView", new GameObject("LoadingView", typeof(RectTransform), typeof(ActivityIndicator)));

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasGroup));
        VRServiceViewer viewer = canvas.AddComponent<VRServiceViewer>();

        GameObject playerObject = new GameObject("VideoStreamingPlayer", typeof(RectTransform));
        playerObject.SetActive(false);
        VideoStreamingPlayer player = playerObject.AddComponent<VideoStreamingPlayer>();
        GameObject mediaCanvas = Child(playerObject, "MediaCanvas", typeof(CanvasGroup), typeof(CanvasFade));
        foreach (string button in new[] { "PauseButton", "PlayButton", "PanelCardboardButton", "PanelCloseButton" })
        {
            Child(mediaCanvas, button, typeof(Button));
        }
        Child(mediaCanvas, "SeekBar", typeof(Slider));
        Child(mediaCanvas, "TitleText", typeof(Text));
        Child(mediaCanvas, "DurationText", typeof(Text));
        Child(playerObject, "CanvasButton", typeof(Button));
        Child(playerObject, "VideoViewer", typeof(MediaPlayer)).SetActive(false);

        GameObject sphere = new GameObject("Sphere", typeof(MeshRenderer), typeof(ApplyToMesh));
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        Serialize(viewer, "_player", player);
        Serialize(player, "_sphereObject", sphere);
        Serialize(player, "_targetCamera", camera.GetComponent<Camera>());
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform, false);
        foreach (Type type in components)
        {
            child.AddComponent(type);
        }
        return child;
    }

    private static void Serialize(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>Runs one command, then a frame; false for quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1] : "";
        WebViewObject webView = Object.FindObjectsOfType<WebViewObject>().FirstOrDefault();
        switch (words[0])
        {
            case "page": webView.PageMessage(argument); break;
            case "page-error": webView.PageError(argument); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true)); break;
            case "click": Click(argument); break;
            case "seek": Seek(int.Parse(argument)); break;
            case "swipe": Input.Swipe(float.Parse(argument.Split(' ')[0]), float.Parse(argument.Split(' ')[1])); break;
            case "wait":
                for (int frame = 1; frame < float.Parse(argument) / FrameSeconds; frame++) Frame();
                break;
            case "download": Download(argument); break;
            case "show": Show(); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        Frame();
        return true;
    }

    private static void Frame()
    {
        PlayerLoop.RunFrame(FrameSeconds);
        Thread.Sleep((int)(FrameSeconds * 1000));
    }

    // A popup's action, else an active button, by its object's name or its label.
    private static void Click(string nameOrLabel)
    {
        if (MNPopup.Open.ToArray().Any(popup => popup.Answer(nameOrLabel))) return;
        // The click invokes onClick directly, with no raycast, so a button covered by another
        // panel is still pressed. In Unity a tap would reach the covering element instead.
        Button button = Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == nameOrLabel || Label(b) == nameOrLabel);
        if (button == null || !button.interactable) Console.WriteLine("cannot click: " + nameOrLabel);
        else button.onClick.Invoke();
    }

    private static string Label(Button button)
    {
        Text text = (Text)button.gameObject.GetComponentInChildren(typeof(Text));
        return text != null ? text.text : button.name;
    }

    // Pointer down, drag and up on the seek bar, as its event trigger calls them.
    private static void Seek(int milliseconds)
    {
        Slider seekBar = GameObject.Find("SeekBar").GetComponent<Slider>();
        if (!seekBar.interactable)
        {
            Console.WriteLine("cannot seek");
            return;
        }
        VideoStreamingPlayer player = Object.FindObjectsOfType<VideoStreamingPlayer>().First();
        player.SliderOnPointerDown();
        seekBar.value = milliseconds;
        player.SliderOnDrag();
        player.SliderOnPointerUp();
    }

    // What a scene script does to fetch a bundle: the component, its two callbacks, the coroutine.
    private static void Download(string bundle)
    {
        AssetBundleDownloader downloader = new GameObject("AssetBundleDownloader").AddComponent<AssetBundleDownloader>();
        downloader.AddDownloadStatusChangeCallback(status => Console.WriteLine("download " + bundle + ": " + status));
        downloader.AddProgressValueChangeCallback(value => Console.WriteLine("download " + bundle + " progress: " + value));
        downloader.StartCoroutine(downloader.DownloadTrainDataAsset(bundle));
    }

    private static void Show()
    {
        foreach (WebViewObject web in Object.FindObjectsOfType<WebViewObject>())
            Console.WriteLine("web view: " + (web.GetVisibility() ? "visible " : "hidden ") + web.Url);
        foreach (CanvasGroup group in Object.FindObjectsOfType<CanvasGroup>())
            Console.WriteLine(group.name + " alpha: " + group.alpha);
        foreach (ActivityIndicator indicator in Object.FindObjectsOfType<ActivityIndicator>())
            Console.WriteLine("loading view shown");
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.transform.parent.GetComponent<Button>() == null))
            Console.WriteLine("text " + text.name + ": " + text.text);
        foreach (Button button in Object.FindObjectsOfType<Button>())
            Console.WriteLine("button " + Label(button) + (button.interactable ? "" : " (cannot be pressed)"));
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
            Console.WriteLine(slider.name + ": " + slider.value + "/" + slider.maxValue + (slider.interactable ? "" : " (cannot be pressed)"));
        foreach (MediaPlayerCtrl video in Object.FindObjectsOfType<MediaPlayerCtrl>())
            Console.WriteLine("video: " + video.GetCurrentState() + " " + video.GetSeekPosition() + "/" + video.GetDuration() + " ms, volume " + video.GetVolume());
        Console.WriteLine("XR: " + (XRSettings.enabled ? "on " : "off ") + XRSettings.loadedDeviceName + ", " + Screen.orientation);
        Texture2D texture = (Texture2D)GameObject.Find("Sphere").GetComponent<MeshRenderer>().material.mainTexture;
        Console.WriteLine("sphere texture: " + (texture != null ? texture.name + " (" + texture.GetRawTextureData().Length + " bytes)" : "none"));
        foreach (MediaPlayer avpro in Object.FindObjectsOfType<MediaPlayer>())
            Console.WriteLine("stereo packing: " + avpro.m_StereoPacking);
        foreach (MNPopup popup in MNPopup.Open)
            Console.WriteLine("popup " + popup.title + ": " + popup.message + " [" + string.Join("] [", popup.actions.Select(a => a.Key)) + "]");
    }
}

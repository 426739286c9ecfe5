// Stand-in for the viewer's backend API and its media and asset hosts (not to be had here): a small
// HttpListener server that logs one line a request.
//   POST /api/user (uuid)  the same uuid keeps its id, a new one gets the next; answers the latest
//                          app version (setting VIEWER_LATEST_VERSION, default 1.0.0)
//   GET  /api/movie?id=    the entry of movies.json; an unknown id is 404
//   POST /api/play (id)    counts a play of that movie
//   any other path, on any host (http_proxy brings them here): the file under files/, else 404
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

public class Server
{
    public static string LatestVersion = Environment.GetEnvironmentVariable("VIEWER_LATEST_VERSION") ?? "1.0.0";

    private static readonly string Root = AppDomain.CurrentDomain.BaseDirectory;
    private readonly HttpListener _listener = new HttpListener();
    private readonly JObject _movies = JObject.Parse(File.ReadAllText(Path.Combine(Root, "movies.json")));
    private readonly Dictionary<string, int> _users = new Dictionary<string, int>();
    private readonly Dictionary<string, int> _plays = new Dictionary<string, int>();

    public Server(int port)
    {
        _listener.Prefixes.Add("http://*:" + port + "/");
    }

    public static void Main(string[] args)
    {
        new Server(int.Parse(args[0])).Start();
        Console.WriteLine("server: port " + args[0] + ", latest version " + LatestVersion);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context = _listener.GetContext();
            HttpListenerRequest request = context.Request;
            string form = request.HasEntityBody ? new StreamReader(request.InputStream).ReadToEnd() : null;
            string path = Regex.Replace(request.Url.AbsolutePath, "/+", "/");
            int status = 200;
            byte[] body = Answer(request.HttpMethod, path, HttpUtility.ParseQueryString(form ?? request.Url.Query), ref status);
            Console.WriteLine("server: " + request.HttpMethod + " " + request.Url + (form != null ? " " + form : "")
                + " cookie=" + request.Headers["Cookie"] + " -> " + status);
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private byte[] Answer(string method, string path, NameValueCollection form, ref int status)
    {
        if (method == "POST" && path == "/api/user")
        {
            string uuid = form["uuid"] ?? "";
            int id;
            if (!_users.TryGetValue(uuid, out id))
            {
                _users[uuid] = id = _users.Count + 1;
            }
            return Json(new JObject { { "id", id }, { "version", LatestVersion } });
        }
        if (path == "/api/movie" && _movies[form["id"] ?? ""] != null)
        {
            return Json(_movies[form["id"]]);
        }
        if (method == "POST" && path == "/api/play")
        {
            string id = form["id"] ?? "";
            int plays;
            _plays.TryGetValue(id, out plays);
            _plays[id] = ++plays;
            return Json(new JObject { { "id", id }, { "plays", plays } });
        }
        string file = Path.Combine(Root, "files") + path;
        if (!path.StartsWith("/api/") && File.Exists(file))
        {
            return File.ReadAllBytes(file);
        }
        status = 404;
        return Encoding.UTF8.GetBytes("not found");
    }

    private static byte[] Json(JToken answer)
    {
        return Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None));
    }
}

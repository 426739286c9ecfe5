/*
 * Sends blocking HTTP calls to the backend and turns each JSON reply into a flat dictionary of
 * strings. The three public calls only pick the verb, the path under ApiUrl and, for POST, a form
 * body with its value URL-escaped. Request does the rest and holds the calling thread until the
 * reply comes or five seconds pass. m_strCookie, when set beforehand, is sent with every call.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Calls the backend API and waits for the answer, so callers use the result at once. Each answer's
/// fields come back as strings; a request that fails gives null.
/// </summary>
public class APIRequest
{
    private const int TimeoutMilliseconds = 5000;

    public string m_strCookie;

    /// <summary>
    /// The setting VIEWER_API_URL, else the API under the list page's site.
    /// </summary>
    private static string ApiUrl
    {
        // An empty variable still wins over the fallback, since ?? only replaces null.
        get { return System.Environment.GetEnvironmentVariable("VIEWER_API_URL") ?? VRServiceViewer.url + "api/"; }
    }

    public Dictionary<string, object> SetUserUUID()
    {
        return Request("POST", "user", "uuid=" + System.Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier));
    }

    public Dictionary<string, object> GetMovieInfo(string id)
    {
        return Request("GET", "movie?id=" + System.Uri.EscapeDataString(id), null);
    }

    public Dictionary<string, object> PlayMovie(string id)
    {
        return Request("POST", "play", "id=" + System.Uri.EscapeDataString(id));
    }

    private Dictionary<string, object> Request(string method, string path, string form)
    {
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ApiUrl + path);
            request.Method = method;
            // Timeout covers getting the request stream and the response, and ReadWriteTimeout
            // covers the reads and writes on them. When either runs out, a WebException is thrown,
            // so the caller gets null.
            request.Timeout = TimeoutMilliseconds;
            request.ReadWriteTimeout = TimeoutMilliseconds;
            if (!string.IsNullOrEmpty(m_strCookie))
            {
                request.Headers[HttpRequestHeader.Cookie] = m_strCookie;
            }
            if (form != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(form);
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            // An HTTP error status also throws WebException here, so it too ends in null. Only
            // that exception is caught, so a body that is not a JSON object makes JObject.Parse
            // throw past this method.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                foreach (KeyValuePair<string, JToken> field in JObject.Parse(reader.ReadToEnd()))
                {
                    // Only top-level fields are read. ToString gives a string value without
                    // quotes, a number as its digits, true as "True", and a nested object or array
                    // as indented JSON.
                    result[field.Key] = field.Value.ToString();
                }
                return result;
            }
        }
        catch (WebException ex)
        {
            Debug.Log("APIRequest " + method + " " + path + ": " + ex.Message);
            return null;
        }
    }
}

// Stand-in for Unity's WWW (the engine is not to be had here): a real HTTP download through
// System.Net on a worker thread, so http_proxy applies; a coroutine that yields it resumes when done.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private volatile bool _isDone;

        public WWW(string url)
        {
            this.url = url;
            ThreadPool.QueueUserWorkItem(_ => Fetch());
        }

        public string url { get; private set; }
        public bool isDone { get { return _isDone; } }
        public float progress { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public Texture2D textureNonReadable { get { return new Texture2D(url, bytes); } }

        private void Fetch()
        {
            try
            {
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    MemoryStream data = new MemoryStream();
                    byte[] buffer = new byte[4096];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        data.Write(buffer, 0, read);
                        progress = response.ContentLength > 0 ? (float)data.Length / response.ContentLength : 0.5f;
                    }
                    bytes = data.ToArray();
                    progress = 1f;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            _isDone = true;
        }

        public void Dispose() { }
    }
}

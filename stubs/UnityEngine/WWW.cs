// Stand-in for Unity's WWW (the engine is not to be had here): a real HTTP download through
// System.Net on a worker thread, so http_proxy applies. As in Unity, a finished download is taken in
// at the next frame; a coroutine that yields it resumes then.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly List<WWW> _loading = new List<WWW>();
        private volatile bool _fetched;
        private bool _isDone;

        public WWW(string url)
        {
            this.url = url;
            _loading.Add(this);
            ThreadPool.QueueUserWorkItem(_ => Fetch());
        }

        internal static void TakeFinished()
        {
            foreach (WWW www in _loading.FindAll(w => w._fetched))
            {
                www._isDone = true;
                _loading.Remove(www);
            }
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
            _fetched = true;
        }

        public void Dispose() { }
    }
}

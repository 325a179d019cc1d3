// Stand-in for Unity's WWW: reads file:// URLs and local paths (http(s) through HttpClient); textures are blank placeholders.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<byte[]> _task;

        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
                _task = _http.GetByteArrayAsync(url);
            else
            {
                string file = url.StartsWith("file://") ? url.Substring(7) : url;
                try
                {
                    _task = System.Threading.Tasks.Task.FromResult(File.ReadAllBytes(file));
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
                {
                    _task = System.Threading.Tasks.Task.FromException<byte[]>(e);
                }
            }
        }

        public bool isDone => _task.IsCompleted;
        /// <summary>
        /// Only 0 or 1, unlike Unity's fractional download progress.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;

        public string error => !isDone ? null : _task.IsFaulted ? (_task.Exception.InnerException ?? _task.Exception).Message : _task.IsCanceled ? "timeout" : null;

        public byte[] bytes => isDone && error == null ? _task.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => new Texture2D { name = Path.GetFileName(url) };
        public Texture2D textureNonReadable => texture;

        /// <summary>
        /// Does nothing, so a pending HTTP download keeps running, whereas Unity's Dispose aborts
        /// the request.
        /// </summary>
        public void Dispose() { }
    }
}

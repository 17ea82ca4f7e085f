// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP GET (or a file read) done in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private byte[] data;
        private string failure;
        private volatile bool done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(delegate { Fetch(url); });
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public byte[] bytes { get { return data ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string error { get { return failure; } }
        /// <summary>
        /// Gives a new Texture2D that ignores the downloaded bytes in this stub, unlike Unity,
        /// which decodes the fetched image data into the texture.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(); } }

        private void Fetch(string address)
        {
            try
            {
                if (address.Contains("://") && !address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    using (HttpResponseMessage response = client.GetAsync(address).Result)
                    {
                        data = response.Content.ReadAsByteArrayAsync().Result;
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    string path = address;
                    if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        path = Uri.UnescapeDataString(path.Substring(7));
                        path = Path.DirectorySeparatorChar == '/' ? "/" + path.TrimStart('/') : path.TrimStart('/');
                    }
                    if (File.Exists(path))
                    {
                        data = File.ReadAllBytes(path);
                    }
                    else
                    {
                        failure = "Couldn't open file " + path;
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                failure = inner.Message;
            }
            done = true;
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's Dispose stops a running download and frees
        /// its resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

// Stand-in for UnityEngine's WWW (the engine is not rebuilt here): a GET over System.Net.Http
// (which honours http_proxy) or a file:// read, started at construction; the result is delivered
// on the player loop through Player.Post, as Unity completes it on the main thread.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data = new byte[0];
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            Player.Track(Task.Run(() => Fetch(url)));
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }

        public float progress
        {
            // Progress here is 0 until the result is posted and then 1, with no values between,
            // unlike Unity's WWW, whose progress rises through the download.
            get { return isDone ? 1f : 0f; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && error == null)
                {
                    bundle = new AssetBundle(data);
                }
                return bundle;
            }
        }

        async Task Fetch(string address)
        {
            byte[] result = null;
            string failure = null;
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile)
                {
                    result = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                }
                else
                {
                    using (var response = await client.GetAsync(uri, cancel.Token))
                    {
                        result = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            Player.Post(() =>
            {
                data = result ?? new byte[0];
                error = failure;
                isDone = true;
            });
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}

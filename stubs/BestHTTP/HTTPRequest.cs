// Replacement for the BestHTTP plugin's HTTPRequest, over System.Net.Http (which honours http_proxy).
// The request runs on the thread pool; its callback and progress are delivered on the player loop
// (UnityEngine.Player.Post), as the real library delivers them on Unity's main thread.
namespace BestHTTP
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Threading;
    using System.Threading.Tasks;
    using BestHTTP.Cookies;

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler { UseCookies = false })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            CurrentUri = uri;
            MethodType = methodType;
            Callback = callback;
            Cookies = new List<Cookie>();
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
        }

        public Uri Uri { get; private set; }

        /// <summary>The URI the answer came from, after any redirect.</summary>
        public Uri CurrentUri { get; private set; }

        public HTTPMethods MethodType { get; private set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public OnDownloadProgressDelegate OnProgress { get; set; }

        public List<Cookie> Cookies { get; set; }

        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// ConnectTimeout is kept but never read, so only Timeout bounds a request here. The
        /// library instead gives up on a connection that takes longer and ends the request as
        /// ConnectionTimedOut.
        /// </summary>
        public TimeSpan ConnectTimeout { get; set; }

        /// <summary>
        /// DisableRetry is never read, and a failed request is never retried here, whereas the
        /// library can retry a failed request once unless this is set.
        /// </summary>
        public bool DisableRetry { get; set; }

        public HTTPRequestStates State { get; private set; }

        public Exception Exception { get; private set; }

        public HTTPResponse Response { get; private set; }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            // State goes straight to Processing and stays there until the posted Finish runs on
            // the player loop. The library first puts a sent request in the Queued state.
            State = HTTPRequestStates.Processing;
            UnityEngine.Player.Track(Task.Run(Run));
            return this;
        }

        private async Task Run()
        {
            using (var timeout = new CancellationTokenSource(Timeout))
            {
                try
                {
                    var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
                    if (fields.Count > 0)
                    {
                        message.Content = new FormUrlEncodedContent(fields);
                    }
                    foreach (var header in headers)
                    {
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    var cookies = CookieJar.Get(Cookies);
                    if (cookies.Length > 0)
                    {
                        message.Headers.TryAddWithoutValidation("Cookie", cookies);
                    }

                    using (var answer = await Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeout.Token))
                    {
                        CurrentUri = answer.RequestMessage.RequestUri;
                        var length = answer.Content.Headers.ContentLength ?? -1;
                        var body = new MemoryStream();
                        using (var stream = await answer.Content.ReadAsStreamAsync(timeout.Token))
                        {
                            var buffer = new byte[16384];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, timeout.Token)) > 0)
                            {
                                body.Write(buffer, 0, read);
                                var progress = OnProgress;
                                if (progress != null)
                                {
                                    var downloaded = body.Length;
                                    UnityEngine.Player.Post(() => progress(this, downloaded, length < 0 ? downloaded : length));
                                }
                            }
                        }
                        var response = new HTTPResponse((int)answer.StatusCode, body.ToArray(), CookieJar.FromResponse(answer));
                        Finish(HTTPRequestStates.Finished, response, null);
                    }
                }
                catch (OperationCanceledException e)
                {
                    Finish(HTTPRequestStates.TimedOut, null, e);
                }
                catch (Exception e)
                {
                    // A lost connection, refused or reset on the way, is handed on as its socket error.
                    var socket = e;
                    while (socket != null && !(socket is SocketException))
                    {
                        socket = socket.InnerException;
                    }
                    Finish(HTTPRequestStates.Error, null, socket ?? e);
                }
            }
        }

        private void Finish(HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            UnityEngine.Player.Post(() =>
            {
                State = state;
                Response = response;
                Exception = exception;
                if (Callback != null)
                {
                    Callback(this, response);
                }
            });
        }
    }
}

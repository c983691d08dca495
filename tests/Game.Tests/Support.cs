using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Core.Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A listener on 127.0.0.1 that answers every request with what the test gives, and keeps the
    /// last request's path and body.
    /// </summary>
    public sealed class TestListener : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public TestListener(Func<string, string, string> answer)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        LastPath = context.Request.Url.AbsolutePath;
                        LastBody = new StreamReader(context.Request.InputStream).ReadToEnd();
                        var bytes = Encoding.UTF8.GetBytes(answer(LastPath, LastBody));
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public string LastPath { get; private set; }

        public string LastBody { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public static class Loop
    {
        /// <summary>
        /// Runs frames until done, giving background work real time between frames.
        /// </summary>
        public static bool Until(Func<bool> done, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done() && DateTime.UtcNow < end)
            {
                Player.Frame();
                Thread.Sleep(1);
            }
            return done();
        }

        /// <summary>
        /// A clean engine and saved settings, as on a first start.
        /// </summary>
        public static void Reset()
        {
            Player.Reset();
            PlayerPrefs.DeleteAll();
        }
    }
}

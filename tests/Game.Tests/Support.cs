using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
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

    /// <summary>
    /// The game-server stand-in, started in this process once per mode, and the proxy setting that
    /// points the game's .example hosts at it (null: no server, as on a machine without one).
    /// </summary>
    public sealed class GameServerProxy : IWebProxy
    {
        private static readonly Dictionary<string, Uri> Servers = new Dictionary<string, Uri>();

        public static Uri Target { get; set; }

        public static Uri Start(string mode)
        {
            Uri url;
            if (!Servers.TryGetValue(mode, out url))
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                url = new Uri("http://127.0.0.1:" + port);
                var args = new[] { "--urls", url.ToString().TrimEnd('/'), "--mode", mode };
                new Thread(() => Assembly.Load("GameServer").EntryPoint.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
                var end = DateTime.UtcNow.AddSeconds(30);
                while (DateTime.UtcNow < end)
                {
                    try
                    {
                        new TcpClient("127.0.0.1", port).Dispose();
                        break;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(50);
                    }
                }
                Servers[mode] = url;
            }
            return url;
        }

        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination)
        {
            return Target;
        }

        public bool IsBypassed(Uri host)
        {
            return Target == null || host.IsLoopback;
        }
    }

    public static class Loop
    {
        private static readonly string Domain = SessionData.Instance.ProductionDomain;

        static Loop()
        {
            HttpClient.DefaultProxy = new GameServerProxy();
        }

        /// <summary>
        /// Runs frames until done, giving background work real time between frames.
        /// </summary>
        public static bool Until(Func<bool> done, int seconds = 60)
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
        /// Opens a slot as the hall does: its bundle where the download puts it, the slot menu scene,
        /// and the slot loader there, which loads the slot's own scene, until the loader is done.
        /// </summary>
        public static void OpenSlot(string slot, string scene = "Slotmenu")
        {
            GamePrefs.Add("selectedSlot", slot);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, slot + ".bundle"), slot);
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Player.Run(2);
            Assert.True(Until(() => SessionData.Instance.IsSlotMenuLoaded));
        }

        /// <summary>
        /// A bonus that a spin received opens its popup over the game: the player takes it first.
        /// </summary>
        public static void TakeReceivedBonus()
        {
            if (PopupManager.IsPopupOpened("GetBonusPopup"))
            {
                Host.Scenes.Press("getbonus");
                Player.Frame();
            }
        }

        /// <summary>
        /// A clean engine and saved settings, as on a first start.
        /// </summary>
        public static void Reset(string server = null)
        {
            Player.Reset();
            PlayerPrefs.DeleteAll();
            SessionData.Instance.ProductionDomain = Domain;
            // What a new process starts with: no popups open, no notifications scheduled.
            var statics = BindingFlags.Static | BindingFlags.NonPublic;
            ((System.Collections.IList)typeof(PopupManager).GetField("OpenedPopupNames", statics).GetValue(null)).Clear();
            ((System.Collections.IDictionary)typeof(PopupManager).GetField("OpenedPopupsObjects", statics).GetValue(null)).Clear();
            NotificationCenter.Instance.RemoveAllNotification();
            SessionData.Instance.IsLevelChanged = false;
            SessionData.Instance.ReceivedBonus = null;
            // A new device, so that each test is a new player of the game-server stand-in.
            typeof(SessionData).GetProperty("_DeviceIdentifier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SessionData.Instance, null);
            GameServerProxy.Target = server == null ? null : GameServerProxy.Start(server);
        }
    }
}

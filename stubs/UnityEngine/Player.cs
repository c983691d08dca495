// Part of the Unity engine stand-in (not a Unity type): the player loop that the host and the tests
// drive. One Frame runs posted actions, Start, FixedUpdate, Update, Invoke and coroutines, LateUpdate,
// end-of-frame coroutines, destroys, scene loads, then advances Time by the fixed step.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Player
    {
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<Task> tracked = new List<Task>();

        public static bool QuitRequested { get; set; }

        // Queues an action for the start of the next frame; safe from any thread.
        public static void Post(Action action)
        {
            if (action != null)
            {
                posted.Enqueue(action);
            }
        }

        // Background work (HTTP, file reads) whose result comes back through Post. The next frame
        // first waits for it, up to TrackWaitMilliseconds of real time, so that a quick answer
        // always arrives on the same frame however fast the loop runs.
        public static void Track(Task work)
        {
            lock (tracked)
            {
                tracked.Add(work);
            }
        }

        public static int TrackWaitMilliseconds { get; set; } = 5000;

        static void WaitForTracked()
        {
            Task[] pending;
            lock (tracked)
            {
                pending = tracked.ToArray();
                tracked.Clear();
            }
            if (pending.Length > 0)
            {
                Task.WhenAll(pending).ContinueWith(t => { }).Wait(TrackWaitMilliseconds);
            }
        }

        public static void Frame()
        {
            WaitForTracked();
            Engine.phase = Engine.Phase.Update;
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var action); n--)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            Engine.RunStarts();
            Engine.RunUpdate("FixedUpdate");
            Engine.RunUpdate("Update");
            Invokes.Run();
            Coroutines.Run(false);
            Engine.RunUpdate("LateUpdate");
            Engine.phase = Engine.Phase.EndOfFrame;
            Coroutines.Run(true);
            Engine.phase = Engine.Phase.After;
            Engine.RunDestroys();
            SceneManagement.SceneManager.RunLoads();
            Engine.RunDestroys();
            Engine.Compact();
            Time.Advance();
            Engine.phase = Engine.Phase.Between;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Runs frames until done() holds or maxFrames have run; returns done().
        public static bool RunUntil(Func<bool> done, int maxFrames = 20000)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                Frame();
            }
            return done();
        }

        // Builds objects the way a scene or prefab is loaded: their scripts wake (Awake, OnEnable)
        // only when build returns, after it has set their fields.
        public static void Build(Action build)
        {
            Engine.BeginDefer();
            try
            {
                build();
            }
            finally
            {
                Engine.EndDefer();
            }
        }

        public static T Build<T>(Func<T> build)
        {
            T result = default(T);
            Build(() => { result = build(); });
            return result;
        }

        // Sends OnApplicationPause(paused) and OnApplicationFocus(!paused) to the live scripts.
        public static void Pause(bool paused)
        {
            foreach (var mb in Engine.Behaviours())
            {
                if (mb.engineLive)
                {
                    Engine.Call(mb, "OnApplicationPause", paused);
                    Engine.Call(mb, "OnApplicationFocus", !paused);
                }
            }
        }

        // For tests: destroys every scene object (DontDestroyOnLoad ones too), drops coroutines,
        // invokes, posted actions and pending loads, and sets the scene name and Time back.
        public static void Reset()
        {
            Engine.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            WaitForTracked();
            while (posted.TryDequeue(out _))
            {
            }
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            QuitRequested = false;
            Application.LastOpenedUrl = null;
        }
    }
}

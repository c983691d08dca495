// Part of the Unity engine stand-in (not a Unity type): the coroutine scheduler. A coroutine runs
// at once up to its first yield, then on the player loop: null, a number or any other value waits
// one frame, WaitForSeconds waits on Time.time, WaitForEndOfFrame for the end of the frame, a nested
// IEnumerator or a Coroutine until it ends, an AsyncOperation or WWW until isDone.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Coroutine, Poll }

        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.engineDestroyed || owner.engineOwner == null || !owner.engineOwner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(co);
            Step(co);
            return co;
        }

        // The frame a one-frame wait ends in: the coming one when asked between frames.
        static int NextFrame()
        {
            return Engine.phase == Engine.Phase.Between ? Time.frameCount : Time.frameCount + 1;
        }

        static void Step(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.done)
            {
                Finish(co);
                return;
            }
            object y = co.routine.Current;
            co.waitingFor = null;
            co.readyFrame = NextFrame();
            co.wait = Wait.Frame;
            // A yielded WaitForFixedUpdate takes the one-frame wait here, while Unity resumes it
            // after the next physics step.
            switch (y)
            {
                case WaitForSeconds w:
                    co.wait = Wait.Seconds;
                    co.readyTime = Time.now + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.wait = Wait.EndOfFrame;
                    co.readyFrame = Engine.phase == Engine.Phase.Update || Engine.phase == Engine.Phase.Between ? Time.frameCount : Time.frameCount + 1;
                    break;
                case Coroutine other:
                    if (!other.done)
                    {
                        co.wait = Wait.Coroutine;
                        other.waiters.Add(co);
                    }
                    break;
                case AsyncOperation _:
                case WWW _:
                    co.wait = Wait.Poll;
                    co.waitingFor = y;
                    break;
                case IEnumerator nested:
                    var child = Start(co.owner, nested, null);
                    if (child != null && !child.done)
                    {
                        co.wait = Wait.Coroutine;
                        child.waiters.Add(co);
                    }
                    break;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (var waiter in co.waiters.ToArray())
            {
                if (!waiter.done && waiter.wait == Wait.Coroutine)
                {
                    Step(waiter);
                }
            }
            co.waiters.Clear();
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.readyFrame)
            {
                return false;
            }
            switch (co.wait)
            {
                case Wait.Frame:
                    return true;
                case Wait.Seconds:
                    return Time.now + Time.Epsilon >= co.readyTime;
                case Wait.Poll:
                    switch (co.waitingFor)
                    {
                        case AsyncOperation op:
                            return op.isDone;
                        case WWW www:
                            return www.isDone;
                    }
                    return true;
            }
            return false;
        }

        // Resumes the coroutines that are due: the update-time ones, or those waiting for the end of frame.
        internal static void Run(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.done || (co.wait == Wait.EndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (endOfFrame ? Time.frameCount >= co.readyFrame : Ready(co))
                {
                    Step(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in running.ToArray())
            {
                if (co.owner == (object)owner && match(co))
                {
                    co.done = true;
                    running.Remove(co);
                }
            }
        }

        internal static void Reset()
        {
            running.Clear();
        }
    }
}

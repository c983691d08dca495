// Stand-in for UnityEngine's Animator (the engine is not rebuilt here). There are no clips: the
// parameters are recorded, Play sets the current state, and every state counts as a one-second
// loop, so normalizedTime grows by speed per second from the moment the state was entered.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;

        public int fullPathHash { get { return Animator.StringToHash(state ?? ""); } }
        /// <summary>
        /// Both hashes come from the bare state name here; in Unity fullPathHash hashes the
        /// layer-qualified path and so differs from shortNameHash.
        /// </summary>
        public int shortNameHash { get { return fullPathHash; } }
        public float normalizedTime { get { return time; } }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state = "";
        double stateStart;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                lock (names)
                {
                    names[(int)hash] = name;
                }
                return (int)hash;
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            StringToHash(stateName);
            state = stateName;
            stateStart = Time.now - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string stateName;
            lock (names)
            {
                names.TryGetValue(stateNameHash, out stateName);
            }
            Play(stateName ?? stateNameHash.ToString(), layer, normalizedTime);
        }

        /// <summary>
        /// The layer index is ignored, like Play's layer: there is one state for the whole
        /// animator, where Unity keeps one per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, time = (float)(Time.now - stateStart) * speed };
        }

        /// <summary>
        /// Triggers are only recorded and nothing consumes them, unlike Unity, where a transition
        /// that fires resets its trigger.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out var v) ? v is bool b && b : triggers.Contains(name);
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        }
    }
}

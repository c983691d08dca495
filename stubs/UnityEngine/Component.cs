// Stand-in for UnityEngine's Component and Behaviour (the engine is not rebuilt here): the shortcuts
// to the owning GameObject, and the enabled flag that fires OnEnable/OnDisable.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject engineOwner;

        public GameObject gameObject
        {
            get { return engineOwner; }
        }

        public Transform transform
        {
            get { return engineOwner?.transform; }
        }

        public override string name
        {
            get { return engineOwner?.name; }
            set { if (engineOwner != null) engineOwner.name = value; }
        }

        public string tag
        {
            get { return engineOwner?.tag; }
            set { engineOwner.tag = value; }
        }

        /// <summary>
        /// This is a plain string comparison of the owner's tag, so a tag that is not defined just
        /// gives false. Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return engineOwner != null && engineOwner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return engineOwner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return engineOwner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return engineOwner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return engineOwner.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return engineOwner.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return engineOwner.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return engineOwner.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return engineOwner.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return engineOwner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return engineOwner.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return engineOwner.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return engineOwner.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return engineOwner.GetComponentInParent(type);
        }

        public void SendMessage(string methodName)
        {
            engineOwner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            engineOwner.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            engineOwner.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            engineOwner.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            engineOwner.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            engineOwner.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            engineOwner.BroadcastMessage(methodName, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            engineOwner.BroadcastMessage(methodName, parameter, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool engineEnabled = true;

        public bool enabled
        {
            get { return engineEnabled; }
            set
            {
                if (engineEnabled == value)
                {
                    return;
                }
                engineEnabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.RefreshBehaviour(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return engineEnabled && engineOwner != null && engineOwner.activeInHierarchy; }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}

using System;
using UnityEngine;

namespace IUnifiedContainerBase
{
    /// <summary>
    /// The serialized part of an interface container: the object the scene assigns.
    /// </summary>
    [Serializable]
    public abstract class IUnifiedContainerBase
    {
        [SerializeField]
        protected UnityEngine.Object ObjectField;
    }
}

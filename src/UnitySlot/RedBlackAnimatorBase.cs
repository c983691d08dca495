/*
 * Abstract card animator: the red and black throws each return a sprite, and the default random
 * icon is null.
 */
using UnityEngine;

namespace UnitySlot
{
    public abstract class RedBlackAnimatorBase : MonoBehaviour
    {
        
        public abstract Sprite RedThrow();
        public abstract Sprite BlackThrow();
        public abstract void ResetState();

        public virtual Sprite GetRandomIcon(){
            return null;
        }
        
    }
}

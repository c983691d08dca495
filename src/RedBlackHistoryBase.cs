/*
 * Abstract history strip that reports its slot count and takes sprites either instantly or
 * animated.
 */
using UnityEngine;

public abstract class RedBlackHistoryBase : MonoBehaviour
{

    public abstract int GetHeight();
    public abstract void AddImmediately(Sprite sprite);
    public abstract void Add(Sprite sprite);
}

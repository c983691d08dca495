/*
 * Looks up SlotAnimation components under this object by clip name, searching the active children
 * again on every call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SlotAnimationLibrary : MonoBehaviour
{
    public SlotAnimation GetAnimation(string clipName)
    {
        var animations = gameObject.GetComponentsInChildren<SlotAnimation>();
        // Returns the first match found, or null when none matches.
        return animations.Where(a => a.ClipName == clipName).FirstOrDefault();
    }

    public IEnumerable<string> GetAnimations()
    {
        var animations = gameObject.GetComponentsInChildren<SlotAnimation>();
        return animations.Select(a => a.ClipName).ToList();
    }
}

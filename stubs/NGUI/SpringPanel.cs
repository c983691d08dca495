// Stand-in for NGUI's SpringPanel: eases a panel's local position to target, shifting its
// clipOffset the other way so the view follows, then disables itself.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    private void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        float k = 1f - (float)Math.Exp(-strength * Time.deltaTime);
        var after = new Vector3(before.x + (target.x - before.x) * k, before.y + (target.y - before.y) * k, before.z + (target.z - before.z) * k);
        float dx = target.x - after.x;
        float dy = target.y - after.y;
        float dz = target.z - after.z;
        // On arrival this stub only snaps to the target and disables itself; NGUI's SpringPanel
        // also calls its onFinished delegate, which this stub lacks.
        if (dx * dx + dy * dy + dz * dz < 0.0001f)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>();
        if (spring == null)
        {
            spring = go.AddComponent<SpringPanel>();
        }
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
        return spring;
    }
}

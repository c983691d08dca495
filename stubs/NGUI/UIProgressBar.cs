// Stand-in for NGUI's UIProgressBar: a fill amount from 0 to 1.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Math.Clamp(value, 0f, 1f); }
    }
}

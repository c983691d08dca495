// Stand-in for NGUI's UILocalize: on Start, and whenever its key or the language changes, sets the
// UILabel on its object to Localization.Get(key).
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    private static readonly List<UILocalize> started = new List<UILocalize>();

    [SerializeField] private string mKey;
    private bool isStarted;

    public string key
    {
        get { return mKey; }
        set
        {
            mKey = value;
            if (isStarted)
            {
                Localize();
            }
        }
    }

    private void Start()
    {
        isStarted = true;
        started.Add(this);
        Localize();
    }

    private void OnDestroy()
    {
        started.Remove(this);
    }

    private void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(mKey))
        {
            label.text = Localization.Get(mKey);
        }
    }

    internal static void RelocalizeAll()
    {
        foreach (UILocalize loc in started.ToArray())
        {
            loc.Localize();
        }
    }
}

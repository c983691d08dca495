/*
 * Controls sounds by name. Each call searches the AudioController components under this object for
 * a matching ClipName, and Play or Stop act on the first match, doing nothing if there is none.
 * Start tags the object so other code can find it by tag, and ExecuteInEditMode makes it run in
 * the editor too.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class SoundPlayer : MonoBehaviour
{
    public const string Tag = "SoundPlayer";

    public bool Exists(string clipname)
    {
        var audio = gameObject.GetComponentsInChildren<AudioController>();
        return audio.Any(c => c.ClipName == clipname);
    }

    public void Play(string clipname)
    {
        var audio = GetClip(clipname);
        if (audio != null)
        {
            audio.Play();
        }
    }

    public void Stop(string clipname)
    {
        var audio = GetClip(clipname);
        if (audio != null)
        {
            audio.Stop();
        }
    }

    public List<string> GetClipNames()
    {
        var audio = gameObject.GetComponentsInChildren<AudioController>();
        return audio.Select(c => c.ClipName).ToList();
    }

    public AudioController GetClip(string clipname)
    {
        var audio = gameObject.GetComponentsInChildren<AudioController>();
        return audio.Where(c => c.ClipName == clipname).FirstOrDefault();
    }

    void Start()
    {
        gameObject.tag = Tag;
    }
}

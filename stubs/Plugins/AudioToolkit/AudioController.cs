// Stand-in for the audio toolkit plugin's AudioController component (the plugin is not rebuilt
// here): one named clip on an object. There is no sound device, so Play and Stop only keep the
// playing state and write one log line each.
using UnityEngine;

public class AudioController : MonoBehaviour
{
    // The clip's name, set on the object as the scene would (SoundPlayer finds clips by it).
    public string ClipName { get; set; }

    public bool IsPlaying { get; private set; }

    public void Play()
    {
        IsPlaying = true;
        Debug.Log("[Sound] play " + ClipName);
    }

    public void Stop()
    {
        IsPlaying = false;
        Debug.Log("[Sound] stop " + ClipName);
    }
}

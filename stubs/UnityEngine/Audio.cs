// Stand-in for UnityEngine's AudioSource and AudioListener (the engine is not rebuilt
// here): no sound is made; what the scripts set is kept.
namespace UnityEngine
{
    // src only finds and removes it.
    public class AudioSource : Behaviour
    {
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}

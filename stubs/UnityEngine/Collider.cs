// Stand-in for UnityEngine's Collider and BoxCollider (the engine is not rebuilt here): there is no
// physics or touch input; the enabled flag is kept.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}

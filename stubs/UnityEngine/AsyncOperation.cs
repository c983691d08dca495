// Stand-in for UnityEngine's AsyncOperation (the engine is not rebuilt here): a scene load in
// progress (see SceneManager) or an operation that is already done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        internal static AsyncOperation Done()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}

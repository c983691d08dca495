// Stand-in for UnityEngine's AssetBundle (the engine is not rebuilt here): any bytes count as a
// bundle; its name is the bytes as UTF-8 text when short, else "bundle". The scenes it would hold
// are built by the host when SceneManager loads them.
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal AssetBundle(byte[] data)
        {
            string text = data.Length > 0 && data.Length <= 64 ? Encoding.UTF8.GetString(data).Trim() : "";
            name = text.Length > 0 && text.IndexOfAny(new[] { '\n', '\r', '\0' }) < 0 ? text : "bundle";
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            engineDestroyed = true;
        }
    }
}

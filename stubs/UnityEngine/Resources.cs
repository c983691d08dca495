// Stand-in for UnityEngine's Resources (the engine is not rebuilt here). Files under the Resources
// folder beside the library load as TextAsset. A path the host registered (Register, not Unity)
// loads as a prefab whose Instantiate calls the host's builder; other prefab, sprite and texture
// paths give blank placeholders, as missing art does.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        // Not Unity: Load(path) gives a prefab; each Instantiate of it calls build for a new instance.
        public static void Register(string path, Func<GameObject> build)
        {
            path = Normalize(path);
            builders[path] = build;
            assets.Remove(path + "|" + typeof(GameObject).FullName);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var type = systemTypeInstance;
            bool wantsPrefab = type.IsAssignableFrom(typeof(GameObject));
            if (wantsPrefab && builders.ContainsKey(path))
            {
                return Cached(path, typeof(GameObject), () => Prefab(path));
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = FindFile(path);
                if (file != null)
                {
                    return Cached(path, typeof(TextAsset), () => new TextAsset(File.ReadAllBytes(file), LastPart(path)));
                }
            }
            // Any other path asked for as a prefab, sprite or texture gives a blank placeholder,
            // unlike Unity, where Load returns null for an asset that does not exist.
            if (wantsPrefab)
            {
                return Cached(path, typeof(GameObject), () => Prefab(path));
            }
            if (type == typeof(Sprite))
            {
                return Cached(path, type, () => new Sprite(LastPart(path)));
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return Cached(path, typeof(Texture2D), () => new Texture2D(1, 1) { name = LastPart(path) });
            }
            return null;
        }

        static Object Cached(string path, Type type, Func<Object> make)
        {
            string key = path + "|" + type.FullName;
            if (!assets.TryGetValue(key, out var asset) || !Object.Alive(asset))
            {
                asset = make();
                assets[key] = asset;
            }
            return asset;
        }

        static GameObject Prefab(string path)
        {
            var prefab = new GameObject(LastPart(path), true);
            builders.TryGetValue(path, out prefab.builder);
            return prefab;
        }

        static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // The file named path exactly, or path plus any extension.
        static string FindFile(string path)
        {
            string full = Path.Combine(Folder, path);
            if (File.Exists(full))
            {
                return full;
            }
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            var matches = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(matches, StringComparer.Ordinal);
            foreach (var m in matches)
            {
                if (Path.GetFileNameWithoutExtension(m) == Path.GetFileName(full))
                {
                    return m;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed and the operation is already done, unlike Unity, which unloads
            // assets no longer referenced.
            return AsyncOperation.Done();
        }
    }
}

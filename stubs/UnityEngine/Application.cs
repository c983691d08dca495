// Stand-in for UnityEngine's Application (the engine is not rebuilt here): fixed answers for an
// Android phone in English; Quit asks the player loop to stop, OpenURL logs and records the address;
// the reachability is the machine's: reachable while a network interface other than loopback is up.
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        // Not Unity: the last address given to OpenURL.
        public static string LastOpenedUrl { get; set; }

        public static string identifier
        {
            get { return "com.example.slots"; }
        }

        public static string bundleIdentifier
        {
            get { return identifier; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static string loadedLevelName
        {
            get { return SceneManagement.SceneManager.GetActiveScene().name; }
        }

        public static string persistentDataPath
        {
            get { return Folder("persistentData"); }
        }

        public static string temporaryCachePath
        {
            get { return Folder("temporaryCache"); }
        }

        static string Folder(string name)
        {
            var path = Path.Combine(Directory.GetCurrentDirectory(), name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Quit()
        {
            Player.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }
    }
}

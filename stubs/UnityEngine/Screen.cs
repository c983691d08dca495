// Stand-in for UnityEngine's Screen and Input (the engine is not rebuilt here): a 1280x720 screen
// with settable orientation and sleep timeout; no mouse is ever pressed, and a key only when the host
// or a test presses it for one frame (Press, not Unity: the device's back key is Escape).
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int sleepTimeout { get; set; } = -2;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        private static KeyCode pressed;
        private static int pressedFrame = -1;

        // Not Unity: holds key down for the coming frame only.
        public static void Press(KeyCode key)
        {
            pressed = key;
            pressedFrame = Time.frameCount;
        }

        public static bool GetKey(KeyCode key)
        {
            return key == pressed && Time.frameCount == pressedFrame;
        }

        // A press lasts one frame, so the key is down in the frame it is held.
        public static bool GetKeyDown(KeyCode key)
        {
            return GetKey(key);
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }
    }
}

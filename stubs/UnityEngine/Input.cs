// Stand-in for the Unity engine: the mouse as the host feeds it frame by frame. No key is ever down and there is no screen to capture.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool heldNextFrame;
        private static bool held;
        private static bool wasHeld;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;

        internal static void NextFrame()
        {
            wasHeld = held;
            held = heldNextFrame;
        }
    }

    public enum KeyCode
    {
        LeftArrow, RightArrow, DownArrow, UpArrow, R, P, Alpha0
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize)
        {
        }
    }
}

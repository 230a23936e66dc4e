// Stand-in for UnityEngine's Screen: the window size (1280x720 until SetResolution changes it).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

        internal static void EngineReset()
        {
            SetResolution(1280, 720, false);
        }
    }
}

// Stand-in for Unity's Screen (a fixed 1080x1920 portrait phone) and the small engine enums the code uses.
namespace UnityEngine
{
    public static class Screen
    {
        private static int w = 1080;
        private static int h = 1920;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static float dpi { get { return 480f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;

        // The phone keeps its portrait orientation: the longer side of the request becomes the height.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            w = width < height ? width : height;
            h = width < height ? height : width;
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        RGBA4444 = 13
    }

    public enum TextureWrapMode
    {
        Repeat = 0
    }

    public enum RenderTextureFormat
    {
        Default = 7
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }
}

// Stand-in for the Unity engine's screen and quality settings: a fixed 1024x768 screen that keeps what is set.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static bool fullScreen;
        public static bool showCursor = true;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static Resolution[] resolutions
        {
            get
            {
                // A fixed list of five modes, not the display's supported modes as in Unity.
                return new Resolution[] {
                    new Resolution { width = 800, height = 600 },
                    new Resolution { width = 1024, height = 768 },
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1280, height = 1024 },
                    new Resolution { width = 1920, height = 1080 } };
            }
        }
    }

    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    public sealed class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Good;
    }
}

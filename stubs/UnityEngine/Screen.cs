// Stand-in for the engine (UnityEngine): Screen (a 1080x1920 phone at 320 dpi), SleepTimeout, QualitySettings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
        public static float dpi { get; } = 320f;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class QualitySettings { public static int vSyncCount { get; set; } }
}

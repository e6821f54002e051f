// Stand-in for the engine (UnityEngine): Screen (a 1080x1920 phone unless the host sets it), SleepTimeout, QualitySettings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class QualitySettings { public static int vSyncCount { get; set; } = 1; }
}

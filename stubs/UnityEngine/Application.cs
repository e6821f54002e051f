// Stand-in for the engine (UnityEngine): Application (data path, language, reachability, quit and URLs recorded for the host), NetworkReachability, SystemLanguage.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Korean, Japanese, ChineseSimplified, French, German, Italian, Spanish, Portuguese, Russian, Indonesian }

    public static class Application
    {
        static string _dataPath = Path.Combine(Environment.CurrentDirectory, "save");
        /// <summary>Set by the host (--data DIR); PlayerPrefs reload from the new path.</summary>
        public static string persistentDataPath { get { return _dataPath; } set { _dataPath = Path.GetFullPath(value); } }
        public static bool isEditor { get; }
        public static bool isLoadingLevel { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool HostQuitRequested;
        public static readonly List<string> HostOpenedURLs = new List<string>();
        public static void Quit() { HostQuitRequested = true; }
        public static void OpenURL(string url) { HostOpenedURLs.Add(url); }
    }
}

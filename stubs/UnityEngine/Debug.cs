// Stand-in for the engine (UnityEngine): Debug, writing to the console (Debug.Quiet silences it for tests).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool Quiet;
        public static void Log(object message) { if (!Quiet) Console.WriteLine(message); }
        public static void LogError(object message) { if (!Quiet) Console.Error.WriteLine("Error: " + message); }
    }
}

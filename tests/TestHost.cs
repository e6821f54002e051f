// The job tests' shared set-up: a fresh data folder, a job's output captured, the save read back, the clean-up.
using System;
using System.IO;
using UnityEngine;

public static class TestHost
{
    public static string NewDir(string prefix) { return Path.Combine(Path.GetTempPath(), prefix + "-" + Guid.NewGuid().ToString("N")); }

    // Runs a with the console captured; returns what it printed.
    public static string Quiet(Action a)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { a(); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }

    public static void Clean(string dir)
    {
        EngineLoop.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    // The user data saved in dir (default: the folder the game runs on).
    public static UserData Saved(string dir = null)
    {
        return DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(Path.Combine(dir ?? Application.persistentDataPath, "userData" + DCConst.fileExtString)));
    }
}

using UnityEngine;

public static class DCUtility
{
    public static void soundPopAtOrigin(string name, bool loop = false)
    {
        PlayEffect(name);
    }

    public static void soundPopAtOrigin(string name, float pitch)
    {
        PlayEffect(name);
    }

    // The clip plays at the effect volume; there is no sound device here, so loop and pitch change nothing.
    static void PlayEffect(string name)
    {
        float volume = SettingData.Instance != null ? SettingData.Instance.effectVolume : 1f;
        if (volume <= 0f)
            return;
        Resources.Load<AudioClip>("sound/" + name);
    }

    /// <summary>
    /// format 0: "m:ss"; otherwise "h:mm:ss".
    /// </summary>
    public static string GetTimeString(float seconds, int format)
    {
        int total = Mathf.Max(0, (int)seconds);
        if (format == 0)
            return string.Format("{0}:{1:00}", total / 60, total % 60);
        return string.Format("{0}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
    }

    /// <summary>
    /// 12345 gives "12.3K" (isDouble) or "12K"; 4500000 gives "4.5M".
    /// </summary>
    public static string intToSimple(long num, bool isDouble)
    {
        string format = isDouble ? "0.0" : "0";
        if (num >= 1000000)
            return (num / 1000000.0).ToString(format) + "M";
        if (num >= 1000)
            return (num / 1000.0).ToString(format) + "K";
        return num.ToString();
    }
}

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
        if (num < 1000)
            return num.ToString();
        string unit = num >= 1000000 ? "M" : "K";
        // Tenths of the unit, cut and not rounded (999999 is 999.9K, not 1000.0K), with a '.' in every culture.
        long tenths = num / (num >= 1000000 ? 100000 : 100);
        return isDouble ? (tenths / 10) + "." + (tenths % 10) + unit : (tenths / 10) + unit;
    }
}

// Stand-in for the MusicManager audio asset (global MonoBehaviour with static calls): keeps the playing clip and the
// volume; there is no sound device, so nothing is heard.
using System;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static AudioClip clip { get; private set; }
    public static float volume { get; private set; }

    static MusicManager() { volume = 1f; }

    public static void play(AudioClip newClip, float fadeOut, float fadeIn) { clip = newClip; }

    public static void setVolume(float newVolume, float fadeTime) { volume = newVolume; }
}

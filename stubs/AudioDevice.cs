// Stand-in for the device's audio output: nothing is heard; it tells which sounds start, and keeps
// which music plays at what volume.
using System;

public static class AudioDevice
{
    /// <summary>
    /// A sound's clip and the delay, in seconds, before it is heard.
    /// </summary>
    public static event Action<string, float> SoundPlayed;

    /// <summary>
    /// The music playing (null for none).
    /// </summary>
    public static string Music { get; private set; }

    public static float MusicVolume { get; set; }

    public static void PlaySound(string clip, float delay)
    {
        if (SoundPlayed != null)
        {
            SoundPlayed(clip, delay);
        }
    }

    public static void PlayMusic(string clip)
    {
        Music = clip;
        MusicVolume = 1f;
    }
}

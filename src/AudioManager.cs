using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// Plays the music through the audio device.
/// </summary>
public class AudioManager
{
    private static AudioManager instance;

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AudioManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Starts the music at full volume; null stops it.
    /// </summary>
    public void SetMusic(SoundReference music, bool loop)
    {
        AudioDevice.PlayMusic(music != null ? music.Clip : null);
    }

    /// <summary>
    /// Turns the music's volume down to nothing over half a second.
    /// </summary>
    public IEnumerator FadeMusicDown()
    {
        float from = AudioDevice.MusicVolume;
        yield return FiberAnimation.Animate(0.5f, t => AudioDevice.MusicVolume = Mathf.Lerp(from, 0f, t));
    }
}

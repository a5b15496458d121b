using UnityEngine;

/// <summary>
/// A sound of the game, named by its clip and played through the audio device.
/// </summary>
public class SoundReference : MonoBehaviour
{
    [SerializeField]
    private string clip;

    public string Clip
    {
        get { return clip; }
    }

    public void Play(float delay = 0f, object sender = null)
    {
        AudioDevice.PlaySound(clip, delay);
    }
}

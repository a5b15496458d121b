using System;

/// <summary>
/// A sound the UI plays, named by its clip and played through the audio device.
/// </summary>
[Serializable]
public class SoundDefinition
{
	public string clip;

	public void Play()
	{
		AudioDevice.PlaySound(clip, 0f);
	}
}

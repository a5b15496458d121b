using System;

/// <summary>
/// A sound the UI plays, by its clip's name. This build has no audio device: playing is silent.
/// </summary>
[Serializable]
public class SoundDefinition
{
	public string clip;

	public void Play()
	{
	}
}

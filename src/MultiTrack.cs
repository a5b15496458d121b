using System;

/// <summary>
/// One song of the jukebox, as the sound bundles and the jukebox database list it.
/// </summary>
[Serializable]
public class MultiTrack
{
}

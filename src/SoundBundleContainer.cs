/*
 * Asset that holds a serialized list of MultiTrack entries.
 */
using UnityEngine;

public class SoundBundleContainer : ScriptableObject
{
    public System.Collections.Generic.List<MultiTrack> songList = new System.Collections.Generic.List<MultiTrack>();
}

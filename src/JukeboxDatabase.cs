/*
 * Keeps the jukebox song list and the playable multi-track list, and defines the saved per-song
 * state. That state is keyed by string id; merging only ever turns the unlocked and listened flags
 * on, and the equality check ignores star counts. SoundBundleLoaded rebuilds the track list and
 * then raises HasSoundBundleLoaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CielaSpike;
using Synetro;

public class JukeboxDatabase : ScriptableObject
{
    public class PersistedJukeboxData
    {
        /// <summary>
        /// Each property is saved under the short key given in its attribute, not under its C#
        /// name.
        /// </summary>
        [JsonSerializable("u")]
        public bool unlocked { get; set; }

        [JsonSerializable("l")]
        public bool listened { get; set; }
        
        [JsonSerializable("s")]
        public int bonusStars { get; set; }

        [JsonSerializable("a")]
        public int animatedStars { get; set; }
    }

    [SettingsProvider("jb", false)]
    public class PersistableState : IPersistableState<JukeboxDatabase.PersistableState>
    {
        [JsonSerializable("it", typeof(JukeboxDatabase.PersistedJukeboxData))]
        public Dictionary<string, JukeboxDatabase.PersistedJukeboxData> JukeboxItems { get; set; }

        public PersistableState()
        {
            // Starting with an empty dictionary lets merge and compare read JukeboxItems without
            // null checks on this side.
            JukeboxItems = new Dictionary<string, PersistedJukeboxData>();
        }

        /// <summary>
        /// Keys missing locally take the other side's object itself, not a copy. For shared keys
        /// only unlocked and listened are combined, and the star counts keep their local values.
        /// </summary>
        public void MergeFromOther(JukeboxDatabase.PersistableState other, JukeboxDatabase.PersistableState lastCloudState)
        {
            // Let's start off from the premise that something later has unlocked this song
            // We don't need to associate dates anywhere because this system should be simple and rely on only having
            // one valid client.

            // Go through everything in the other one
            foreach (var item in other.JukeboxItems)
            {
                // Take the other entry if it didn't already exist locally
                if (!JukeboxItems.ContainsKey(item.Key))
                {
                    JukeboxItems.Add(item.Key, item.Value);
                }
                else
                {
                    // Take the bigger one on unlocks/listened states (this should never decrease)
                    JukeboxItems[item.Key].unlocked = (Convert.ToInt32(item.Value.unlocked) + Convert.ToInt32(JukeboxItems[item.Key].unlocked)) > 0 ? true : false;
                    JukeboxItems[item.Key].listened = (Convert.ToInt32(item.Value.listened) + Convert.ToInt32(JukeboxItems[item.Key].listened)) > 0 ? true : false;
                }
            }
        }

        /// <summary>
        /// Equal counts plus every key of other found here means both hold the same keys; states
        /// that differ only in star counts compare as equal.
        /// </summary>
        public bool DataEqual(JukeboxDatabase.PersistableState other)
        {
            // did the size of the data change?
            if (JukeboxItems.Count != other.JukeboxItems.Count)
            {
                return false;
            }

            foreach (var item in other.JukeboxItems)
            {
                // do we have the current key?
                if (!JukeboxItems.ContainsKey(item.Key))
                {
                    return false;
                }

                if (JukeboxItems[item.Key].unlocked != item.Value.unlocked)
                {
                    return false;
                }

                if (JukeboxItems[item.Key].listened != item.Value.listened)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public List<JukeboxEntry> entries;
    public bool HasSoundBundleLoaded { get; private set; }
    private List<MultiTrack> multiTracks = new List<MultiTrack>();
    public List<MultiTrack> defaultMultiTracks = new List<MultiTrack>();

    /// <summary>
    /// Linear scan returning the first entry whose songId matches, or null when none does.
    /// </summary>
    public JukeboxEntry GetEntryForId(string id)
    {
        foreach (JukeboxEntry entry in entries)
        {
            if (entry.songId == id)
            {
                return entry;
            }
        }

        return null;
    }

    public List<MultiTrack> GetMultiTracks()
    {
        // Returns the live list, so callers' edits change this database.
        return this.multiTracks;
    }

    public void AddMultiTrack(MultiTrack track)
    {
        this.multiTracks.Add(track);
    }
    
    public void SoundBundleLoaded(SoundBundleContainer container)
    {
        // Clearing first drops tracks from an earlier bundle or from AddMultiTrack; defaults then
        // come before the bundle's songs.
        this.multiTracks.Clear();
        this.multiTracks.AddRange(defaultMultiTracks);
        this.multiTracks.AddRange(container.songList);

        HasSoundBundleLoaded = true;
    }
}

[System.Serializable]
public class JukeboxEntry : System.IComparable<JukeboxEntry>
{
	public string songId;
	public int minLevelNumber = 0;
	public int maxLevelNumber = 0;
	public int requiredStars = 0;
	public string songBand;
	public string songName;
	public bool downloadIndividually;
	
	/// <summary>
	/// Both helpers fit the Comparison delegate shape for List.Sort and ignore their own instance;
	/// the descending one swaps its arguments.
	/// </summary>
	public int SortByLevelAscending(JukeboxEntry entry1, JukeboxEntry entry2) {
		return entry1.CompareTo(entry2);
	}
	
	public int SortByLevelDescending(JukeboxEntry entry1, JukeboxEntry entry2) {
		return entry2.CompareTo(entry1);
	}
	
	public int CompareTo(JukeboxEntry compareJukeboxEntry) {
        // A null entry sorts before any real one; ties on minLevelNumber compare equal, so their
        // order after sorting is not fixed.
        if (compareJukeboxEntry == null)
        {
            return 1;
        }

		return minLevelNumber.CompareTo(compareJukeboxEntry.minLevelNumber);
	}	
}

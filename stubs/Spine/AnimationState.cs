// Stand-in of the Spine runtime's AnimationState: animations set or queued on tracks, advanced by
// Update, with the events keyed on an animation raised as its time passes them.
using System;
using System.Collections.Generic;

namespace Spine {
	public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

	public class AnimationStateData {
		public AnimationStateData(SkeletonData skeletonData) {
			SkeletonData = skeletonData;
			DefaultMix = skeletonData == null ? 0f : skeletonData.defaultMix;
		}

		public SkeletonData SkeletonData { get; private set; }

		public float DefaultMix { get; set; }
	}

	public class TrackEntry {
		internal float delay;
		internal bool started;

		public AnimationData Animation;
		public bool loop;
		public float time;
		public float endTime;
		public float timeScale = 1f;
		/// <summary>The weight the animation is applied with.</summary>
		public float mix = 1f;

		public event EventDelegate Event;

		/// <summary>
		/// Moves the entry's time on by delta and raises the events keyed in the stretch of the
		/// animation it passed: wrapping round for a looping one, held at the end for another.
		/// </summary>
		internal void Advance(AnimationState state, int trackIndex, float delta) {
			float from = started ? time : -1f;
			started = true;
			time += delta;
			float duration = Animation.duration;
			if (loop && duration > 0f) {
				float laps = (float)Math.Floor(Math.Max(from, 0f) / duration);
				float end = time - laps * duration;
				from -= laps * duration;
				while (end >= duration) {
					Raise(state, trackIndex, from, duration);
					from = -1f;
					end -= duration;
				}
				Raise(state, trackIndex, from, end);
			} else {
				Raise(state, trackIndex, from, Math.Min(time, endTime));
			}
		}

		private void Raise(AnimationState state, int trackIndex, float from, float to) {
			foreach (Event e in Animation.events) {
				if (e.time > from && e.time <= to && Event != null) {
					Event(state, trackIndex, e);
				}
			}
		}
	}

	public class AnimationState {
		private readonly List<List<TrackEntry>> tracks = new List<List<TrackEntry>>();

		public AnimationState(AnimationStateData data) {
			Data = data;
		}

		public AnimationStateData Data { get; private set; }

		/// <summary>The entry playing on the track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < tracks.Count && tracks[trackIndex].Count > 0 ? tracks[trackIndex][0] : null;
		}

		/// <summary>Replaces what plays on the track and drops what was queued there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			List<TrackEntry> track = Track(trackIndex);
			track.Clear();
			track.Add(NewEntry(animationName, loop));
			return track[0];
		}

		/// <summary>
		/// Queues the animation after the last one on the track, to start delay seconds after that
		/// one starts; a delay of zero or less counts back from one mix before its end. With nothing
		/// on the track it starts once delay seconds have passed.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			List<TrackEntry> track = Track(trackIndex);
			TrackEntry entry = NewEntry(animationName, loop);
			if (track.Count > 0 && delay <= 0f) {
				delay += track[track.Count - 1].endTime - Data.DefaultMix;
			}
			entry.delay = delay;
			track.Add(entry);
			return entry;
		}

		public void ClearTrack(int trackIndex) {
			Track(trackIndex).Clear();
		}

		/// <summary>
		/// Advances every track's entry; the next queued one takes over, with the time left over,
		/// once the current one has played for its delay. An ended entry that does not loop stays.
		/// A first entry not yet started waits out its own delay, then starts with the time left over.
		/// </summary>
		public void Update(float delta) {
			for (int i = 0; i < tracks.Count; i++) {
				List<TrackEntry> track = tracks[i];
				if (track.Count == 0) {
					continue;
				}
				float step = delta * track[0].timeScale;
				if (!track[0].started && track[0].delay > 0f) {
					track[0].delay -= step;
					step = -track[0].delay;
					if (step < 0f) {
						continue;
					}
				}
				track[0].Advance(this, i, step);
				while (track.Count > 1 && track[0].time >= track[1].delay) {
					float over = track[0].time - track[1].delay;
					track.RemoveAt(0);
					track[0].Advance(this, i, over);
				}
			}
		}

		private List<TrackEntry> Track(int trackIndex) {
			while (tracks.Count <= trackIndex) {
				tracks.Add(new List<TrackEntry>());
			}
			return tracks[trackIndex];
		}

		private TrackEntry NewEntry(string animationName, bool loop) {
			AnimationData animation = Data.SkeletonData == null ? null : Data.SkeletonData.FindAnimation(animationName);
			if (animation == null) {
				throw new ArgumentException("Animation not found: " + animationName);
			}
			TrackEntry entry = new TrackEntry();
			entry.Animation = animation;
			entry.loop = loop;
			entry.endTime = animation.duration;
			return entry;
		}
	}
}

// Stand-in of the Spine runtime's AnimationState: animations set or queued on tracks, advanced by
// Update, with the events keyed on an animation raised when its time passes them.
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
		internal TrackEntry next;
		internal float lastTime = -1f;
		internal float delay;

		public AnimationData Animation;
		public bool loop;
		public float time;
		public float endTime;
		public float timeScale = 1f;
		/// <summary>The weight the animation is applied with.</summary>
		public float mix = 1f;

		public event EventDelegate Event;

		internal void OnEvent(AnimationState state, int index, Event e) {
			if (Event != null) {
				Event(state, index, e);
			}
		}
	}

	public class AnimationState {
		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data) {
			Data = data;
		}

		public AnimationStateData Data { get; private set; }

		/// <summary>The entry playing on the track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		/// <summary>Replaces what plays on the track and drops what was queued there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			TrackEntry entry = NewEntry(animationName, loop);
			Expand(trackIndex);
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>
		/// Queues the animation after the last one on the track. A delay of zero or less starts it one
		/// mix before the previous one ends; with nothing on the track it starts at once.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			TrackEntry entry = NewEntry(animationName, loop);
			Expand(trackIndex);
			TrackEntry last = tracks[trackIndex];
			if (last == null) {
				tracks[trackIndex] = entry;
				return entry;
			}
			while (last.next != null) {
				last = last.next;
			}
			last.next = entry;
			if (delay <= 0f) {
				delay += last.endTime - Data.DefaultMix;
			}
			entry.delay = delay;
			return entry;
		}

		public void ClearTrack(int trackIndex) {
			if (trackIndex < tracks.Count) {
				tracks[trackIndex] = null;
			}
		}

		/// <summary>
		/// Advances every track; a queued entry takes over once its delay has passed, and an ended
		/// animation that does not loop leaves its track.
		/// </summary>
		public void Update(float delta) {
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks[i];
				if (current == null) {
					continue;
				}
				current.time += delta * current.timeScale;
				TrackEntry next = current.next;
				if (next != null) {
					next.time = current.lastTime - next.delay;
					if (next.time >= 0f) {
						tracks[i] = next;
					}
				} else if (!current.loop && current.lastTime >= current.endTime) {
					tracks[i] = null;
				}
			}
		}

		/// <summary>Raises the events keyed after each track's last applied time, up to its time.</summary>
		internal void Apply() {
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks[i];
				if (current == null) {
					continue;
				}
				float lastTime = current.lastTime;
				float time = current.time;
				float duration = current.Animation.duration;
				if (current.loop && duration > 0f) {
					if (lastTime >= 0f && Math.Floor(lastTime / duration) < Math.Floor(time / duration)) {
						RaiseEvents(current, i, lastTime % duration, float.MaxValue);
						lastTime = -1f;
					} else if (lastTime >= 0f) {
						lastTime %= duration;
					}
					time %= duration;
				} else if (time > current.endTime) {
					time = current.endTime;
				}
				RaiseEvents(current, i, lastTime, time);
				current.lastTime = current.time;
			}
		}

		private void RaiseEvents(TrackEntry entry, int trackIndex, float from, float to) {
			foreach (Event e in entry.Animation.events) {
				if (e.time > from && e.time <= to) {
					entry.OnEvent(this, trackIndex, e);
				}
			}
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

		private void Expand(int trackIndex) {
			while (tracks.Count <= trackIndex) {
				tracks.Add(null);
			}
		}
	}
}

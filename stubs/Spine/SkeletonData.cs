// Stand-in of the Spine runtime's skeleton data: the animations of a skeleton (names, durations and
// timed events), kept in a data asset loaded through Resources; there are no bones or attachments.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	public class SkeletonData : ScriptableObject {
		public float defaultMix = 0.2f;
		public List<AnimationData> animations = new List<AnimationData>();

		public IEnumerable<AnimationData> Animations {
			get { return animations; }
		}

		/// <summary>Null when the skeleton has no animation of that name.</summary>
		public AnimationData FindAnimation(string animationName) {
			return animations.Find(a => a.name == animationName);
		}
	}

	/// <summary>
	/// One animation: its name, duration in seconds and the events keyed on its timeline.
	/// </summary>
	[Serializable]
	public class AnimationData {
		public string name;
		public float duration;
		public List<Event> events = new List<Event>();

		public string Name {
			get { return name; }
		}
	}

	[Serializable]
	public class Event {
		public float time;
		public EventData data;

		public EventData Data {
			get { return data; }
		}
	}

	[Serializable]
	public class EventData {
		public string name;

		public string Name {
			get { return name; }
		}
	}

	public class Skeleton {
		private float time;

		public Skeleton(SkeletonData data) {
			Data = data;
		}

		public SkeletonData Data { get; private set; }

		public void Update(float delta) {
			time += delta;
		}

		/// <summary>The stand-in has no bones, so there is no world transform to compute.</summary>
		public void UpdateWorldTransform() {
		}
	}
}

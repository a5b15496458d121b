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

	/// <summary>A skeleton without bones: updating it or its world transform changes nothing.</summary>
	public class Skeleton {
		public Skeleton(SkeletonData data) {
			Data = data;
		}

		public SkeletonData Data { get; private set; }

		public void Update(float delta) {
		}

		public void UpdateWorldTransform() {
		}
	}
}

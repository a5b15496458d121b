/*
 * Keeps a finger following the x and y of a shared Parameters object while Enabled holds, and
 * replays the tap animation each time Click is called.
 */
using Spine;
using System;
using System.Collections;
using UnityEngine;

public class ReplayFingerEffect : SpawnedEffect {
	[SerializeField]
	private Transform fingerTransform;
	[SerializeField]
	private SkeletonAnimation finger;

	protected override IEnumerator AnimationLogic(params object[] parameters) {
		var p = parameters [0] as Parameters;

		var anim = finger.PlayAnimation (0, "Tap", false, false);
		// Jumping to the end leaves the finger resting on the tap's last frame instead of tapping
		// on spawn.
		anim.time = anim.endTime;

		p.OnClick = () => finger.PlayAnimation (0, "Tap", false, false);

		while (p.Enabled) {
			// The z coordinate keeps the finger's own depth.
			var pos = fingerTransform.position;
			pos.x = p.Position.x;
			pos.y = p.Position.y;
			fingerTransform.position = pos;
			yield return null;
		}
	}

	public class Parameters {
		public Vector3 Position { get; set; }

		public bool Enabled { get; set; }

		public Action OnClick;

		public void Click() {
			if (OnClick != null) {
				OnClick();
			}
		}

		public Parameters() {
			Enabled = true;
		}
	}
}

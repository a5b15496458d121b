// Stand-in of the Spine runtime's SkeletonAnimation component: a skeleton and its animation state
// built from a skeleton data asset and advanced every frame; nothing is drawn.
using Spine;
using Spine.Unity;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation, IAnimationStateComponent {
	public SkeletonData skeletonData;
	public string animationName;
	public bool loop;

	public Skeleton skeleton;
	public Spine.AnimationState state;

	public event UpdateBonesDelegate UpdateLocal;
	public event UpdateBonesDelegate UpdateWorld;
	public event UpdateBonesDelegate UpdateComplete;

	public Skeleton Skeleton {
		get { return skeleton; }
	}

	public Spine.AnimationState AnimationState {
		get { return state; }
	}

	/// <summary>The animation on track 0; setting it plays that animation there.</summary>
	public string AnimationName {
		get {
			if (state == null) {
				return animationName;
			}
			TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set {
			if (value == AnimationName) {
				return;
			}
			animationName = value;
			if (state == null) {
				return;
			}
			if (string.IsNullOrEmpty(value)) {
				state.ClearTrack(0);
			} else {
				state.SetAnimation(0, value, loop);
			}
		}
	}

	private void Awake() {
		skeleton = new Skeleton(skeletonData);
		state = new Spine.AnimationState(new AnimationStateData(skeletonData));
		if (!string.IsNullOrEmpty(animationName)) {
			state.SetAnimation(0, animationName, loop);
		}
	}

	/// <summary>
	/// Plays the animation on the track at once. The skeleton has no bones, so resetting it to
	/// its setup pose changes nothing.
	/// </summary>
	public TrackEntry PlayAnimation(int trackIndex, string name, bool loop = false, bool resetPose = false) {
		return state.SetAnimation(trackIndex, name, loop);
	}

	private void Update() {
		Update(Time.deltaTime);
	}

	public void Update(float deltaTime) {
		state.Update(deltaTime);
		if (UpdateLocal != null) {
			UpdateLocal(this);
		}
		if (UpdateWorld != null) {
			UpdateWorld(this);
		}
		if (UpdateComplete != null) {
			UpdateComplete(this);
		}
	}

	/// <summary>Nothing is drawn, so there is no mesh to build.</summary>
	public void LateUpdate() {
	}
}

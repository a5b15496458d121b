/// <summary>
/// Loops a Spine animation over only the window from startFrame to endFrame, counting 30 frames per
/// second. It seeks to the start once, then hooks UpdateLocal so that every update wraps the track
/// time back into that window.
/// </summary>
public class SpineTimelineAnimation : UnityEngine.MonoBehaviour {
	public SkeletonAnimation spine;
    public string animationName;
	public float startFrame;
    public float endFrame;

    private void Start() {
        float startTime = startFrame / 30f;
        float endTime = endFrame / 30f;

        var track = spine.PlayAnimation(0, animationName, true, true);
        track.time = startTime;
        spine.Update(0);
        spine.skeleton.UpdateWorldTransform();
        
        Spine.Unity.UpdateBonesDelegate updateHandler = null;
        updateHandler = delegate (Spine.Unity.ISkeletonAnimation animatedSkeletonComponent) {
            // For frames 30 to 60 (1 s to 2 s), a track time of 2.25 s wraps to Repeat(1.25, 1) +
            // 1 = 1.25 s.
            track.time = UnityEngine.Mathf.Repeat(track.time - startTime, endTime - startTime) + startTime;
			spine.skeleton.Update(0);
            spine.state.Update(0);
        };
        spine.UpdateLocal += updateHandler;
    }
}

/// <summary>
/// Exposes the animation name of the assigned SkeletonAnimation as a property marked for
/// Instantiator serialization, reading and writing it straight through.
/// </summary>
public class ExposeSkeletonForInstantiator : UnityEngine.MonoBehaviour {
    public SkeletonAnimation skeleton;

    [Instantiator.SerializeProperty]
    public string OctopusAnimation { get { return skeleton.AnimationName; } set { skeleton.AnimationName = value; } }
}

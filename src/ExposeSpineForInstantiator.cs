/// <summary>
/// Exposes the animation name of the SkeletonAnimation on the same object as an
/// Instantiator-serialized property. The required-component attribute makes sure the GetComponent
/// lookup in each accessor has a component to find.
/// </summary>
[UnityEngine.RequireComponent(typeof(SkeletonAnimation))]
public class ExposeSpineForInstantiator : UnityEngine.MonoBehaviour {
    [Instantiator.SerializeProperty]
    public string AnimationName {
        get {
            var spine = GetComponent<SkeletonAnimation>();
            return spine.AnimationName;
        }
        set {
            var spine = GetComponent<SkeletonAnimation>();
            spine.AnimationName = value;
        }
    }
}

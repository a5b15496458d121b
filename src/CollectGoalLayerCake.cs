/*
 * An animator for a layer cake character. Collected items fly to an offset from the character and
 * scale along a curve, and the hit animation triggers once normalized progress reaches the start
 * timing.
 */
using UnityEngine;

public class CollectGoalLayerCake : CollectGoalAnimator {

    public Transform hitPosition;
    public string hitAnimation;
    public float normalizedStartHitTiming;
    public AnimationCurve scaleCurve;

    private float initialScale;

    protected override Vector3 GetTargetPosition(CollectGoal goal) {
        // The local offset is added straight to the world position, ignoring the character's
        // rotation and scale.
        return Character.transform.position + hitPosition.localPosition;
    }

    protected override void CollectStarted(ECS.Entity e, CollectGoal goal, bool isFirst) {
        // Stores the item's starting x scale so that the curve scales it uniformly relative to
        // that value.
        initialScale = e.GetComponent<Renderable>().Transform.localScale.x;
    }

    protected override bool CollectTrigger(ECS.Entity e, CollectGoal goal, bool isFirst, float t) {
        // With a timing of 0.6, for example, a call at t 0.4 returns false, and the first call at
        // 0.6 or later plays the hit.
        if (t < normalizedStartHitTiming)
            return false;

        Character.PlayAnimation(hitAnimation, 1f, true);
        return true;
    }

    protected override void ModifyCollectTransform(Transform collectTransform, float t) {
        
        collectTransform.localScale = Vector3.one * initialScale * scaleCurve.Evaluate(t);
    }
}

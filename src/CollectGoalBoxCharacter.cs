/*
 * A box character that plays a Spine ping animation while sliding its pivot from the hidden to the
 * shown position along a curve. Initialize gathers the entity types the box accepts from the
 * database, and it must run before CollectEntityMatch, which reads that list. A manually stepped
 * fiber, advanced from Update, runs one ping at a time.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Spine;

public class CollectGoalBoxCharacter : MonoBehaviour {

    public SkeletonAnimation spine;
    public Transform animationPivot;
    public Transform hiddenLocation;
    public Transform shownLocation;
    public string pingAnimation;
    public Colorable.ColorType color;
    public CollectGoalCharacter goalCharacterType;

    private Fiber animFiber;
    /// <summary>
    /// Ids come from every database entry whose prefab is this box's goalCharacterType, and it
    /// stays null until Initialize runs.
    /// </summary>
    private List<ECS.EntityType> collectTypes;

    public void Initialize(CollectGoalCharacterDatabase characterDatabase) {
        collectTypes = new List<ECS.EntityType>();

        for (int i = 0; i < characterDatabase.characters.Count; i++) {
            var character = characterDatabase.characters[i];
            if (character.characterPrefab == goalCharacterType) {

                for (int j = 0; j < character.collectGoals.Count; j++) {
                    collectTypes.Add(character.collectGoals[j].EntityType);
                }
            }
        }

        // The box starts hidden until its first ping.
        animationPivot.localPosition = hiddenLocation.localPosition;
    }

    public void Destroy() {
    }

    private void Update() {
        if (animFiber != null) {
            animFiber.Step();
        }
    }

    public void Ping(AnimationCurve pingCurve) {
        if (animFiber == null) {
            // With the Manual bucket, the fiber only advances when Update calls Step.
            animFiber = new Fiber(FiberBucket.Manual);
        }

        // A ping arriving while one is still running is dropped rather than restarted or queued.
        if (!animFiber.IsTerminated) {
            return;
        }

        animFiber.Start(DoPing(pingCurve));
    }

    IEnumerator DoPing(AnimationCurve pingCurve) {
        spine.PlayAnimation(0, pingAnimation, false, false);

        // The hidden position is passed as the start of every move, not the pivot's current
        // position.
        yield return FiberAnimation.MoveLocalTransform(animationPivot, hiddenLocation.localPosition, shownLocation.localPosition,
            pingCurve, 0);
    }

    public bool CollectEntityMatch(ECS.Entity e) {
        var colorable = e.GetComponent<Colorable>();
        // A colored entity matches on color alone, and its type is never checked.
        if (colorable != null) {
            return colorable.Color == color;
        }
        // Otherwise the entity's Identifiable id is compared with each collected type's Id, and no
        // match returns false.
        var identifiable = e.GetComponent<Identifiable>();
        for (int i = 0; i < collectTypes.Count; i++) {
            if (collectTypes[i].Id == identifiable.Id)
                return true;
        }

        return false;
    }
}

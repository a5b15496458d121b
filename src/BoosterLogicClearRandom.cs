/*
 * Runs a booster in which a laser pointer lands on up to three weighted-random board targets and a
 * paw swats each one. Logic shows the popup, then drives MoveLaserPointer on a manually stepped
 * FiberRunner. MoveLaserPointer starts a PlayHitAnimation on that same runner for each target, so
 * each swat runs alongside the pointer's sweep. Target weights come from GetEntityMatchScore,
 * which favours pieces that still count toward collect goals. Every pointer move goes through the
 * LaserPosition setter, which also turns the pointer and eases the paw toward it.
 */
using System;
using System.Collections.Generic;
using ECS;
using Fibers;
using Spine;
using UnityEngine;
using Random = System.Random;
using Object = UnityEngine.Object;

public class BoosterLogicClearRandom : BoosterLogic
{
    [SerializeField]
    private Animation popupAnimation;
    [SerializeField]
    private Transform laserEffect;
    [SerializeField]
    private Transform laserSourcePosition;
    [SerializeField]
    private Transform laserPointerPivot;
    [SerializeField]
    private SkeletonAnimation pawAnimation;
    [SerializeField]
    private Transform pawPivot;
    [SerializeField]
    private float pawRotationFollowSpeed;
    [SerializeField]
    private BoneScaler pawBoneScaler;
    [SerializeField]
    private float pawOneScaleDistance;
    [SerializeField]
    private float pawScaleMultiplier;
    [SerializeField]
    private AnimationCurve pawScaleCurveIn;
    [SerializeField]
    private AnimationCurve pawScaleCurveOut;
    [SerializeField]
    private float movementDuration;
    [SerializeField]
    private AnimationCurve movementCurve;
    [SerializeField]
    private AnimationCurve erraticCurve;
    [SerializeField]
    private float erraticSize;
    [SerializeField]
    private int erraticNodes;
    [SerializeField]
    private float hitDelay;
    [SerializeField]
    private Vector3 hitOffset;
    [SerializeField]
    private Transform armTransform;
    [SerializeField]
    private Transform armStartTransform;
    [SerializeField]
    private AnimationCurve armRevealCurve;
    [SerializeField]
    private SoundReference[] hitSounds;

    private Entity selectedEntity;

    public override bool RequiresSelection
    {
        get { return true; }
    }

    public override bool SelectionPredicate(Entity clickedEntity)
    {
        return true;
    }

    /// <summary>
    /// Weights an entity for the target lottery from the level's collect goals. The first goal with
    /// the same Identifiable id and a compatible colour returns its AmountLeft. A colour mismatch
    /// only counts when both the goal entity and this entity are Colorable; otherwise the goal
    /// still matches. Example: with one goal for red pieces of that id at 4 left, a red piece
    /// scores 4 and a blue one 0.5, the same score given to pieces no goal asks for. An entity
    /// without Identifiable, or one matching a goal with 0 left, scores 0 and is dropped by the
    /// caller.
    /// </summary>
    private float GetEntityMatchScore(List<CollectGoal> collectGoals, Entity e)
    {
        Identifiable identifiable = e.GetComponent<Identifiable>();
        if (identifiable == null)
        {
            return 0;
        }

        Colorable colorable = e.GetComponent<Colorable>();
        foreach (CollectGoal goal in collectGoals)
        {
            if (goal.GoalType.Id == identifiable.Id)
            {
                Colorable goalColorable = goal.Entity.GetComponent<Colorable>();
                if (goalColorable != null && colorable != null && goalColorable.Color != colorable.Color)
                {
                    continue;
                }

                return goal.AmountLeft;
            }
        }

        return 0.5f;
    }

    public override System.Collections.IEnumerator Logic(InventoryItem boosterId, BoosterView view, LevelSimulation simulation, Transform boardRoot, LevelSession session)
    {
        popupAnimation.gameObject.SetActive(false);
        laserEffect.gameObject.SetActive(false);

        pawAnimation.PlayAnimation(0, "idle", true);

        yield return FiberHelper.Wait(0.5f);

        popupAnimation.gameObject.SetActive(true);
        popupAnimation.Play();
        popSound.Play();
        // Polls each frame until the Animation stops, so the board sound and laser only start
        // after the popup has fully played.
        while (popupAnimation.isPlaying)
        {
            yield return null;
        }

        boardSound.Play();

        // The runner is stepped once per frame here, so hit animations that MoveLaserPointer
        // starts on the same runner advance in step with the pointer. The booster's logic ends
        // only when the runner reports done.
        FiberRunner movementRunner = new FiberRunner(FiberBucket.Manual);
        movementRunner.Run(MoveLaserPointer(movementRunner, simulation, boardRoot));
        while (!movementRunner.IsDone())
        {
            movementRunner.Step();
            yield return null;
        }
    }

    /// <summary>
    /// Builds the weighted target list and reveals the arm. It then sweeps the pointer to each
    /// picked target, and finally moves it off past the laser source while the arm retracts.
    /// </summary>
    private System.Collections.IEnumerator MoveLaserPointer(FiberRunner fiberRunner, LevelSimulation simulation, Transform boardRoot)
    {
        RandomSystem random = simulation.World.GetSystem<RandomSystem>();

        // Goals are gathered once before any hit, so the weights reflect the goal counts at the
        // moment the booster starts.
        List<CollectGoal> collectGoals = new List<CollectGoal>();
        foreach (Entity entity in simulation.World.Entities)
        {
            CollectGoal collectGoal = entity.GetComponent<CollectGoal>();
            if (collectGoal != null)
            {
                collectGoals.Add(collectGoal);
            }
        }

        SimpleLottery<Hittable> hittablesLottery = new SimpleLottery<Hittable>();
        foreach (Entity entity in simulation.World.Entities)
        {
            Hittable hittable = entity.GetComponent<Hittable>();
            BoardPosition boardPosition = entity.GetComponent<BoardPosition>();
            Identifiable identifiable = entity.GetComponent<Identifiable>();
            CellLayer cellLayer = entity.GetComponent<CellLayer>();
            CellElement cellElement = entity.GetComponent<CellElement>();

            // Only layer-0 cell elements that have a board position and an identity are
            // candidates; the position is needed later to aim the pointer.
            if (hittable != null && boardPosition != null && identifiable != null && cellLayer != null && cellLayer.Layer == 0 && cellElement != null)
            {
                Cell cell = cellElement.Cell;
                if (cell != null)
                {
                    // If the cell also holds a Cage that can be hit, the cage is struck instead of
                    // the piece; with several, the last one in Elements wins. The weight still
                    // comes from the piece itself.
                    foreach (CellElement element in cell.Elements)
                    {
                        Cage cage = element.Entity.GetComponent<Cage>();
                        if (cage != null && element.Entity.GetComponent<Hittable>() != null)
                        {
                            hittable = element.Entity.GetComponent<Hittable>();
                        }
                    }
                }

                float score = GetEntityMatchScore(collectGoals, entity);
                // Near-zero scores are left out, so pieces with no identity or with a finished
                // goal are never picked.
                if (score > 0.0001f)
                {
                    hittablesLottery.Add(score, hittable);
                }
            }
        }

        this.laserEffect.gameObject.SetActive(true);

        // Slides the arm in from armStartTransform to the local position it holds in the scene,
        // where it stays while the pointer works.
        yield return FiberAnimation.MoveLocalTransform(this.armTransform, this.armStartTransform.localPosition, this.armTransform.localPosition, this.armRevealCurve);

        // While sweeping, the laser is parented to the board; the OnExit hook puts it back under
        // this object when the fiber ends.
        this.laserEffect.parent = boardRoot;
        yield return new Fiber.OnExit(() =>
            {
                this.laserEffect.parent = this.transform;
            });

        // One random wobble path is built per activation and reused for every sweep. It needs
        // erraticNodes of at least 1, because the last node is read back and added a second time.
        Spline2 erraticMovement = new Spline2();
        for (int nodeIndex = 0; nodeIndex < this.erraticNodes; ++nodeIndex)
        {
            erraticMovement.Nodes.Add(UnityEngine.Random.insideUnitCircle * this.erraticSize);
        }

        erraticMovement.Nodes.Add(erraticMovement.Nodes[erraticMovement.Nodes.Count - 1]);
        erraticMovement.CalculateSpline();

        bool erraticForward = true;
        // At most three targets are tried. Each pick is removed from the lottery so no target is
        // chosen twice. A pick whose entity was already removed still uses up one of the three
        // tries, with no sweep.
        for (int i = 0; i < 3; ++i)
        {
            if (hittablesLottery.Count == 0)
                break;

            // The pick draws from the simulation's RandomSystem, not from UnityEngine.Random,
            // which is used only for the wobble shape.
            Hittable targetHittable = hittablesLottery.PickRandomItem(random.Value);
            hittablesLottery.Remove(targetHittable);
            if (targetHittable.Entity.IsRemoved)
                continue;

            Vector3 source = this.laserPointerPivot.position;
            Vector3 dest = simulation.WorldPositionFromLocation(targetHittable.Entity.GetComponent<BoardPosition>().Position);
            // The swat starts before the sweep on the shared runner and strikes hitDelay seconds
            // later, so hitDelay sets how far into the movementDuration sweep the hit lands.
            fiberRunner.Run(this.PlayHitAnimation(targetHittable, i));
            yield return FiberAnimation.Animate(this.movementDuration, null, (t) =>
                {
                    // movementCurve eases the straight path from start to target; LerpUnclamped
                    // lets a curve overshoot past either end.
                    Vector3 position = Vector3.LerpUnclamped(source, dest, this.movementCurve.Evaluate(t));
                    // The spline is walked over its full length as t goes from 0 to 1, and
                    // erraticCurve scales the wobble. For example, a curve that is 0 at both ends
                    // keeps the start and end points exact.
                    Vector2 erraticPosition = erraticMovement.Evaluate(t * erraticMovement.RealLength) * this.erraticCurve.Evaluate(t);
                    position.x += erraticPosition.x;
                    position.y += erraticPosition.y;
                    this.LaserPosition = position;
                });
            erraticForward = !erraticForward;
        }

        {
            Vector3 source = this.laserPointerPivot.position;
            // The pointer exits toward a point offset by (100, -100) world units from the laser
            // source, while the arm retracts to armStartTransform in parallel.
            Vector3 dest = this.laserSourcePosition.position + new Vector3(100, -100, 0);
            yield return FiberHelper.RunParallel(
                FiberAnimation.Animate(this.movementDuration, null, (t) =>
                {
                    Vector3 position = Vector3.LerpUnclamped(source, dest, this.movementCurve.Evaluate(t));
                    Vector2 erraticPosition = erraticMovement.Evaluate(t * erraticMovement.RealLength) * this.erraticCurve.Evaluate(t);
                    position.x += erraticPosition.x;
                    position.y += erraticPosition.y;
                    this.LaserPosition = position;
                }),
                FiberAnimation.MoveLocalTransform(this.armTransform, this.armTransform.localPosition, this.armStartTransform.localPosition, this.armRevealCurve));
        }
    }

    /// <summary>
    /// Setting this places the pointer at the value plus hitOffset, keeping the pointer's own z. It
    /// aims the pointer away from the laser source and turns the paw toward the pointer. Reading it
    /// returns the pivot position with the offset already applied.
    /// </summary>
    Vector3 LaserPosition
    {
        get
        {
            return this.laserPointerPivot.position;
        }
        set
        {
            value.z = this.laserPointerPivot.position.z;
            this.laserPointerPivot.position = value + hitOffset;

            Vector3 laserDirection = value - this.laserSourcePosition.position;
            // Atan2 gives the angle from the x axis, and subtracting 90 degrees lays the pointer's
            // local y axis along the beam. Example: a target straight above the source gives 90 -
            // 90 = 0, so no rotation. The beam uses the value before hitOffset is added.
            float laserAngle = Mathf.Atan2(laserDirection.y, laserDirection.x) * Mathf.Rad2Deg - 90.0f;
            laserPointerPivot.rotation = Quaternion.Euler(0, 0, laserAngle);

            Vector3 pawDirection = this.pawPivot.transform.position - this.laserPointerPivot.position;
            // Adding 90 degrees to the angle of paw-minus-pointer turns the paw's local y axis
            // toward the offset pointer. The Slerp factor is pawRotationFollowSpeed times the
            // frame time, so the paw lags and catches up rather than snapping.
            float pawAngle = Mathf.Atan2(pawDirection.y, pawDirection.x) * Mathf.Rad2Deg + 90.0f;
            Quaternion desiredPawRotation = Quaternion.Euler(0, 0, pawAngle);
            this.pawPivot.rotation = Quaternion.Slerp(this.pawPivot.rotation, desiredPawRotation, this.pawRotationFollowSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Plays one swat: wait, stretch the paw bone toward the pointer, strike the target, relax,
    /// then return to idle. hitIndex selects the sound, so hitSounds needs an entry for each of the
    /// three possible hits.
    /// </summary>
    System.Collections.IEnumerator PlayHitAnimation(Hittable targetHittable, int hitIndex)
    {
        float delayBeforeHit = 0.2f;
        // Starting 0.2 s early lets the 0.2 s stretch finish just as the hit fires, so the strike
        // lands hitDelay seconds after this fiber begins.
        yield return FiberHelper.Wait(this.hitDelay - delayBeforeHit);

        TrackEntry anim = pawAnimation.PlayAnimation(0, "animation", false, true);

        Vector3 laserPointerInPawSpace = this.pawPivot.transform.InverseTransformPoint(laserPointerPivot.position);
        // The pointer's local y in paw space divided by pawOneScaleDistance is the stretch that
        // would just reach it; pawScaleMultiplier then pushes that further from 1. Example: y 3,
        // distance 2 and multiplier 1.2 give 1.5 * 1.2 = 1.8, while y 1 gives 0.5 / 1.2, about
        // 0.42.
        float targetScale = laserPointerInPawSpace.y / this.pawOneScaleDistance;
        if (targetScale > 1.0f)
        {
            targetScale *= this.pawScaleMultiplier;
        }
        else
        {
            targetScale /= this.pawScaleMultiplier;
        }

        // Run in parallel: the stretch in, a wait for the clip's end time, and, in series, the hit
        // after 0.2 s followed by the stretch back to 1.
        yield return FiberHelper.RunParallel(
            FiberAnimation.Animate(delayBeforeHit, (t) =>
            {
                this.pawBoneScaler.scale = new Vector2(1, Mathf.Lerp(1, targetScale, this.pawScaleCurveIn.Evaluate(t)));
            }),
            FiberHelper.Wait(anim.EndTime),
            FiberHelper.RunSerial(
                FiberHelper.RunDelayed(delayBeforeHit, () =>
                {
                    this.hitSounds[hitIndex].Play();
                    // The target may have been removed during the wait by an earlier hit or
                    // another effect, so it is only hit if it is still present.
                    if (!targetHittable.Entity.IsRemoved)
                    {
                        targetHittable.Hit(Hittable.HitType.Power);
                    }
                }),
                FiberAnimation.Animate(delayBeforeHit, (t) =>
                {
                    this.pawBoneScaler.scale = new Vector2(1, Mathf.Lerp(targetScale, 1, this.pawScaleCurveOut.Evaluate(t)));
                })));

        pawAnimation.PlayAnimation(0, "idle", true);
    }
}

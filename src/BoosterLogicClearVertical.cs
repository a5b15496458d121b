/*
 * Runs a booster that sends a projectile along the column of a chosen board piece and hits each
 * hittable in that column once as the projectile passes. The player picks a cell element that can
 * be hit. SelectionPicked stores it, and Logic later reads its BoardPosition, so the selection
 * must be made before Logic runs. After the popup plays, the projectile moves from projectileStart
 * to projectileEnd, and a per-frame callback fires the hits row by row.
 */
using System;
using System.Collections.Generic;
using ECS;
using Fibers;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

public class BoosterLogicClearVertical : BoosterLogic
{
    [SerializeField]
    private Animation popupAnimation;
    [SerializeField]
    private Transform projectileFrame;
    [SerializeField]
    private Transform projectile;
    [SerializeField]
    private Transform projectileStart;
    [SerializeField]
    private Transform projectileEnd;
    [SerializeField]
    private AnimationCurve movementCurve;
    [SerializeField]
    private float movementDuration;

    private Entity selectedEntity;

    public override bool RequiresSelection
    {
        get { return true; }
    }

    public override void SelectionPicked(Entity selection)
    {
        this.selectedEntity = selection;
    }

    public override bool SelectionPredicate(Entity clickedEntity)
    {
        return clickedEntity.GetComponent<CellElement>() != null && clickedEntity.GetComponent<Hittable>() != null;
    }

    public override System.Collections.IEnumerator Logic(InventoryItem boosterId, BoosterView view, LevelSimulation simulation, Transform boardRoot, LevelSession session)
    {
        Point targetLocation = this.selectedEntity.GetComponent<BoardPosition>().Position;
        // Targets are gathered once, before the sweep, and sorted by descending row so that when
        // several are passed in one frame the higher rows are hit first.
        List<Hittable> hittablesToHit = FindHittables(simulation, (position) => position.x == targetLocation.x);
        hittablesToHit.Sort((a, b) => { return b.Entity.GetComponent<BoardPosition>().Position.y.CompareTo(a.Entity.GetComponent<BoardPosition>().Position.y); });

        Vector3 projectileVerticalPosition = simulation.WorldPositionFromLocation(targetLocation);
        Vector3 projectileFramePosition = this.projectileFrame.position;
        // Only x follows the chosen column; the frame keeps its own y and z.
        projectileFramePosition.x = projectileVerticalPosition.x;
        this.projectileFrame.position = projectileFramePosition;

        this.popupAnimation.gameObject.SetActive(false);
        this.projectile.gameObject.SetActive(false);
        yield return FiberHelper.Wait(0.5f);

        this.popupAnimation.gameObject.SetActive(true);
        this.popupAnimation.Play();

        Vector3 source = this.projectileStart.position;
        Vector3 target = this.projectileEnd.position;

        popSound.Play();
        while (this.popupAnimation.isPlaying)
        {
            yield return null;
        }

        this.boardSound.Play();

        this.projectile.gameObject.SetActive(true);
        // Parented to the board while it flies; OnExit returns it under this object when the fiber
        // ends.
        this.projectile.parent = boardRoot;
        yield return new Fiber.OnExit(() =>
            {
                this.projectile.parent = this.transform;
            });

        Entity delayedCallbackEntity = simulation.World.CreateEntity();
        DelayedAction delayedAction = delayedCallbackEntity.AddComponent<DelayedAction>();
        delayedAction.Delay = movementDuration;

        HashSet<Hittable> previousHits = new HashSet<Hittable>();
        yield return FiberAnimation.Animate(movementDuration, this.movementCurve, (t) =>
            {
                this.projectile.position = Vector3.LerpUnclamped(source, target, t);

                // A hittable is hit once the projectile's row is at or below its own. Example:
                // with the projectile in row 3, targets in rows 3, 4 and 5 that have not been hit
                // yet are all hit in that frame. previousHits keeps each target from being hit
                // again.
                Point position = simulation.LocationFromWorldPosition(this.projectile.position);
                foreach (Hittable hittable in hittablesToHit)
                {
                    if (!previousHits.Contains(hittable))
                    {
                        if (!hittable.Entity.IsRemoved)
                        {
                            if (position.y <= hittable.Entity.GetComponent<BoardPosition>().Position.y)
                            {
                                hittable.Hit(Hittable.HitType.Power);
                                previousHits.Add(hittable);
                            }
                        }
                    }
                }
            });
        // Anything the sweep skipped, for example through curve overshoot or rounding, is still
        // hit once at the end, unless another effect removed it meanwhile.
        foreach (Hittable hittable in hittablesToHit)
        {
            if (!previousHits.Contains(hittable) && !hittable.Entity.IsRemoved)
            {
                hittable.Hit(Hittable.HitType.Power);
            }
        }
    }
}

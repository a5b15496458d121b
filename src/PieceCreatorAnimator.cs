/*
 * For each entity carrying a PieceMerger, the system listens for merges and runs a fiber for each
 * merge that pulls the merged piece toward the merger's entity over 0.3 seconds, with a pooled
 * outline attached. All of these animations share one manual FiberRunner, which Step advances.
 * When any PieceMerger entity is removed, the shared runner is terminated. Merge flags gathered
 * between steps make Step play at most one merge sound per call, and the power variant wins if any
 * merged piece had Power.
 */
using System.Collections;
using ECS;
using Fibers;
using UnityEngine;

public class PieceCreatorAnimator : MonoBehaviourSystem<PieceCreatorAnimator>
{
    [SerializeField] AnimationCurve curve;
    [SerializeField] GameObject outlinePrefab;
    [SerializeField] SoundReference mergeSound;
    [SerializeField] SoundReference mergePowerSound;

    private GameObjectPool pool;
    private FiberRunner fiberRunner;

    bool anyMerged;
    bool anyPowerMerged;

    protected override void SetComponentTypes(ComponentList components)
    {
        components.Add<PieceMerger>();
    }

    protected override void Initialize(World world)
    {
        base.Initialize(world);

        fiberRunner = new FiberRunner(FiberBucket.Manual);
        pool = new GameObjectPool(outlinePrefab, 4);
    }

    protected override void EntityAdded(Entity e)
    {
        PieceMerger component = e.GetComponent<PieceMerger>();
        component.EntityMerged += OnEntityMerged;
    }

    protected override void EntityRemoved(Entity e)
    {
        PieceMerger component = e.GetComponent<PieceMerger>();
        component.EntityMerged -= OnEntityMerged;

        fiberRunner.Terminate();
    }

    void OnEntityMerged(PieceMerger pieceMerger, Entity entity)
    {
        // The merger's entity is the destination, and its position is read once when the animation
        // starts, so a target that moves later is not followed.
        fiberRunner.Run(AnimatePiece(entity, pieceMerger.Entity));
        anyMerged = true;
        // For example, three merges within one step with only one of them a Power piece still play
        // a single mergePowerSound.
        anyPowerMerged |= entity.GetComponent<Power>() != null;
    }

    protected override void Step(float dt)
    {
        fiberRunner.Step();

        if (anyMerged)
        {
            anyMerged = false;

            if (anyPowerMerged)
            {
                mergePowerSound.Play();
            }
            else
            {
                mergeSound.Play();
            }

            anyPowerMerged = false;
        }
    }

    IEnumerator AnimatePiece(Entity e, Entity target)
    {
        // Stop movement
        e.RemoveComponent<Velocity>();

        var renderable = e.GetComponent<Renderable>();

        var position = e.GetComponent<Transform2d>();

        Vector2 startPosition = position.Position;
        Vector2 destPosition = target.GetComponent<Transform2d>().Position;

        Vector3 startPos = renderable.Transform.position;
        startPos.z += -10f;
        renderable.Transform.position = startPos;

        GameObject outline = null;

        // The outline is returned to the pool whether the animation completes or the runner is
        // terminated; it is still null if termination comes before the first frame.
        yield return new Fiber.OnExit(() =>
        {
            if (outline != null)
            {
                pool.Destroy(outline);
            }
        });


        renderable.InFront = true;
        yield return FiberAnimation.Animate(0.3f, curve, t =>
        {
            // The outline is created on the first animation frame and placed under the piece at
            // local origin with unit scale and the piece's layer, so it follows and renders with
            // the piece.
            if (outline == null)
            {
                outline = pool.Instantiate();
                outline.transform.SetParent(renderable.Transform);
                outline.transform.localScale = Vector3.one;
                outline.transform.localPosition = Vector3.zero;
                outline.SetLayerRecursively(renderable.GameObject.layer);
            }

            // LerpUnclamped lets curve values outside 0..1 overshoot; for example, t = 1.1 places
            // the piece 10% of the distance beyond destPosition.
            position.Position = Vector2.LerpUnclamped(startPosition, destPosition, t);
            // This guards against the renderable having no transform on a later frame of the
            // animation.
            if (renderable.Transform != null)
            {
                // The z offset is applied again on every frame, in the same way as before the
                // animation started.
                Vector3 postPos = renderable.Transform.position;
                postPos.z += -10f;
                renderable.Transform.position = postPos;
            }
        });
    }
}

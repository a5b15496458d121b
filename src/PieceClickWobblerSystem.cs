/*
 * When a board location is clicked and no booster is running, the system finds a lone, non-power,
 * rendered, layer-0 piece at that point and plays a deny sound and a rotation wobble on it. Each
 * entity gets its own manual fiber, kept in a dictionary, and Step advances all of them. A click
 * that lands while an entity's wobble is still running is ignored, so wobbles never stack. A fiber
 * is terminated and dropped when its entity leaves the system, and its exit handler then puts the
 * rotation back.
 */
using System.Collections;
using System.Collections.Generic;
using ECS;
using Fibers;
using UnityEngine;

public class PieceClickWobblerSystem : MonoBehaviourSystem<PieceClickWobblerSystem>
{
    [SerializeField] private float maxAngle;
    [SerializeField] private AnimationCurve wobbleCurve;
    [SerializeField] private SoundReference denySound;

    private ClickSystem clickSystem;
    /// <summary>
    /// This dictionary holds one fiber per entity that has been clicked at least once; a fiber is
    /// reused for later clicks until EntityRemoved discards it.
    /// </summary>
    private Dictionary<Entity, Fiber> fibers;

    public GameViewUI UI { get; set; }

    protected override void Initialize(World world)
    {
        clickSystem = world.GetSystem<ClickSystem>();
        clickSystem.LocationClicked += OnLocationClicked;

        fibers = new Dictionary<Entity, Fiber>();
    }

    protected override void Destroy()
    {
        clickSystem.LocationClicked -= OnLocationClicked;
    }

    protected override void SetComponentTypes(ComponentList components)
    {
        components.Add<BoardPosition>()
                  .Add<CellElement>()
                  .Add<Renderable>()
                  .Add<CellLayer>();
    }

    protected override void EntityRemoved(Entity e)
    {
        Fiber fiber;

        if (fibers.TryGetValue(e, out fiber))
        {
            fiber.Terminate();
            fibers.Remove(e);
        }
    }

    protected override void Step(float dt)
    {
        if (fibers.Count == 0)
        {
            return;
        }

        foreach (var fiberToStep in fibers)
        {
            fiberToStep.Value.Step();
        }
    }

    void OnLocationClicked(Point point)
    {
        // UI must be set before any click arrives, because it is read on every click.
        if (UI.IsBoosterRunning)
        {
            return;
        }

        var entity = FindEntityFromLocation(point);

        if (entity != null)
        {
            Fiber fiber;

            if (!fibers.TryGetValue(entity, out fiber))
            {
                fiber = new Fiber(FiberBucket.Manual);
                fibers.Add(entity, fiber);
            }

            // A new wobble starts only when the entity's fiber is not already running one.
            if (fiber.IsTerminated)
            {
                fiber.Start(WobbleEntity(entity));
            }
        }
    }

    Entity FindEntityFromLocation(Point p)
    {
        for (var i = 0; i < Entities.Count; ++i)
        {
            Entity entity = Entities[i];

            // Matchable and Power are not required components, so they are null-checked; pieces
            // that belong to a group larger than 1 can be matched, so they get no deny wobble.
            if (entity.GetComponent<Matchable>() != null && entity.GetComponent<Matchable>().GroupSize > 1)
            {
                continue;
            }

            if (entity.GetComponent<Power>() != null)
            {
                continue;
            }

            if (entity.GetComponent<Renderable>().GameObject == null)
            {
                continue;
            }

            if (entity.GetComponent<CellLayer>().Layer != 0)
            {
                continue;
            }

            var boardPosition = entity.GetComponent<BoardPosition>();

            // The first entity that passes every filter at the clicked point is returned; null
            // means nothing wobbles.
            if (boardPosition.Position == p)
            {
                return entity;
            }
        }

        return null;
    }

    IEnumerator WobbleEntity(Entity e)
    {
        var t = e.GetComponent<Renderable>().Transform;

        // The rotation is reset to identity when the wobble ends, whether it finishes normally or
        // is terminated by EntityRemoved.
        yield return new Fiber.OnExit(() => { t.localRotation = Quaternion.identity; });

        denySound.Play();

        // The piece rotates about z from 0 up to maxAngle, with the motion shaped by wobbleCurve.
        yield return FiberAnimation.RotateTransform(t, Vector3.zero, new Vector3(0f, 0f, maxAngle), wobbleCurve);
    }
}

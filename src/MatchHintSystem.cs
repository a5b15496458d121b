/*
 * While the level simulation is idle, a manually stepped fiber waits a random delay, picks a match
 * group whose size has reached its attack threshold, and blinks every UISprite under those
 * entities' render objects between two colors. SetSimulation starts the fiber when IsRunning is
 * false and terminates it when IsRunning turns true. Step advances the fiber only while
 * EnabledFunction returns true, so EnabledFunction must be assigned before the first Step. Sprite
 * colors and material indices are saved first and restored by an exit handler, so a blink cut
 * short also leaves the sprites as they were.
 */
using System.Collections;
using System.Collections.Generic;
using ECS;
using Fibers;
using UnityEngine;

public class MatchHintSystem : MonoBehaviourSystem<MatchHintSystem>
{
    public float delayMin;
    public float delayMax;
    public float blinkDuration;
    public int blinkCount;
    public Color sourceColor;
    public Color destColor;

    private Fiber animFiber;
    private LevelSimulation levelSimulation;
    /// <summary>
    /// These lists are reused every cycle so that no new lists are allocated; spritesFound and
    /// originalSpriteColors are parallel by index.
    /// </summary>
    private List<Entity> entitesInMatch;

    private List<UISprite> getComponentSpriteCache;
    private List<UISprite> spritesFound;
    private List<Color> originalSpriteColors;

    public System.Func<bool> EnabledFunction { get; set; }

    protected override void SetComponentTypes(ComponentList components)
    {
        components.Add<CellElement>()
                  .Add<Matchable>()
                  .Add<Renderable>();
    }

    protected override void Initialize(World world)
    {
        animFiber = new Fiber(FiberBucket.Manual);

        entitesInMatch = new List<Entity>();
        getComponentSpriteCache = new List<UISprite>();
        spritesFound = new List<UISprite>();
        originalSpriteColors = new List<Color>();
    }

    public void SetSimulation(LevelSimulation levelSimulation)
    {
        this.levelSimulation = levelSimulation;
        this.levelSimulation.IsRunningChanged += LevelSimulationOnIsRunningChanged;
        // The handler is called once at once so that the hint loop starts if the simulation is
        // already idle when it is attached.
        LevelSimulationOnIsRunningChanged();
    }

    protected override void Destroy()
    {
        levelSimulation.IsRunningChanged -= LevelSimulationOnIsRunningChanged;
        animFiber.Terminate();
    }

    protected override void Step(float dt)
    {
        // While this returns false, the fiber pauses where it is, even mid-blink, and the sprites
        // keep their current colors.
        if (EnabledFunction())
        {
            animFiber.Step();
        }
    }

    void LevelSimulationOnIsRunningChanged()
    {
        if (levelSimulation.IsRunning)
        {
            animFiber.Terminate();
        }
        else
        {
            animFiber.Start(Logic());
        }
    }

    IEnumerator Logic()
    {
        while (true)
        {
            yield return FiberHelper.Wait(Random.Range(delayMin, delayMax));

            // Shuffling first means the scan below can settle on a different qualifying group each
            // cycle.
            Entities.Shuffle();

            var groupIdFound = -1;
            for (var i = 0; i < Entities.Count; ++i)
            {
                Entity entity = Entities[i];
                var match = entity.GetComponent<Matchable>();

                // For example, a group of 3 with MinToTriggerAttack 3 qualifies, but a group of 2
                // does not.
                if (match.GroupSize >= match.MinToTriggerAttack)
                {
                    groupIdFound = match.MatchGroup;
                    break;
                }
            }

            entitesInMatch.Clear();

            //collect matching
            for (var i = 0; i < Entities.Count; ++i)
            {
                Entity entity = Entities[i];
                var match = entity.GetComponent<Matchable>();

                if (match.MatchGroup == groupIdFound)
                {
                    entitesInMatch.Add(entity);
                }
            }

            if (entitesInMatch.Count > 0)
            {
                spritesFound.Clear();

                //retrieve the sprites
                for (var i = 0; i < entitesInMatch.Count; ++i)
                {
                    Entity entity = entitesInMatch[i];
                    var renderable = entity.GetComponent<Renderable>();
                    getComponentSpriteCache.Clear();
                    // The cache list gathers the sprites of one entity, which are then appended,
                    // so spritesFound ends up holding the sprites of all matched entities in
                    // order.
                    renderable.GameObject.GetComponentsInChildren(getComponentSpriteCache);
                    spritesFound.AddRange(getComponentSpriteCache);
                }

                originalSpriteColors.Clear();

                for (var i = 0; i < spritesFound.Count; ++i)
                {
                    originalSpriteColors.Add(spritesFound[i].Color);
                }

                Fiber.OnExitHandler resetSprites =
                    () =>
                    {
                        for (var i = 0; i < spritesFound.Count; ++i)
                        {
                            spritesFound[i].materialIndex = 0;
                            spritesFound[i].Color = originalSpriteColors[i];
                        }
                    };

                // If the simulation starts running during the blink, terminating the fiber runs
                // this handler and restores material index 0 and the saved color for each sprite.
                yield return new Fiber.OnExit(resetSprites);

                for (var i = 0; i < spritesFound.Count; ++i)
                {
                    spritesFound[i].materialIndex = 3;
                }

                for (var blinkNo = 0; blinkNo < blinkCount; ++blinkNo)
                {
                    for (var time = 0f; time <= blinkDuration; time += Time.deltaTime)
                    {
                        // The sine of PI times normalizedTime rises from 0 to 1 and falls back, so
                        // each blink goes from sourceColor to destColor and back; at half of
                        // blinkDuration, sin(PI/2) is 1, which gives pure destColor.
                        var normalizedTime = Mathf.Clamp01(time / blinkDuration);

                        for (var i = 0; i < spritesFound.Count; ++i)
                        {
                            spritesFound[i].Color =
                                Color.Lerp(sourceColor, destColor, Mathf.Sin(Mathf.PI * normalizedTime));
                        }

                        yield return null;
                    }
                }

                // The sprites are restored at once after the last blink rather than waiting for
                // the fiber to exit.
                resetSprites();

                yield return new Fiber.OnExit(() => { });
            }
        }
    }
}

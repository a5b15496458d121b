using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// An effect that EffectPool hands out: its AnimationLogic is stepped every frame, and once it
/// ends the effect goes back to the pool.
/// </summary>
public abstract class SpawnedEffect : MonoBehaviour
{
    private Fiber fiber;

    public void Spawn(params object[] parameters)
    {
        fiber = new Fiber(FiberBucket.Manual);
        fiber.Start(AnimationLogic(parameters));
    }

    protected abstract IEnumerator AnimationLogic(params object[] parameters);

    private void Update()
    {
        if (fiber != null && !fiber.Step())
        {
            fiber = null;
            EffectPool.Instance.Release(this);
        }
    }
}

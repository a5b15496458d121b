using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns effects by name from their prefabs (Resources/Effects/&lt;name&gt;), reusing finished
/// ones. Lives on a GameObject of its own, created on first need.
/// </summary>
public class EffectPool : MonoBehaviour
{
    private static EffectPool instance;

    private readonly Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
    private readonly Dictionary<SpawnedEffect, GameObjectPool> spawned = new Dictionary<SpawnedEffect, GameObjectPool>();

    public static EffectPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EffectPool").AddComponent<EffectPool>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Places the effect at position on the layer and starts it with the parameters.
    /// </summary>
    public void SpawnEffect(string name, Vector3 position, int layer, params object[] parameters)
    {
        GameObjectPool pool;
        if (!pools.TryGetValue(name, out pool))
        {
            pool = new GameObjectPool(Resources.Load<GameObject>("Effects/" + name), 1);
            pools.Add(name, pool);
        }
        GameObject effectObject = pool.Instantiate();
        effectObject.transform.SetParent(transform, false);
        effectObject.transform.position = position;
        effectObject.SetLayerRecursively(layer);
        SpawnedEffect effect = effectObject.GetComponent<SpawnedEffect>();
        spawned[effect] = pool;
        effect.Spawn(parameters);
    }

    public void Release(SpawnedEffect effect)
    {
        GameObjectPool pool;
        if (spawned.TryGetValue(effect, out pool))
        {
            spawned.Remove(effect);
            pool.Destroy(effect.gameObject);
        }
    }
}

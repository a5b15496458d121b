/*
 * Gives each entity with Transform2d and Renderable a GameObject from the prefab named by its
 * PrefabId, either from a per-prefab pool or by instantiating, and releases it on removal.
 * Creation and removal raise events and call Create or Destroy on every IVisualComponent under the
 * object, inactive ones included. Each Update copies Transform2d.Position plus Offset into the
 * object's local x and y, keeping z.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using ECS;

public class RenderSystem : ECS.System {
    public event Action<GameObject> ObjectInstantiated;
    public event Action<GameObject> ObjectDestroyed;

    /// <summary>
    /// The pools are static, so they are shared by every RenderSystem and built only once.
    /// </summary>
    static Dictionary<string, GameObjectPool> pools;
    private Dictionary<ECS.Entity, ECS.Entity> logicToVisualObject;

    /// <summary>
    /// This scratch list is reused by each add and remove to collect visual components.
    /// </summary>
    private List<IVisualComponent> visualComponents = new List<IVisualComponent>();

    public EntityPrefabDatabase Database {
        get; set;
    }

    public bool UsePooling {
        get; set;
    }

    protected override void SetComponentTypes(ECS.System.ComponentList components) {
        components.Add<Transform2d>().Add<Renderable>();
    }

    public void CreatePools() {
        if (pools != null) {
            return;
        }

        pools = new Dictionary<string, GameObjectPool>();
        for (int i = 0; i < Database.prefabs.Count; i++) {
            GameObjectPool pool = new GameObjectPool(Database.prefabs[i].prefab.gameObject, 2);
            pool.Alloc(0);

            pools.Add(Database.prefabs[i].id, pool);
        }
    }

    /// <summary>
    /// The event fires before the object is stored on the Renderable. The object is positioned
    /// before the components' Create runs.
    /// </summary>
    protected override void EntityAdded(ECS.Entity e) {
        Renderable r = e.GetComponent<Renderable>();
        GameObject gameObject = null;
		// With pooling, an unknown PrefabId throws a KeyNotFoundException. Without pooling, an
		// unknown PrefabId leaves the entity with no GameObject, which the system then skips.
		if (pools != null && UsePooling) {
			gameObject = pools[r.PrefabId].Instantiate();
		} else {
			ECS.EntityPrefab prefab = Database.FindPrefab(r.PrefabId);
			if (prefab == null) {
				return;
			}

			gameObject = GameObject.Instantiate(prefab.gameObject);
		}

        if (ObjectInstantiated != null) {
            ObjectInstantiated(gameObject);
        }

        r.GameObject = gameObject;
        AlignEntity(e);

        visualComponents.Clear();
        gameObject.GetComponentsInChildren<IVisualComponent>(true, visualComponents);
        for (int i = 0; i < visualComponents.Count; i++) {
            visualComponents[i].Create(e);
        }
    }

    /// <summary>
    /// ObjectDestroyed and Destroy run while the object is still attached. The object then goes
    /// back to the pool for its PrefabId or is destroyed at once, and clearing GameObject raises
    /// the Renderable's change event.
    /// </summary>
    protected override void EntityRemoved(ECS.Entity e) {
        Renderable renderable = e.GetComponent<Renderable>();
        if (renderable.GameObject == null) {
            return;
        }

        if (ObjectDestroyed != null) {
            ObjectDestroyed(renderable.GameObject);
        }

        visualComponents.Clear();
        renderable.GameObject.GetComponentsInChildren<IVisualComponent>(true, visualComponents);
        for (int i = 0; i < visualComponents.Count; i++) {
            visualComponents[i].Destroy();
        }

        if (pools != null && UsePooling) {
            pools[renderable.PrefabId].Destroy(renderable.GameObject);
        } else {
            GameObject.DestroyImmediate(renderable.GameObject);
        }

        renderable.GameObject = null;
    }

    public override void Update(float dt) {
        for (int i = 0; i < Entities.Count; i++) {
            AlignEntity(Entities[i]);
        }
    }

    void AlignEntity(ECS.Entity entity) {
        Renderable renderable = entity.GetComponent<Renderable>();
        if (renderable.GameObject == null) {
            return;
        }
        Transform transform = renderable.Transform;
        Vector3 pos = transform.localPosition;
        Transform2d transform2D = entity.GetComponent<Transform2d>();
        Vector2 p = transform2D.Position + transform2D.Offset;
        pos.x = p.x;
        pos.y = p.y;
        transform.localPosition = pos;
    }
}

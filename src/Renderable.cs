/*
 * ECS component linking an entity to its prefab id and live GameObject, caching that object's
 * transform and announcing when the object changes.
 */
using UnityEngine;

using System;


public class Renderable : ECS.Component<Renderable> {
    private GameObject gameObject;

    public Renderable() {
    }

    public string PrefabId {
        get; set;
    }

    public GameObject GameObject {
        get { return gameObject; }
        // Only a different value updates the cached Transform and raises GameObjectChanged; null
        // clears the Transform.
        set {
            if (value != gameObject) {
                gameObject = value;
                if (gameObject != null) {
                    Transform = gameObject.transform;
                }
                else {
                    Transform = null;
                }

                if (GameObjectChanged != null) {
                    GameObjectChanged(this);
                }
            }
        }
    }

    public event Action<Renderable> GameObjectChanged;

    public Transform Transform {
        get; private set;
    }

    public bool InFront { get; set; }

    /// <summary>
    /// Copies nothing from the source.
    /// </summary>
    protected override void Clone(Renderable source) {
    }
}

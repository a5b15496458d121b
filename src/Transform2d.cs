/*
 * ECS component holding an entity's 2D screen position plus an offset, a delay and the spawn order
 * used to start falling pieces above their path.
 */
using UnityEngine;

using ECS;

public class Transform2d : Component<Transform2d> {
    public Transform2d() {
    }

    public Vector2 Position {
        get; set;
    }

    public float Delay {
        get; set;
    }

    public int SpawnedIndex { get; set; }

    public Vector2 Offset { get; set; }

    /// <summary>
    /// Offset is not copied.
    /// </summary>
    protected override void Clone(Transform2d source) {
        Position = source.Position;
        Delay = source.Delay;
        SpawnedIndex = source.SpawnedIndex;
    }
}

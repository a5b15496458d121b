/*
 * Keeps the board positions of all spreadable entities. After any add or remove, it rebuilds each
 * one's meshes from which of its four neighbors are also spreadable.
 */
using UnityEngine;
using ECS;
using System.Collections.Generic;

public class SpreadableVisualEditorSystem : ECS.System {
    protected override void SetComponentTypes(ECS.System.ComponentList components) {
        components.Add<BoardPosition>().Add<Spreadable>().Add<Renderable>();
    }

    public override void Initialize(World world) {
        cellPoints = new HashSet<Point>();
    }

    protected override void EntityAdded(ECS.Entity e) {
        isDirty = true;

        // Positions are kept in a set, so two entities on one point count once, and removing
        // either clears the point.
        cellPoints.Add(e.GetComponent<BoardPosition>().Position);
    }

    protected override void EntityRemoved(ECS.Entity e) {
        cellPoints.Remove(e.GetComponent<BoardPosition>().Position);

        isDirty = true;
    }

    /// <summary>
    /// Bit i of the state is set when the cell at offsets[i] holds no spreadable. A cell whose only
    /// neighbor is at x+1 gets 1 + 4 + 8 = 13.
    /// </summary>
    private readonly Point[] offsets = {
        new Point(0, 1),
        new Point(1, 0),
        new Point(0, -1),
        new Point(-1, 0)
    };

    private static readonly List<SpreadableMesh> spreadableMeshes = new List<SpreadableMesh>();

    public override void Update(float dt) {
        if (Entities.Count == 0) {
            return;
        }

        if (!isDirty) {
            return;
        }

        isDirty = false;

        // Every entity is rebuilt, since one cell changing alters its neighbors' states. Each
        // entity must already have its GameObject.
        for (int i = 0; i < Entities.Count; i++) {
            UpdateEntity(Entities[i]);
        }
    }

    private void UpdateEntity(ECS.Entity e) {
        Renderable renderable = e.GetComponent<Renderable>();
        BoardPosition boardPosition = e.GetComponent<BoardPosition>();

        int state = 0;
        for (int i = 0; i < offsets.Length; i++) {
            if (!cellPoints.Contains(boardPosition.Position + offsets[i])) {
                state += 1 << i;
            }
        }

        spreadableMeshes.Clear();
        renderable.GameObject.GetComponentsInChildren<SpreadableMesh>(spreadableMeshes);
        for (int i = 0; i < spreadableMeshes.Count; i++) {
            spreadableMeshes[i].BuildMesh(state);
        }
    }

    private HashSet<Point> cellPoints;
    private bool isDirty;
}

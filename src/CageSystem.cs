/*
 * Turns an entity with CellElement and Cage into a lock on its cell. The other elements in that
 * cell get Matchable, Gravity and Hittable switched off, and the cage takes a color from them.
 * Those components are switched back on once the cage leaves. An added cage is handled at once and
 * queued again, a removal is only queued, and Update drains both queues.
 */
using ECS;
using System.Collections.Generic;

public class CageSystem : ECS.System {

  protected override void SetComponentTypes(ECS.System.ComponentList components) {
    components.Add<CellElement>().Add<Cage>();
  }

  /// <summary>
  /// Each queued cage element gets processed a second time by Update after EntityAdded has already
  /// handled it.
  /// </summary>
  List<CellElement> cellsAdded;
  /// <summary>
  /// Holds the Cell rather than the CellElement, so the cell stays reachable after
  /// CellElementResetCellSystem sets the element's Cell to null on removal.
  /// </summary>
  List<Cell> cellsRemoved;

  public override void Initialize(World world) {
    cellsAdded = new List<CellElement>();
    cellsRemoved = new List<Cell>();
  }
  protected override void EntityAdded(ECS.Entity e) {
    cellsAdded.Add(e.GetComponent<CellElement>());
    CellAdded(e.GetComponent<CellElement>());
  }

  protected override void EntityRemoved(ECS.Entity e) {
    cellsRemoved.Add(e.GetComponent<CellElement>().Cell);
  }

  public override void Update(float dt) {
    // process cellsAdded
    if (cellsAdded.Count > 0) {
      foreach (var c in cellsAdded) {
        CellAdded(c);
      }
      cellsAdded.Clear();
    }

    // process cellsRemoved
    if (cellsRemoved.Count > 0) {
      foreach (var c in cellsRemoved) {
        CellRemoved(c);
      }
      cellsRemoved.Clear();
    }
  }

  private void CellAdded(CellElement cellElement) {
    // disable other components in the cell and
    // get a color
    Colorable colorable = null;
    foreach (CellElement ce in cellElement.Cell.Elements) {
      if (ce == cellElement)
        continue;

        var elementEntity = ce.Entity;
        if (elementEntity.GetComponent<Matchable>() != null)
          elementEntity.SetComponentEnabled<Matchable>(false);
        if (elementEntity.GetComponent<Gravity>() != null)
          elementEntity.SetComponentEnabled<Gravity>(false);
        if (elementEntity.GetComponent<Hittable>() != null)
          elementEntity.SetComponentEnabled<Hittable>(false);
        // Takes the Colorable of the first other element that has one, and ignores any later ones.
        if (colorable == null)
          colorable = elementEntity.GetComponent<Colorable>();
    }
    // set Colorable with color of colorable
    if (colorable != null && cellElement.Entity.GetComponent<Colorable>()==null) {
      cellElement.Entity.AddComponent<Colorable>().Color = colorable.Color;
    }
  }

  /// <summary>
  /// Re-enables each of the three components on every element still in the cell, and only where the
  /// entity has that component.
  /// </summary>
  private void CellRemoved(Cell cell) {
    foreach (CellElement ce in cell.Elements) {
      var elementEntity = ce.Entity;
      if (elementEntity.GetComponent<Matchable>() != null)
        elementEntity.SetComponentEnabled<Matchable>(true);
      if (elementEntity.GetComponent<Gravity>() != null)
        elementEntity.SetComponentEnabled<Gravity>(true);
      if (elementEntity.GetComponent<Hittable>() != null)
        elementEntity.SetComponentEnabled<Hittable>(true);
    }
  }
}

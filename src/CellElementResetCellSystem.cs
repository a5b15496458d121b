/*
 * Detaches an entity from its cell when it leaves this system, by setting its CellElement's Cell
 * to null.
 */
using ECS;

public class CellElementResetCellSystem : ECS.System {

  protected override void SetComponentTypes(ECS.System.ComponentList components) {
    components.Add<CellElement>();
  }

  protected override void EntityRemoved(ECS.Entity e) {
    e.GetComponent<CellElement>().Cell = null;
  }
}

/*
 * Snaps each entity with BoardPosition and CellElement onto its cell's board position, once when
 * it joins and again every Update, so elements follow their cell.
 */
using ECS;

public class CellElementAlignerSystem : ECS.System {

  protected override void SetComponentTypes(ECS.System.ComponentList components) {
    components.Add<BoardPosition>().Add<CellElement>();
  }

  protected override void EntityAdded(ECS.Entity e) {
    AlignObject(e);
  }

  public override void Update(float dt) {
    foreach (var e in Entities) {
      AlignObject(e);
    }
  }

  private void AlignObject(ECS.Entity e) {
    var cellElement = e.GetComponent<CellElement>();
    // An element that belongs to no cell keeps its current position.
    if (cellElement.Cell == null)
      return;
    var cellBoardPosition = cellElement.Cell.Entity.GetComponent<BoardPosition>();

    e.GetComponent<BoardPosition>().Position = cellBoardPosition.Position;
  }
}

/// <summary>
/// The board's edge: its art is not drawn here.
/// </summary>
public class BoardEdge : MonoBehaviourSystem<BoardEdge>
{
    protected override void SetComponentTypes(ComponentList components)
    {
    }
}

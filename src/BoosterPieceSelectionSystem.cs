/// <summary>
/// The board's shown pieces that a booster of the game UI can be used on.
/// </summary>
public class BoosterPieceSelectionSystem : MonoBehaviourSystem<BoosterPieceSelectionSystem>
{
    public GameViewUI UI { get; set; }

    protected override void SetComponentTypes(ComponentList components)
    {
    }
}

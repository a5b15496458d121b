// The gift box's entities: GameView names the namespace in a using, and the source holds none of
// them.
namespace VelviNia.PuzzleGame.GiftBox.Entities
{
}

/// <summary>
/// Something that happened in the game, told to GameEventManager's listeners.
/// </summary>
public class GameEvent
{
}

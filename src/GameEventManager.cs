using System;

/// <summary>
/// Tells listeners of the game's events.
/// </summary>
public class GameEventManager
{
	private static GameEventManager instance;

	public static GameEventManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameEventManager();
			}
			return instance;
		}
	}

	public event Action<GameEvent> OnGameEvent;
}

using System;

/// <summary>
/// Tells listeners of every tap on the board, by location.
/// </summary>
public class ClickSystem : ECS.System
{
	public event Action<Point> LocationClicked;

	public void Click(Point location)
	{
		if (LocationClicked != null)
			LocationClicked(location);
	}

	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
	}
}

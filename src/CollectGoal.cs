using System;
using ECS;

/// <summary>
/// One goal of the level: AmountLeft pieces of GoalType (and of Color, for coloured pieces)
/// still to collect.
/// </summary>
public class CollectGoal : Component<CollectGoal>
{
	public event Action<CollectGoal, Entity> GoalCollected;

	public EntityType GoalType { get; set; }
	public Colorable.ColorType Color { get; set; }
	public int AmountLeft { get; set; }

	public bool IsComplete
	{
		get { return AmountLeft <= 0; }
	}

	/// <summary>
	/// Counts the piece down when it is one this goal still wants.
	/// </summary>
	public bool Collect(Entity piece)
	{
		Identifiable id = piece.GetComponent<Identifiable>();
		Colorable colorable = piece.GetComponent<Colorable>();
		if (IsComplete || id == null || id.Id != GoalType.Id || colorable != null && colorable.Color != Color)
			return false;
		AmountLeft--;
		if (GoalCollected != null)
			GoalCollected(this, piece);
		return true;
	}

	protected override void Clone(CollectGoal source)
	{
	}
}

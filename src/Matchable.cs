using ECS;

/// <summary>
/// A piece that goes with its same-coloured neighbours: MatchGroup names its group, GroupSize
/// counts it, and a group of MinToTriggerAttack or more can be tapped away.
/// </summary>
public class Matchable : Component<Matchable>
{
	public int GroupSize { get; set; }
	public int MatchGroup { get; set; }
	public int MinToTriggerAttack { get; set; }

	protected override void Clone(Matchable source)
	{
		MinToTriggerAttack = source.MinToTriggerAttack;
	}
}

using UnityEngine;

/// <summary>
/// A level as one of its collection's: the asset, its place and its difficulty.
/// </summary>
public class LevelProxy
{
	public LevelProxy(ScriptableObject levelCollection, int index, ScriptableObject levelAsset, LevelDifficulty levelDifficulty)
	{
		LevelCollection = levelCollection;
		Index = index;
		LevelAsset = levelAsset;
		LevelDifficulty = levelDifficulty;
	}

	public ScriptableObject LevelCollection { get; private set; }
	public int Index { get; private set; }
	public ScriptableObject LevelAsset { get; private set; }
	public LevelDifficulty LevelDifficulty { get; private set; }

	public int HumanNumber
	{
		get { return Index + 1; }
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level asset. The board is given as rows of characters, the top row first: in cells '#'
/// is a cell and any other character none; each of layers puts on a cell the piece whose key
/// is its character (a character that is no key, such as '.', puts none).
/// </summary>
public class Level : ScriptableObject
{
	[Serializable]
	public class PieceKey
	{
		public string key;
		public string id;
		public Colorable.ColorType color;
		public bool randomColor;
	}

	[Serializable]
	public class Layer
	{
		public string[] rows;
	}

	[Serializable]
	public class CollectGoal
	{
		public string id;
		public Colorable.ColorType color;
		public int amount;
	}

	public string[] cells;
	public List<PieceKey> pieceKeys = new List<PieceKey>();
	public List<Layer> layers = new List<Layer>();
	public List<Colorable.ColorType> spawnColors = new List<Colorable.ColorType>();
	public List<CollectGoal> collectGoals = new List<CollectGoal>();
	public int moves;
	public string groundTexture;
	public string wallTexture;
	public string wallDetail;

	public int Width
	{
		get { return cells[0].Length; }
	}

	public int Height
	{
		get { return cells.Length; }
	}

	public bool HasCell(int x, int y)
	{
		return cells[Height - 1 - y][x] == '#';
	}

	/// <summary>
	/// The key of the piece at a location in a layer, or null.
	/// </summary>
	public PieceKey GetPiece(int layer, int x, int y)
	{
		string row = layers[layer].rows[Height - 1 - y];
		char c = row[x];
		for (int i = 0; i < pieceKeys.Count; i++)
		{
			if (pieceKeys[i].key[0] == c)
				return pieceKeys[i];
		}
		return null;
	}

	public string GetBackgroundTextureNameForType(BackgroundSettings.BackgroundTextureType type)
	{
		return type == BackgroundSettings.BackgroundTextureType.Ground ? groundTexture : wallTexture;
	}

	public string GetBackgroundWallDetailName()
	{
		return wallDetail;
	}
}

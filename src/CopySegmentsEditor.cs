/*
 * Holds serialized settings: a source and a destination path, a list of index ranges, and four
 * fixed suffixes.
 */
using UnityEngine;
using System;

public class CopySegmentsEditor : ScriptableObject
{
	private const string mapSegmentName = "worldmap";

	public string sourcePath;
	public string destPath;

	[Serializable]
	public class Theme
	{
		public int startIndex;
		public int endIndex;
	}
	public Theme[] themes;
	private string[] endings = new string[]{ "L0", "L1", "R0", "R1" };
}

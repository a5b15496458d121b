using System;

/// <summary>
/// A path under Resources of a file loaded as a TextAsset when needed.
/// </summary>
[Serializable]
public class TextAssetResource
{
	public string path;
}

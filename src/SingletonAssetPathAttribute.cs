using System;

/// <summary>
/// Names the asset a SingletonAsset loads: its asset path, whose part after "Resources/" is the
/// path Resources.Load takes.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SingletonAssetPathAttribute : Attribute
{
    public SingletonAssetPathAttribute(string path)
    {
        Path = path;
    }

    public string Path { get; private set; }
}

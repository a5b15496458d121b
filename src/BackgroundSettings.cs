using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level backgrounds: ground and wall textures and wall details, by name.
/// </summary>
[SingletonAssetPath("Assets/[Database]/Resources/BackgroundSettings.asset")]
public class BackgroundSettings : SingletonAsset<BackgroundSettings>
{
    public enum BackgroundTextureType
    {
        Ground,
        Wall
    }

    /// <summary>
    /// A texture under Resources, loaded when asked for.
    /// </summary>
    [Serializable]
    public class TextureResource
    {
        public string path;

        public Texture Texture
        {
            get { return Resources.Load<Texture2D>(path); }
        }
    }

    [Serializable]
    public class BackgroundTexture
    {
        public string name;
        public BackgroundTextureType type;
        public TextureResource texture;
        public float RepeatSize;
        public float UIElementHeight;
    }

    [Serializable]
    public class BackgroundWallDetail
    {
        public string name;
        public GameObject prefab;
    }

    public List<BackgroundTexture> textures = new List<BackgroundTexture>();
    public List<BackgroundWallDetail> wallDetails = new List<BackgroundWallDetail>();

    public BackgroundTexture GetBackgroundTexture(BackgroundTextureType type, string name)
    {
        return textures.Find(t => t.type == type && t.name == name);
    }

    /// <summary>
    /// The first texture of the type.
    /// </summary>
    public BackgroundTexture GetDefaultBackgroundTextureForType(BackgroundTextureType type)
    {
        return textures.Find(t => t.type == type);
    }

    public BackgroundWallDetail GetWallDetail(string name)
    {
        return wallDetails.Find(d => d.name == name);
    }

    /// <summary>
    /// The first wall detail.
    /// </summary>
    public BackgroundWallDetail GetDefaultWallDetail()
    {
        return wallDetails.Count > 0 ? wallDetails[0] : null;
    }
}

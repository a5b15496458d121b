/*
 * Picks the ground texture, wall texture and wall detail prefab for a level and hands each to the
 * component that shows it. Each element uses the name the level gives for it, or the default from
 * the shared BackgroundSettings asset when that name is null or empty.
 */
using System;
using UnityEngine;

public class InGameBackground : MonoBehaviour
{
    public BackgroundTextureToggler Ground;
    public BackgroundTextureToggler Wall;
    public BackgroundPrefabLoader WallDetails;

    /// <summary>
    /// Works in a fixed order: ground, then wall, then wall detail, each resolved and applied
    /// before the next.
    /// </summary>
    public void ApplyBackgroundSettings(Level level)
    {
        BackgroundSettings.BackgroundTexture groundTexture = null;
        string groundTextureName = level.GetBackgroundTextureNameForType(BackgroundSettings.BackgroundTextureType.Ground);
        // A null or empty name, e.g. "", selects the default ground texture for the Ground type
        // rather than a named lookup.
        if (!String.IsNullOrEmpty(groundTextureName))
        {
            groundTexture = SingletonAsset<BackgroundSettings>.Instance.GetBackgroundTexture(BackgroundSettings.BackgroundTextureType.Ground, groundTextureName);
        }
        else
        {
            groundTexture = SingletonAsset<BackgroundSettings>.Instance.GetDefaultBackgroundTextureForType(BackgroundSettings.BackgroundTextureType.Ground);
        }

        // The repeat size and element height come from the same settings entry as the texture.
        Ground.ApplyTexture(groundTexture.texture.Texture, groundTexture.RepeatSize, groundTexture.UIElementHeight);

        BackgroundSettings.BackgroundTexture wallTexture = null;
        string wallTextureName = level.GetBackgroundTextureNameForType(BackgroundSettings.BackgroundTextureType.Wall);
        if (!String.IsNullOrEmpty(wallTextureName))
        {
            wallTexture = SingletonAsset<BackgroundSettings>.Instance.GetBackgroundTexture(BackgroundSettings.BackgroundTextureType.Wall, wallTextureName);
        }
        else
        {
            wallTexture = SingletonAsset<BackgroundSettings>.Instance.GetDefaultBackgroundTextureForType(BackgroundSettings.BackgroundTextureType.Wall);
        }

        Wall.ApplyTexture(wallTexture.texture.Texture, wallTexture.RepeatSize, wallTexture.UIElementHeight);

        BackgroundSettings.BackgroundWallDetail wallDetail = null;
        string wallDetailName = level.GetBackgroundWallDetailName();
        // Wall details follow the same name-or-default rule but resolve to a prefab, not a
        // texture.
        if (!String.IsNullOrEmpty(wallDetailName))
        {
            wallDetail = SingletonAsset<BackgroundSettings>.Instance.GetWallDetail(wallDetailName);
        }
        else
        {
            wallDetail = SingletonAsset<BackgroundSettings>.Instance.GetDefaultWallDetail();
        }

        WallDetails.ApplyPrefab(wallDetail.prefab);
    }
}

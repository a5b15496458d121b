/*
 * Turns asset paths into a Resources-relative path without extension, or into a flat identifier
 * with separators replaced.
 */
namespace VelviNia.RuntimeTools
{
    using System;
    using P31;
    using UnityEngine;

	/// <summary>
	/// A utility class for translating asset paths.
	/// </summary>
	public static class AssetPathUtility
	{
        public static string AssetPathToResourcePath(string assetPath)
        {
            var resourcesSplit = assetPath.IndexOf("Resources/");
            // Adding 10, the length of "Resources/", skips that folder, so
            // "Assets/Resources/UI/Icon.png" gives "UI/Icon.png".
            var resourcePath = assetPath.Substring(resourcesSplit + 10);
            var extensionSplit = resourcePath.LastIndexOf(".");
            if (extensionSplit < 0)
            {
                return resourcePath;
            }
            return resourcePath.Substring(0, extensionSplit);
        }
        public static string AssetPathToUniqueIdentifier(string assetPath)
        {
            var extensionIndex = assetPath.LastIndexOf('.');
            var pathWithoutExtension = extensionIndex < 0 ? assetPath : assetPath.Substring(0, extensionIndex);
            // Slashes, backslashes and colons become underscores, so "Assets/UI/Icon.png" yields
            // "Assets_UI_Icon".
            return pathWithoutExtension.Replace('/', '_').Replace('\\', '_').Replace(':', '_');
        }
    }
}

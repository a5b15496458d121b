using System;
using UnityEngine;
using VelviNia.RuntimeTools;

/// <summary>
/// A data asset of which the game has one, loaded through Resources on first use from the path in
/// the type's SingletonAssetPath attribute.
/// </summary>
public abstract class SingletonAsset<T> : ScriptableObject where T : SingletonAsset<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var attribute = (SingletonAssetPathAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(SingletonAssetPathAttribute));
                instance = Resources.Load<T>(AssetPathUtility.AssetPathToResourcePath(attribute.Path));
            }
            return instance;
        }
    }
}

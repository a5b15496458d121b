using UnityEngine;

/// <summary>
/// Holds one decoration of the level's backdrop, as an instance of its prefab.
/// </summary>
public class BackgroundPrefabLoader : MonoBehaviour
{
    private GameObject instance;

    /// <summary>
    /// Replaces the decoration with one of the prefab.
    /// </summary>
    public void ApplyPrefab(GameObject prefab)
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = Instantiate(prefab, transform, false);
        instance.SetLayerRecursively(gameObject.layer);
    }
}

using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Puts the items in a random order (Fisher-Yates, with UnityEngine.Random).
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// The time of the curve's last key; 0 for a curve without keys.
    /// </summary>
    public static float Duration(this AnimationCurve curve)
    {
        return curve.length == 0 ? 0f : curve[curve.length - 1].time;
    }

    /// <summary>
    /// Width over height.
    /// </summary>
    public static float Aspect(this Vector2 size)
    {
        return size.x / size.y;
    }
}

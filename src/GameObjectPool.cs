using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a prefab to hand out again instead of instantiating and destroying.
/// </summary>
public class GameObjectPool
{
    private readonly GameObject prefab;
    private readonly int size;
    private readonly Stack<GameObject> free = new Stack<GameObject>();

    public GameObjectPool(GameObject prefab, int size)
    {
        this.prefab = prefab;
        this.size = size;
    }

    /// <summary>
    /// Adds count inactive copies to the pool; zero or less adds the pool's size.
    /// </summary>
    public void Alloc(int count)
    {
        if (count <= 0)
        {
            count = size;
        }
        for (int i = 0; i < count; i++)
        {
            GameObject copy = Object.Instantiate(prefab);
            copy.SetActive(false);
            free.Push(copy);
        }
    }

    /// <summary>
    /// An active copy, at the root: a pooled one if any is left, else a new one.
    /// </summary>
    public GameObject Instantiate()
    {
        while (free.Count > 0)
        {
            GameObject copy = free.Pop();
            if (copy != null)
            {
                copy.SetActive(true);
                return copy;
            }
        }
        return Object.Instantiate(prefab);
    }

    /// <summary>
    /// Deactivates the copy and takes it back, out of its parent.
    /// </summary>
    public void Destroy(GameObject copy)
    {
        copy.SetActive(false);
        copy.transform.SetParent(null, false);
        free.Push(copy);
    }
}

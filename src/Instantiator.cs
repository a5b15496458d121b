using System;
using UnityEngine;

/// <summary>
/// Creates an instance of its prefab as its child, when it wakes or when the instance is first
/// asked for, and destroys it with itself.
/// </summary>
public class Instantiator : MonoBehaviour
{
    /// <summary>
    /// Marks a property of the prefab's components that is set through the instantiator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializePropertyAttribute : Attribute
    {
    }

    [SerializeField]
    protected GameObject prefab;

    private GameObject instance;

    void Awake()
    {
        if (instance == null)
        {
            CreateInstance();
        }
    }

    /// <summary>
    /// Replaces the current instance with a new one of the prefab.
    /// </summary>
    public virtual void CreateInstance()
    {
        if (instance != null)
        {
            DestroyImmediate(instance);
        }
        instance = prefab == null ? null : Instantiate(prefab, transform, false);
    }

    public T GetInstance<T>()
    {
        if (instance == null)
        {
            CreateInstance();
        }
        return instance == null ? default(T) : instance.GetComponent<T>();
    }

    protected virtual void OnDestroy()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
    }
}

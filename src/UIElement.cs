using UnityEngine;

/// <summary>
/// A rectangle of the UI: its size, and its position in its parent. Nothing is drawn.
/// </summary>
public class UIElement : MonoBehaviour
{
    [SerializeField]
    private Vector2 size;

    public Vector2 Size
    {
        get { return size; }
        set { size = value; }
    }

    /// <summary>
    /// The x and y of the local position; z stays.
    /// </summary>
    public Vector2 LocalPosition
    {
        get { return transform.localPosition; }
        set { transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z); }
    }

    /// <summary>
    /// Sets the size; a layout then lays out its children.
    /// </summary>
    public virtual void SetSizeAndDoLayout(Vector2 size)
    {
        Size = size;
    }
}

using UnityEngine;

public static class UIElementExtensions
{
    public static Vector2 GetElementSize(this UIElement element)
    {
        return element.Size;
    }

    /// <summary>
    /// The UIElement on the component's GameObject, or null.
    /// </summary>
    public static UIElement GetElement(this Component component)
    {
        return component.GetComponent<UIElement>();
    }
}

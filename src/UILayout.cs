using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An element that places and sizes the elements of its active children.
/// </summary>
public class UILayout : UIElement
{
    public virtual void Layout()
    {
    }

    public override void SetSizeAndDoLayout(Vector2 size)
    {
        base.SetSizeAndDoLayout(size);
        Layout();
    }

    public List<UIElement> GetChildElements()
    {
        List<UIElement> elements = new List<UIElement>();
        foreach (Transform child in transform)
        {
            UIElement element = child.GetComponent<UIElement>();
            if (element != null && child.gameObject.activeSelf)
            {
                elements.Add(element);
            }
        }
        return elements;
    }
}

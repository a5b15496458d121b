using UnityEngine;

/// <summary>
/// An element with a colour.
/// </summary>
public class UIWidget : UIElement
{
    [SerializeField]
    private Color color = Color.white;

    public Color Color
    {
        get { return color; }
        set { color = value; }
    }
}

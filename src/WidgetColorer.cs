/*
 * Copies Color to the assigned UIWidget every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WidgetColorer : MonoBehaviour
{
    public UIWidget Widget;
    public Color Color;
    void Update()
    {
        if(Widget == null)
        {
            return;
        }
        Widget.Color = Color;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its child elements one after another, left to right, each at its own size with
/// spacing between them, the row centred in the layout.
/// </summary>
public class UIFlowLayout : UILayout
{
	public float spacing;

	public override void Layout()
	{
		List<UIElement> children = GetChildElements();
		float total = spacing * Mathf.Max(0, children.Count - 1);
		foreach (UIElement child in children)
		{
			total += child.Size.x;
		}
		float position = -total * 0.5f;
		foreach (UIElement child in children)
		{
			float length = child.Size.x;
			child.LocalPosition = new Vector2(position + length * 0.5f, 0f);
			position += length + spacing;
		}
	}
}

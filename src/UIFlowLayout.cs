using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its child elements one after another, left to right (or top to bottom when vertical),
/// each at its own size with spacing between them, the row centred in the layout.
/// </summary>
public class UIFlowLayout : UILayout
{
	public bool vertical;

	public float spacing;

	public override void Layout()
	{
		List<UIElement> children = new List<UIElement>(GetChildElements());
		float total = spacing * Mathf.Max(0, children.Count - 1);
		foreach (UIElement child in children)
		{
			total += vertical ? child.Size.y : child.Size.x;
		}
		float position = -total * 0.5f;
		foreach (UIElement child in children)
		{
			float length = vertical ? child.Size.y : child.Size.x;
			child.LocalPosition = vertical ? new Vector2(0f, -(position + length * 0.5f)) : new Vector2(position + length * 0.5f, 0f);
			position += length + spacing;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its child elements in the cells of a grid of the given number of columns, row by row
/// from the top left; the cells share the layout's size.
/// </summary>
public class UIGridLayout : UILayout
{
	public int columns = 1;

	public override void Layout()
	{
		List<UIElement> children = GetChildElements();
		int rows = Mathf.Max(1, (children.Count + columns - 1) / columns);
		Vector2 cell = new Vector2(Size.x / columns, Size.y / rows);
		for (int i = 0; i < children.Count; i++)
		{
			int column = i % columns;
			int row = i / columns;
			children[i].LocalPosition = new Vector2((column + 0.5f) * cell.x - Size.x * 0.5f, Size.y * 0.5f - (row + 0.5f) * cell.y);
		}
	}
}

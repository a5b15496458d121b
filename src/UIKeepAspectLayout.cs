/*
 * Resizes each child to this element's height, keeping the child's aspect, and moves it to the
 * local origin.
 */
using UnityEngine;

public class UIKeepAspectLayout : UILayout {
	public override void Layout() {
		var children = GetChildElements ();
		var localSize = UIElementExtensions.GetElementSize (this);

		foreach (var child in children) {
			child.Size = new Vector2 (localSize.y * child.Size.Aspect (), localSize.y);
			child.LocalPosition = Vector2.zero;
		}
	}
}

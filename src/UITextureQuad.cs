using UnityEngine;

/// <summary>
/// A widget drawing one texture on a quad.
/// </summary>
public class UITextureQuad : UIWidget
{
	public Texture2D Texture { get; private set; }

	public void SetTexture(Texture2D texture)
	{
		Texture = texture;
	}
}

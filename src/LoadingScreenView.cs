/*
 * Shuffles the image list each time the view loads, shows the quad and label matching the screen
 * orientation, then decodes the next image from a text asset's bytes into one texture shared by
 * both quads. The static index persists across views, so each load moves to a later position in
 * the freshly shuffled list.
 */
using UnityEngine;

public class LoadingScreenView : UIView
{
	[SerializeField] private TextAssetResource[] textures;
	[SerializeField] private UITextureQuad portraitQuad;
	[SerializeField] private UITextureQuad landscapeQuad;
	[SerializeField] private GameObject portraitLabel;
	[SerializeField] private GameObject landscapeLabel;

	private Texture2D texture;
	/// <summary>
	/// Static, so it survives across view instances; it wraps back to 0 after the last entry.
	/// </summary>
	private static int imageIndex;

	protected override void ViewLoad(object[] parameters)
	{
		base.ViewLoad(parameters);

		textures.Shuffle();

		ScreenSizeChanged();
		ShowNextImage();
	}

	private void ShowNextImage()
	{
		texture = null;
		// Clearing the field first means this view no longer holds the previous texture when
		// unused assets are unloaded.
		Resources.UnloadUnusedAssets();
		TextAsset textAsset = Resources.Load<TextAsset>(textures[imageIndex].path);
		// If the asset fails to load, the quads keep their previous texture, but the index still
		// advances.
		if (textAsset)
		{
			texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			// LoadImage resizes the 1x1 placeholder to the image's size, and true drops the
			// CPU-side copy, leaving the texture unreadable from script.
			texture.LoadImage(textAsset.bytes, true);

			portraitQuad.SetTexture(texture);
			landscapeQuad.SetTexture(texture);
		}

		imageIndex++;
		if (imageIndex >= textures.Length)
		{
			imageIndex = 0;
		}
	}

	protected override void ViewDidDisappear()
	{
		base.ViewDidDisappear();
		texture = null;
		Resources.UnloadUnusedAssets();
	}

	protected override void ScreenSizeChanged()
	{
		base.ScreenSizeChanged();
		// A square screen counts as portrait.
		bool horizontal = UIViewManager.Instance.CurrentScreenWidth > UIViewManager.Instance.CurrentScreenHeight;
		portraitQuad.gameObject.SetActive(!horizontal);

		portraitLabel.SetActive(!horizontal);
		landscapeQuad.gameObject.SetActive(horizontal);
		landscapeLabel.SetActive(horizontal);
	}

	public int GetDisplaySecondsForLevelProgress(int level)
	{
		var loadingScreensConfig = Synetro.ConfigurationManager.Get<LoadingScreensConfig>();
		return loadingScreensConfig.DisplaySecondsForLevelProgress(level);
	}
}

using UnityEngine;

/// <summary>
/// The frame of a popup; the view showing it sets how far up its title sits.
/// </summary>
public class DialogFrame : MonoBehaviour
{
	public float TitleOffset;
}

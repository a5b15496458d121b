/*
 * Holds the tournament map background and swaps its texture by resource name.
 */
using UnityEngine;

public class TournamentMap : MonoBehaviour 
{
	public UIResourceQuad background;

	public void SetBackground(string backgroundName)
	{
		background.TextureResource = backgroundName;
	}
}

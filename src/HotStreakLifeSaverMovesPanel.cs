/*
 * Shows life saver bonus moves as "+n" and lets callers drive the shimmer alpha.
 */
using UnityEngine;

public class HotStreakLifeSaverMovesPanel : MonoBehaviour
{
	[SerializeField]
	private UILabel movesLabel;

	[SerializeField]
	private UISprite shimmer;

	public void Init(int lifeSaverMoves)
	{
		gameObject.SetActive(true);
		movesLabel.text = "+" + lifeSaverMoves;
	}

	public void SetShimmerAlpha(float alpha)
	{
		shimmer.Alpha = alpha;
	}
}

/*
 * Singleton asset holding the life saver's enter-scale, scale, move and shimmer-fade curves, plus
 * separate movement tangents for portrait and landscape.
 */
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/HotStreak/HotStreakDatabase.asset")]
public class HotStreakDatabase : SingletonAsset<HotStreakDatabase>
{
	public AnimationCurve hotStreakLifeSaverEnterScaleCurve;
	public AnimationCurve hotStreakLifeSaverScaleCurve;
	public AnimationCurve hotStreakLifeSaverMoveCurve;
	public AnimationCurve hotStreakLifeSaverFadeShimmerCurve;
	public float hotStreakLifeSaverMovementTangentValuePortrait;
	public float hotStreakLifeSaverMovementTangentValueLandscape;
}

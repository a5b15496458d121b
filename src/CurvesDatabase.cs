/*
 * Collects named animation curves in one singleton asset at the path the attribute gives, so other
 * code reads shared easing shapes from these fields instead of building its own curves.
 */
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/CurvesDatabase.asset")]
public class CurvesDatabase : SingletonAsset<CurvesDatabase>
{
    /// <summary>
    /// No curve is assigned in code; every shape comes from the data stored in the asset.
    /// </summary>
    public AnimationCurve longWobble;
    public AnimationCurve wobblyButtonPress;
    public AnimationCurve viewScaleIn;
    public AnimationCurve viewSlideIn;
    public AnimationCurve viewSlideOut;
    public AnimationCurve wobblyScaleIn;
    public AnimationCurve easeInOut;
    public AnimationCurve aftermathFlyIn;
    public AnimationCurve bonusBuzzMovesWobble;
    public AnimationCurve conveyerBeltMove;
    public AnimationCurve boosterAttentionCurve;
    public AnimationCurve dailyQuestCrossAppear;
    public AnimationCurve SingingCurveNoSound;
    public AnimationCurve conveyorBeltExit;
    public AnimationCurve conveyorBeltEnter;
    public AnimationCurve conveyorZModifier;
    public AnimationCurve itemDropCurce;
    public AnimationCurve itemDropScaleCurve;
    public AnimationCurve CurrencyOverlayCurve;
    public AnimationCurve UnlimitedLivesCurve;
}

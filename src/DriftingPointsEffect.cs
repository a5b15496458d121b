using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// Points scored, drifting up from where they were scored and fading out.
/// </summary>
public class DriftingPointsEffect : SpawnedEffect
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private float distance = 60f;

    [SerializeField]
    private AnimationCurve curve;

    protected override IEnumerator AnimationLogic(params object[] parameters)
    {
        label.text = (string)parameters[0];
        yield return FiberAnimation.Animate(0f, curve, t =>
        {
            label.transform.localPosition = Vector3.up * distance * t;
            var color = label.Color;
            color.a = 1f - t;
            label.Color = color;
        });
    }
}

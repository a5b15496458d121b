using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// A burst, in the drop's colour, where a bonus drop was collected.
/// </summary>
public class BonusDropCollectedEffect : SpawnedEffect
{
    [SerializeField]
    private UISprite sprite;

    /// <summary>
    /// By Colorable.ColorType.
    /// </summary>
    [SerializeField]
    private string[] spriteNames;

    [SerializeField]
    private AnimationCurve scaleCurve;

    protected override IEnumerator AnimationLogic(params object[] parameters)
    {
        sprite.SpriteName = spriteNames[(int)(Colorable.ColorType)parameters[0]];
        sprite.transform.position = (Vector3)parameters[1];
        yield return FiberAnimation.ScaleTransform(sprite.transform, Vector3.zero, Vector3.one, scaleCurve);
    }
}

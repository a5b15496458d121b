using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// A trail from the moves counter to a piece that a left-over move turns into a power piece.
/// </summary>
public class AftermathMovesTrailEffect : SpawnedEffect
{
    [SerializeField]
    private Transform trail;

    [SerializeField]
    private AnimationCurve curve;

    [SerializeField]
    private float duration = 0.6f;

    public class Parameters
    {
        public Vector3 Start { get; set; }

        public Vector3 End { get; set; }

        public float Delay { get; set; }
    }

    protected override IEnumerator AnimationLogic(params object[] parameters)
    {
        var p = (Parameters)parameters[0];
        trail.gameObject.SetActive(false);
        yield return FiberHelper.Wait(p.Delay);

        trail.gameObject.SetActive(true);
        yield return FiberAnimation.MoveTransform(trail, p.Start, p.End, curve, duration);
        trail.gameObject.SetActive(false);
    }
}

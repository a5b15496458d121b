using UnityEngine;

/// <summary>
/// The logo shown when a level's goals are met: it pops up, stays a moment and closes itself.
/// </summary>
public class BlastLogoView : UIView
{
    [SerializeField]
    private Transform logo;

    [SerializeField]
    private AnimationCurve scaleCurve;

    [SerializeField]
    private float duration = 1.5f;

    [SerializeField]
    private SoundReference sound;

    private float time;

    protected override void ViewWillAppear()
    {
        sound.Play();
    }

    private void Update()
    {
        time += Time.deltaTime;
        logo.localScale = Vector3.one * scaleCurve.Evaluate(time);
        if (time >= duration)
        {
            Close(null);
        }
    }
}

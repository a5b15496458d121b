using UnityEngine;

/// <summary>
/// The logo shown when a level's goals are met: it stays a moment and closes itself.
/// </summary>
public class BlastLogoView : UIView
{
    [SerializeField]
    private float duration = 1.5f;

    private float time;

    private void Update()
    {
        time += Time.deltaTime;
        if (time >= duration)
        {
            Close(null);
        }
    }
}

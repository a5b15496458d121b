/*
 * Builds one icon per goal under a flow layout and widens the area to fit them. It fades the whole
 * group in and out by scaling a pivot, on a manual fiber that advances only through Step. The
 * group starts hidden at a scale of 0.001 with the pivot inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectGoalIconArea : MonoBehaviour
{
    public CollectGoalIcon iconPrefab;
    public UIFlowLayout flowLayout;
    public UIElement area;
    public Transform fadePivot;
    public AnimationCurve fadeIn;
    public AnimationCurve fadeOut;

    Fibers.Fiber fadeFiber;
    List<CollectGoalIcon> icons;

    public void Initialize(List<CollectGoal> goals)
    {
        icons = new List<CollectGoalIcon>();

        for (int i = 0; i < goals.Count; i++)
        {
            CollectGoalIcon icon = Instantiate(iconPrefab);
            icon.transform.SetParent(flowLayout.transform, false);
            icon.Initialize(goals[i]);
            icons.Add(icon);
        }

        // Width grows by 120 for each goal beyond the first. Three goals add 240, and a single
        // goal keeps the original width.
        area.SetSizeAndDoLayout(new Vector2(area.Size.x + (goals.Count - 1) * 120f, area.Size.y));

        fadePivot.localScale = Vector3.one * 0.001f;
        fadePivot.gameObject.SetActive(false);

        fadeFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
    }

    public void Destroy()
    {
        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].Destroy();
        }
    }

    /// <summary>
    /// Matches by goal reference and returns null when no icon has that goal.
    /// </summary>
    public CollectGoalIcon GetIcon(CollectGoal goal)
    {
        for (int i = 0; i < icons.Count; i++)
        {
            if (icons[i].Goal == goal)
            {
                return icons[i];
            }
        }

        return null;
    }

    public void Step()
    {
        fadeFiber.Step();
    }

    bool visible;
    public bool Visible
    {
        get
        {
            return this.visible;
        }
        // Repeated values are ignored so a running fade is not restarted. Showing activates the
        // pivot first and then scales up. Hiding scales down to 0.001 and then deactivates the
        // pivot. Both fades start from the current scale, so a reversal midway continues smoothly.
        set
        {
            if (visible == value)
            {
                return;
            }

            visible = value;

            if (visible)
            {
                fadePivot.gameObject.SetActive(true);
            }

            fadeFiber.Start(visible ? FiberAnimation.ScaleTransform(fadePivot, fadePivot.localScale, Vector3.one, fadeIn) :
                                      FiberHelper.RunSerial(FiberAnimation.ScaleTransform(fadePivot, fadePivot.localScale, Vector3.one * 0.001f, fadeOut),
                                                            FiberHelper.RunDelayed(0f, () =>
                                                                                   {
                                                                                       fadePivot.gameObject.SetActive(false);
                                                                                   })));
        }
    }

    public bool IsFullyVisible
    {
        get
        {
            // The fiber has terminated once the fade-in has finished.
            return Visible == true && fadeFiber.IsTerminated == true;
        }
    }

    public IEnumerable<Transform> GoalPositions()
    {
        for (int i = 0; i < icons.Count; i++)
        {
            yield return icons[i].transform;
        }
    }
}

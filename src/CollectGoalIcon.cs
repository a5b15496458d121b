using UnityEngine;

/// <summary>
/// One goal in a character's icon area: the piece to collect and how many are left.
/// </summary>
public class CollectGoalIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel amountLabel;

    [SerializeField]
    private GameObject completedMark;

    public CollectGoal Goal { get; private set; }

    public void Initialize(CollectGoal goal)
    {
        Goal = goal;
        icon.SpriteName = goal.GoalType.Id + "/" + goal.Color;
        UpdateLabel(goal.AmountLeft);
    }

    /// <summary>
    /// Shows the amount left, or the completed mark once none is.
    /// </summary>
    public void UpdateLabel(int amountLeft)
    {
        amountLabel.text = amountLeft.ToString();
        amountLabel.gameObject.SetActive(amountLeft > 0);
        completedMark.SetActive(amountLeft <= 0);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}

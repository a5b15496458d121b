using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The results step after a win: the panel with the score, shown until the player goes on with
/// its continue button.
/// </summary>
public class GameViewResult : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private UILabel scoreLabel;

    private bool continued;

    public void Initialize(Camera viewCamera, GameView.GameViewParameters parameters)
    {
        panel.SetActive(false);
    }

    public void Destroy()
    {
        panel.SetActive(false);
    }

    /// <summary>
    /// Shows the session's score, tells resultShown the session's state, and ends when the player
    /// continues.
    /// </summary>
    public IEnumerator Logic(LevelSession session, Action<LevelSession.SessionState> resultShown)
    {
        continued = false;
        scoreLabel.text = session.Points.ToString();
        panel.SetActive(true);
        resultShown(session.State);
        while (!continued)
        {
            yield return null;
        }
        panel.SetActive(false);
    }

    private void ContinueClicked(UIEvent e)
    {
        continued = true;
    }
}

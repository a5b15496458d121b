/*
 * Map dot for one tournament level. It counts as unlocked or completed by comparing its level id
 * with TournamentManager's highest unlocked level. UpdateUI shows the dot's score, its enabled or
 * disabled root and its stars. Setting LevelId refreshes this display at once.
 */
using UnityEngine;

public class TournamentDot : MapDotBase 
{
	public GameObject enabledRoot;
	public GameObject disabledRoot;
	public GameObject completedRoot;
	
	public UILabel nameLabel;
  public MapDotStars stars;
	public UISprite objectiveIcon;

	public Color disabledIconColor;

	private int levelId;

	[Instantiator.SerializeProperty]
	public override int LevelId
	{
		get
		{
			return levelId;
		}
		
		set
		{
			levelId = value;
			
			UpdateUI();
		}
	}
	
	public override bool IsUnlocked
	{
		get
		{
			return (levelId <= TournamentManager.Instance.GetHighestUnlockedLevel());
		}
	}

	public override bool IsCompleted
	{
		get
		{
			// Completed means strictly below the highest unlocked level: with highest 5, level 4
			// is completed, while level 5 is only unlocked.
			return (levelId <= TournamentManager.Instance.GetHighestUnlockedLevel()-1);
		}
	}

	private LevelProxy Level
	{
		get
		{
			return TournamentManager.Instance.GetLevelFromDotId(LevelId);
		}
	}

	public override void Initialize()
	{
		UpdateUI();
	}

	public override void UpdateUI()
	{
		// Returns early outside play mode, so setting LevelId in the editor never queries
		// TournamentManager.
		if (!Application.isPlaying)
			return;

		if(nameLabel!=null)
			nameLabel.text = L.FormatNumber( TournamentManager.Instance.GetScoreForDot(LevelId) );

		enabledRoot.SetActive( IsUnlocked );
		// Mirrors the enabled root, so exactly one of the two roots is active.
		disabledRoot.SetActive( !enabledRoot.activeSelf );

    stars.SetStars(TournamentManager.Instance.GetStarsForDot(LevelId), 0);
	}
}

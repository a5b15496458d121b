/*
 * Shows a level's collect goals as preview icons rendered by a private ECS world, whose render
 * system draws from the entity prefab database. Each goal gets an instantiated icon initialized
 * against that world. The icons are centred in a row, then the world is updated once with zero
 * delta so the entities render.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectGoalPreview : MonoBehaviour 
{
	[SerializeField] private EntityPrefabDatabase database;
	[SerializeField] private GameObject iconPrefab;
	[SerializeField] private float margin;

	private ECS.World world;
	private List<CollectGoalPreviewIcon> icons;
	
	public void Initialize(Level level, LevelDifficulty difficulty)
	{
		icons = new List<CollectGoalPreviewIcon>();
		// The world exists before any icon is made, because each icon is initialized with it.
		world = new ECS.World();
		RenderSystem renderSystem = world.CreateSystem<RenderSystem>();
		renderSystem.Database = database;

		// Create icons
		for(int i = 0; i < level.collectGoals.Count; i++)
		{
			CreateEntityFromCollectGoal(level.collectGoals[i], difficulty);
		}

		AlignIcons();

		world.Update(0f);
	}

	public void CreateEntityFromCollectGoal(Level.CollectGoal collectGoal, LevelDifficulty difficulty)
	{
		GameObject icon = GameObject.Instantiate(iconPrefab) as GameObject;
		// The icon takes this object's layer, keeps its local transform under this parent, and has
		// its scale reset to one.
		icon.SetLayerRecursively(this.gameObject.layer);
		icon.transform.SetParent(this.transform, false);
		icon.transform.localScale = Vector3.one;

        CollectGoalPreviewIcon previewIcon = icon.GetComponent<CollectGoalPreviewIcon>();
        icons.Add(previewIcon);

        previewIcon.Initialize(world, collectGoal, difficulty);
	}

	void AlignIcons()
	{
        Vector2 roadSize = this.GetComponent<UIElement>().Size;

		float width = 0f;

		// Center align icons
		for(int i = 0; i < icons.Count; i++)
		{
			// Each icon contributes its own width plus the margin to the total.
			width += icons[i].GetComponent<UIElement>().Size.x + margin;
		}

		float sectionWidth = width / icons.Count;
		for(int i = 0; i < icons.Count; i++)
		{
			Transform child = icons[i].transform;
			// Every icon is centred in an equal section, whatever its own width. For example, two
			// icons 100 wide with margin 20 give width 240 and sections of 120, placing them at x
			// = −60 and 60.
			child.localPosition = new Vector3(-width * 0.5f + sectionWidth * i + sectionWidth * 0.5f, 0f, 0f);
		}
	}
}

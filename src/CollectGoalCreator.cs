/*
 * Goals that join the world are held in newGoals until the next Step, which turns them into
 * characters in one batch. Goals whose type the database maps to the same character share that
 * character. The new characters are sorted by their database order and laid out again. Clearing
 * the world or destroying the system tears the characters down and drops any goals still waiting,
 * so stale goals never make characters later.
 */
using System.Collections.Generic;
using ECS;
using UnityEngine;

/// <summary>
/// The goal characters above the board: one for each character of the database that the level's
/// goals name, holding those goals. They are made once the goals join the world, set side by
/// side and stepped every frame.
/// </summary>
public class CollectGoalCreator : MonoBehaviourSystem<CollectGoalCreator>
{
    [SerializeField]
    private CollectGoalCharacterDatabase database;

    [SerializeField]
    private float spacing = 260f;

    private readonly List<CollectGoalCharacter> characters = new List<CollectGoalCharacter>();
    /// <summary>
    /// Goals added since the last Step, not yet given a character.
    /// </summary>
    private readonly List<CollectGoal> newGoals = new List<CollectGoal>();

    public List<CollectGoalCharacter> Characters
    {
        get { return characters; }
    }

    public bool HasAntagonist
    {
        get { return characters.Exists(c => c.IsAntagonist); }
    }

    public bool IsAnyCharacterAnimatingCollectGoal
    {
        get { return characters.Exists(c => c.IsAnimatingCollectGoal); }
    }

    protected override void SetComponentTypes(ComponentList components)
    {
        components.Add<CollectGoal>();
    }

    protected override void EntityAdded(Entity e)
    {
        newGoals.Add(e.GetComponent<CollectGoal>());
    }

    protected override void WorldCleared()
    {
        RemoveCharacters();
    }

    protected override void Destroy()
    {
        RemoveCharacters();
    }

    protected override void Step(float dt)
    {
        if (newGoals.Count > 0)
        {
            CreateCharacters();
        }
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].Step();
        }
    }

    /// <summary>
    /// Centres the characters on the goal area, spacing apart.
    /// </summary>
    public void AlignCharacters()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            // The row is centred on zero: with three characters and spacing 260, x is -260, 0 and
            // 260; with two it is -130 and 130.
            characters[i].transform.localPosition = new Vector3((i - (characters.Count - 1) * 0.5f) * spacing, 0f, 0f);
            characters[i].RepositionAnimators();
        }
    }

    private void CreateCharacters()
    {
        var found = new List<CollectGoalCharacterDatabase.Character>();
        // Kept in step with found: goals[i] holds the goals that go to found[i].
        var goals = new List<List<CollectGoal>>();
        for (int i = 0; i < newGoals.Count; i++)
        {
            CollectGoalCharacterDatabase.Character character = database.FindCharacter(newGoals[i].GoalType);
            // A character not seen yet in this batch gets a new slot at the end of both lists.
            int index = found.IndexOf(character);
            if (index < 0)
            {
                found.Add(character);
                goals.Add(new List<CollectGoal>());
                index = found.Count - 1;
            }
            goals[index].Add(newGoals[i]);
        }
        newGoals.Clear();

        for (int i = 0; i < found.Count; i++)
        {
            CollectGoalCharacter character = Instantiate(found[i].characterPrefab, transform, false);
            // The instance takes the creator's layer, so it draws on the same layer as the goal
            // area.
            character.gameObject.SetLayerRecursively(gameObject.layer);
            character.Order = found[i].order;
            character.Initialize(goals[i], found[i]);
            character.CreateAnimators();
            characters.Add(character);
        }
        // Sorting after every batch makes the left-to-right order follow each character's database
        // order, not the order the goals arrived in.
        characters.Sort((a, b) => a.Order.CompareTo(b.Order));
        AlignCharacters();
    }

    private void RemoveCharacters()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            characters[i].Destroy();
            Destroy(characters[i].gameObject);
        }
        characters.Clear();
        // Waiting goals are dropped too, so goals from a cleared world make no characters at the
        // next Step.
        newGoals.Clear();
    }
}

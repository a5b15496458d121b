/*
 * Asset data that lists the goal characters. Each character maps entity types to collect
 * animators, with a default as fallback, and may group other character prefabs as a container.
 * FindCharacter returns the first character whose collect goals list a type, otherwise the last
 * one in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectGoalCharacterDatabase : ScriptableObject
{
    public List<Character> characters;

    [System.Serializable]
    public class CharacterCollectGoal
    {
        public ECS.EntityType EntityType;
        public CollectGoalAnimator CollectAnimation;
    }

    [System.Serializable]
    public class Character
    {
        public string name;
        public int order;
        public CollectGoalCharacter characterPrefab;
        public List<CharacterCollectGoal> collectGoals;
        public CollectGoalAnimator defaultCollectAnimator;

        /// <summary>
        /// The first entry whose type matches and has a non-null animator wins. Entries with a null
        /// animator are skipped in favour of the default.
        /// </summary>
        public CollectGoalAnimator GetAnimator(ECS.EntityType type)
        {
            for (int i = 0; i < collectGoals.Count; i++)
            {
                if(collectGoals[i].EntityType == type && collectGoals[i].CollectAnimation != null)
                {
                    return collectGoals[i].CollectAnimation;
                }
            }

            return this.defaultCollectAnimator;
        }

        /// <summary>
        /// Character prefabs grouped under this entry. A non-empty list makes it a container.
        /// </summary>
        public List<CollectGoalCharacter> containedCharacters;
        public bool IsContainer
        {
            get
            {
                return this.containedCharacters.Count > 0;
            }
        }
        /// <summary>
        /// Matches by prefab reference, either against the contained list or against this entry's
        /// own prefab.
        /// </summary>
        public bool DoesContainCharacter(CollectGoalCharacterDatabase.Character character)
        {
            for (int i = 0; i < this.containedCharacters.Count; i++)
            {
                if (this.containedCharacters[i] == character.characterPrefab)
                {
                    return true;
                }
            }

            return (character.characterPrefab == characterPrefab);
        }
    }

    /// <summary>
    /// List order decides which character wins. Here an entry counts even when its CollectAnimation
    /// is null, unlike in GetAnimator.
    /// </summary>
    public Character FindCharacter(ECS.EntityType type)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            for (int j = 0; j < characters[i].collectGoals.Count; j++)
            {
                if (characters[i].collectGoals[j].EntityType == type)
                {
                    return characters[i];
                }
            }
        }
        return characters[characters.Count - 1];
    }
}

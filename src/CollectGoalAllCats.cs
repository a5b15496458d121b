/*
 * When the linked character reports a collected goal, this pings each box character whose color or
 * entity type matches the collected entity. Once all goals are complete, it pings every box
 * instead, then plays the hit animation. OnEnable subscribes to the event and builds each box's
 * type list from the database, and OnDisable unsubscribes.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CollectGoalAllCats : MonoBehaviour {

    public CollectGoalCharacter character;
    public CollectGoalBoxCharacter[] boxCharacters;
    public CollectGoalCharacterDatabase characterDatabase;
    public AnimationCurve pingCurve;
    public Animation hitAnimation;

    private void OnEnable() {
        character.GoalCollected += CharacterOnGoalCollected;

        for (int i = 0; i < boxCharacters.Length; i++) {

            boxCharacters[i].Initialize(characterDatabase);
        }
    }

    private void OnDisable() {

        character.GoalCollected -= CharacterOnGoalCollected;
    }

    private void CharacterOnGoalCollected(ECS.Entity e, CollectGoal collectGoal) {

        if (!character.AllCollectGoalsCompleted()) {
            for (int i = 0; i < boxCharacters.Length; i++) {

                var box = boxCharacters[i];

                if (box.CollectEntityMatch(e))
                    box.Ping(pingCurve);
            }
        }
        else {

            for (int i = 0; i < boxCharacters.Length; i++) {

                var box = boxCharacters[i];

                box.Ping(pingCurve);
            }
        }

        // The hit animation plays on every collection, whichever branch ran.
        hitAnimation.Play();
    }
}

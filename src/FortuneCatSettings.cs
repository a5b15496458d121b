/*
 * Hands out localized messages without repeats: a shuffled copy of messages is drained from its
 * end and refilled when empty, so each message appears once per cycle.
 */
using System.Collections.Generic;
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/FortuneCatSettings.asset")]
public class FortuneCatSettings : SingletonAsset<FortuneCatSettings>
{
    public string GetRandomMessageLocalized()
    {
        return L.Get(GetRandomMessage());
    }

    private List<string> currentPool = new List<string>();
    public List<string> messages;

    private string GetRandomMessage()
    {
        // messages must hold at least one entry, or the read below uses index -1.
        if (currentPool.Count == 0)
        {
            currentPool = new List<string>(messages);
            currentPool.Shuffle();
        }

        string toReturn = currentPool[currentPool.Count - 1];
        currentPool.RemoveAt(currentPool.Count - 1);
        return toReturn;
    }
}

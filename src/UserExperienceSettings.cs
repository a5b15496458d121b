using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Eases the first levels: up to a level number, no group on the starting board is bigger than
/// its limit.
/// </summary>
public class UserExperienceSettings : ScriptableObject
{
    [Serializable]
    public class MatchGroupLimit
    {
        public int untilLevel;
        public int maxMatchGroupSize;
    }

    public List<MatchGroupLimit> matchGroupLimits = new List<MatchGroupLimit>();

    /// <summary>
    /// The limit of the first entry that reaches the level; 0 (no limit) past them all.
    /// </summary>
    public int FindMaxMatchGroupSize(int humanNumber)
    {
        for (int i = 0; i < matchGroupLimits.Count; i++)
        {
            if (humanNumber <= matchGroupLimits[i].untilLevel)
            {
                return matchGroupLimits[i].maxMatchGroupSize;
            }
        }
        return 0;
    }
}

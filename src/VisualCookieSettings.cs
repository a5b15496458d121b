/*
 * Asset that picks a sprite name from a color and a group size.
 */
using UnityEngine;

public class VisualCookieSettings : ScriptableObject {
    [System.Serializable]
    public class ColorGroup {
        public string[] spriteNames = new string[4];
    }

    /// <summary>
    /// Returns the index of the first threshold the size meets, so thresholds must run largest
    /// first. With {10, 7, 5, 0}, a size of 6 gives 2, and a size below all thresholds falls back
    /// to the last index.
    /// </summary>
    private int GetGroupSizeIndex(int groupSize) {
        for (int i=0; i<groupSizeToIndex.Length; i++) {
            if(groupSize >= groupSizeToIndex[i]) {
                return i;
            }
        }

        return groupSizeToIndex.Length-1;
    }

    public string GetSpriteName(Colorable.ColorType color, int groupSize) {
        int groupSizeIndex = GetGroupSizeIndex(groupSize);
        return colorGroups[(int)color].spriteNames[groupSizeIndex];
    }

    public int[] groupSizeToIndex = new int[4];
    public ColorGroup[] colorGroups = new ColorGroup[6];
}

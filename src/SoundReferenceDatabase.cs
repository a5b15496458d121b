/*
 * Finds a SoundReference by comparing a name with this object's direct children. It returns the
 * first matching child's component, or null when no child matches.
 */
using UnityEngine;

public class SoundReferenceDatabase : MonoBehaviour {

    public SoundReference GetSound(string soundName)
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform tr = transform.GetChild(i);
            if(soundName == tr.name)
            {
                return tr.gameObject.GetComponent<SoundReference>();
            }
        }
        return null;
    }
}

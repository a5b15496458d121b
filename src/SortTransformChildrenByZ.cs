/*
 * Assigns renderer sorting orders by depth, in edit mode too, each time the component is enabled.
 * It gathers this object's hierarchy, including inactive objects, plus each additional transform
 * and its descendants, then sorts them by world z. Each transform's MeshRenderer, or else its
 * ParticleSystemRenderer, gets the transform's index in that sorted list.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class SortTransformChildrenByZ : MonoBehaviour {

    [SerializeField]
    Transform[] additionalTransforms = null;

    public bool update = false;

	/// <summary>
	/// One scratch list is shared by every instance, so CalculateOrdering clears it before filling
	/// it.
	/// </summary>
	static List<Transform> transforms = new List<Transform>();

	void OnEnable()
    {
        CalculateOrdering();
    }


    public void CalculateOrdering()
    {

        transforms.Clear();
        // The results include this transform itself, not just its children.
        transform.GetComponentsInChildren<Transform>(true, transforms);
        List<Transform> components = new List<Transform>();
        for (int i = 0; i < additionalTransforms.Length; i++)
        {
            Transform addT = additionalTransforms[i];
            transforms.Add(addT);
            if (addT.childCount > 0)
            {
                components.Clear();
                addT.GetComponentsInChildren<Transform>(true, components);
                transforms.AddRange(components);
            }
        }

        // Sorts by descending z, so the farthest object gets order 0 and draws first: z values 5,
        // 2, -1 become orders 0, 1, 2.
        transforms.Sort((a,b) => { return (b.position.z.CompareTo(a.position.z)); });

        // The index counts every transform, renderer or not, so orders can have gaps. A transform
        // listed twice keeps its later index.
        for (int i = 0; i < transforms.Count; i++)
        {
            MeshRenderer mr = transforms[i].GetComponent<MeshRenderer>();
            if(mr!=null)
            {
                mr.sortingOrder = i;
            } else
            {
                ParticleSystemRenderer psr = transforms[i].GetComponent<ParticleSystemRenderer>();
                if (psr != null)
                {
                    psr.sortingOrder = i;
                }
            }

        }


    }

}

/*
 * After the base instantiator creates the prefab instance, this picks a random name from
 * animationChoices for the instance's SkeletonAnimation. In play mode it plays that animation on
 * track 0 with the loop setting. In the editor it only sets AnimationName.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UniRx;

public class SpineInstantiator : Instantiator {

    [SerializeField]
    List<string> animationChoices;

    [SerializeField]
    bool loop;

    public override void CreateInstance()
    {
        base.CreateInstance();

        if(prefab != null)
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count
            // - 1.
            int index = Random.Range(0, animationChoices.Count);

            SkeletonAnimation skeletonAnimation = GetInstance<SkeletonAnimation>();
            if(Application.isPlaying)
            {
                skeletonAnimation.PlayAnimation(0, animationChoices[index], loop, false);
            } else
            {
                skeletonAnimation.AnimationName = animationChoices[index];
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

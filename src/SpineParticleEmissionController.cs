/*
 * Switches emission on or off for a set of particle systems when named Spine events fire on
 * animation track 0. Update subscribes the handler to whatever entry is current on track 0. The
 * handler matches the event name against StartEvent and EndEvent, then unsubscribes from the
 * current entry. StartEmission and StopEmission are public, so they can also be called directly.
 */
using UnityEngine;

using Spine;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class SpineParticleEmissionController : MonoBehaviour
{
    public ParticleSystem[] diggingParticleEffects;

    public SkeletonAnimation spine;

    public string StartEvent;
    public string EndEvent;

    private void Update()
    {
        if(spine != null && spine.state != null)
        {
            var track = spine.state.GetCurrent(0);
            if(track != null)
            {
                // Subscribes to track 0's current entry once, however many frames it plays.
                // TrackOnEvent unsubscribes after the next event.
                track.Event -= TrackOnEvent;
                track.Event += TrackOnEvent;
            }
        }
    }

    private void TrackOnEvent(Spine.AnimationState state, int trackIndex, Spine.Event _event)
    {
        // If StartEvent and EndEvent hold the same name, only emission start ever runs.
        if (_event.Data.Name == StartEvent)
        {
            StartEmission();
        }
        else if(_event.Data.Name == EndEvent)
        {
            StopEmission();
        }

        // Re-reads track 0, so the handler is removed from whichever entry is current now.
        var track = spine.state.GetCurrent(0);
        if (track != null)
        {
            track.Event -= TrackOnEvent;
        }
    }


    public void StartEmission()
    {
        for(int i = 0; i < diggingParticleEffects.Length; i++)
        {
            // The emission module is a struct, but setting enabled on this copy still changes the
            // particle system.
            var emitter = diggingParticleEffects[i].emission;
            emitter.enabled = true;
        }
    }

    public void StopEmission()
    {
        for (int i = 0; i < diggingParticleEffects.Length; i++)
        {
            var emitter = diggingParticleEffects[i].emission;
            emitter.enabled = false;
        }
    }
}

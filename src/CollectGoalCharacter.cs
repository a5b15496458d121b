/*
 * Runs one goal character. It owns an icon area built from its goals and one animator instance for
 * each distinct animator prefab. It also owns two manual fibers, one for the jump-away sequence
 * and one for idle looping, and nothing advances until the owner calls Step. Initialize must run
 * before CreateAnimators, and CreateAnimators before Step, Destroy, JumpUp or the animator
 * queries, because those read the animators list without a null check. Animators report finished
 * goals back through AnimatorGoalCompleted, which hides the icons and raises GoalCompleted once
 * every goal is complete. Spine playback always uses track 0.
 */
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using VelviNia.Validation;

public class CollectGoalCharacter : MonoBehaviour
{
    [SerializeField] private bool isAntagonist;
    [SerializeField] private float walkSpeed;
    [SerializeField] private float walkHeight;
    [SerializeField] private float walkJumpSpeed;
    [SerializeField] private Transform characterPivot;
    [SerializeField] private UIInstantiator iconAreaInstantiator;
    [SerializeField, OptionalSerializedField] private SkeletonAnimation spine;
    [SerializeField] private string idleAnimation;
    [SerializeField] private string reactionAnimation;
    [SerializeField] private string antagonistCompletedAnimation;
    [SerializeField] private string antagonistExitedAnimation;
    [SerializeField] private string[] idleBreakAnimations;
    [SerializeField] private Animation jumpAnimation;
    [SerializeField, OptionalSerializedField] private GameObject shadow;
    [SerializeField, OptionalSerializedField] private SoundReference reactionAnimationSound;
    [SerializeField, OptionalSerializedField] private SoundReference jumpAwaySound;

    /// <summary>
    /// Runs the sequence started by JumpUp. The manual bucket means it advances only inside Step.
    /// </summary>
    private Fibers.Fiber fiber;
    private CollectGoalIconArea iconArea;
    private List<CollectGoalAnimator> animators;
    /// <summary>
    /// Runs IdleLogic, started by PlayIdleAnimation. PlayClampedAnim terminates it so idle does not
    /// overwrite the clamped clip.
    /// </summary>
    private Fibers.Fiber idleFiber;
    private CollectGoalCharacterDatabase.Character collectGoalCharacter;

    public List<CollectGoal> Goals { get; private set; }
    public int Order { get; set; }

    public event Action<CollectGoalCharacter> GoalCompleted;
    public event Action Initialized;
    public event Action Destroyed;

    public event Action<ECS.Entity, CollectGoal> GoalCollected;
    public event Action<string> AnimationStarted;

    /// <summary>
    /// The icon area is set up before any animator exists, because CreateAnimators later pairs each
    /// goal with its icon through iconArea.GetIcon. Idle starts right away with no delay, and
    /// Initialized is raised only after goals and character data are stored.
    /// </summary>
    public void Initialize(List<CollectGoal> goals, CollectGoalCharacterDatabase.Character collectGoalCharacter)
    {
        iconArea = iconAreaInstantiator.GetInstance<CollectGoalIconArea>();
        iconArea.Initialize(goals);

        fiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
        idleFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
        PlayIdleAnimation();

        Goals = goals;
        this.collectGoalCharacter = collectGoalCharacter;

        if (Initialized != null)
        {
            Initialized();
        }
    }

    /// <summary>
    /// Reuses the goals and character stored by Initialize, so it must come after that call.
    /// </summary>
    public void CreateAnimators()
    {
        CreateAnimators(Goals, collectGoalCharacter);
    }

    /// <summary>
    /// Tears down each animator in three steps: its own Destroy, then unsubscribing from its
    /// completion event, then destroying its GameObject. The list is cleared before Destroyed is
    /// raised.
    /// </summary>
    public void Destroy()
    {
        fiber.Terminate();
        iconArea.Destroy();

        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].Destroy();
            animators[i].GoalCompleted -= AnimatorGoalCompleted;
            Destroy(animators[i].gameObject);
        }
        animators.Clear();

        if (Destroyed != null)
        {
            Destroyed();
        }
    }

    /// <summary>
    /// Advances, in order, the idle fiber, the jump fiber, every animator and finally the icon
    /// fade.
    /// </summary>
    public void Step()
    {
        if(idleFiber != null)
        {
            idleFiber.Step();
        }
        fiber.Step();

        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].Step();
        }
        iconArea.Step();
    }

    public void JumpUp(Vector3 target)
    {
        fiber.Start(AnimateJumpUp(target));
    }

    /// <summary>
    /// Waits until no animator is mid-collect. With Spine present, it then waits frame by frame
    /// until track 0 is empty, already idle, or within 0.1 seconds of its end time. For example, a
    /// clip with endTime 1.5 lets the jump start once its time passes 1.4.
    /// </summary>
    IEnumerator AnimateJumpUp(Vector3 target)
    {
        while(AnyAnimatorAnimatingCollectGoal())
        {
            yield return null;
        }
        
        if(spine)
        {
            // The yield comes first in the loop, so at least one frame passes before the track is
            // checked.
            while(true)
            {
                yield return null;
                Spine.TrackEntry anim = spine.state.GetCurrent(0);

                if(anim == null)
                {
                    break;
                }
                if(anim.Animation.name == idleAnimation)
                {
                    break;
                }
                if(anim.time > anim.endTime - 0.1)
                {
                    break;
                }
            }
        }

        // Plays idle once at normal speed without scheduling the idle fiber to take over.
        PlayAnimation(idleAnimation, 1f, false);

        if (jumpAnimation != null)
        {
            jumpAnimation.Play();
        }
        if (jumpAwaySound != null)
        {
            jumpAwaySound.Play();
        }

        // Set only at the end of the sequence, after the jump clip and sound have been started.
        HasJumpedAway = true;
    }

    public bool HasJumpedAway { get; private set; }

    public bool IsAnimatingCollectGoal
    {
        get
        {
            for (int i = 0; i < animators.Count; i++)
            {
                if (animators[i].IsAnimatingCollectGoal)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Goals that map to the same animator prefab share one instance, keyed by the prefab's
    /// instance ID. For example, if goals A and B both fall back to the default animator, one
    /// instance is created and both goals are added to it, each with its own icon.
    /// </summary>
    void CreateAnimators(List<CollectGoal> goals, CollectGoalCharacterDatabase.Character collectGoalCharacter)
    {
        animators = new List<CollectGoalAnimator>();

        Dictionary<int, CollectGoalAnimator> animatorsUsed = new Dictionary<int, CollectGoalAnimator>();
        for (int i = 0; i < goals.Count; i++)
        {
            CollectGoalAnimator animator = collectGoalCharacter.GetAnimator(goals[i].GoalType);

            CollectGoalAnimator animatorCreated;
            if (animatorsUsed.TryGetValue(animator.GetInstanceID(), out animatorCreated) == false)
            {
                animatorCreated = Instantiate(animator);
                animators.Add(animatorCreated);
                // Each new instance is placed at the character and put on its layer so it renders
                // with the character.
                animatorCreated.transform.position = transform.position;
                animatorCreated.gameObject.SetLayerRecursively(this.gameObject.layer);
                animatorCreated.Initialize(this);
                animatorCreated.GoalCompleted += AnimatorGoalCompleted;
                animatorsUsed.Add(animator.GetInstanceID(), animatorCreated);
            }

            // The icon area was built from the same goal list, so every goal has an icon here.
            animatorCreated.AddGoal(goals[i], iconArea.GetIcon(goals[i]));
        }
    }

    /// <summary>
    /// The null check allows this to be called before CreateAnimators has run.
    /// </summary>
    public void RepositionAnimators()
    {
        if(animators == null)
        {
            return;
        }

        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].transform.position = transform.position;
        }
    }

    /// <summary>
    /// An empty goal list counts as all completed.
    /// </summary>
    public bool AllCollectGoalsCompleted()
    {
        for (int i = 0; i < Goals.Count; i++)
        {
            if (Goals[i].IsComplete == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks every goal of the character, not just the reporting animator's, so GoalCompleted
    /// waits until all animators are done.
    /// </summary>
    void AnimatorGoalCompleted(CollectGoalAnimator collectGoalAnimator)
    {
        if (AllCollectGoalsCompleted())
        {
            iconArea.Visible = false;
            if (GoalCompleted != null)
            {
                GoalCompleted(this);
            }
        }
    }

    public bool AnyAnimatorAnimatingCollectGoal()
    {
        for (int i = 0; i < animators.Count; i++)
        {
            if (animators[i].IsAnimatingCollectGoal)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets the clip non-looping on track 0 at the given speed. When returning to idle, the delay
    /// is (endTime − DefaultMix) / timeScale, so idle begins blending as the clip ends. For
    /// example, endTime 2, mix 0.2 and timeScale 2 give 0.9 seconds. AnimationStarted fires even
    /// without the return to idle, but not when there is no Spine.
    /// </summary>
    public void PlayAnimation(string anim, float timeScale = 1f, bool goBackToIdle = true)
    {
        if(spine == null)
        {
            return;
        }

        Spine.TrackEntry track = spine.state.SetAnimation(0, anim, false);
        track.timeScale = timeScale;

        if (goBackToIdle)
        {
            float idleDelay = track.endTime - spine.AnimationState.Data.DefaultMix;
            idleDelay = idleDelay / timeScale;
            
            PlayIdleAnimation(idleDelay);
        }
        if (AnimationStarted != null)
        {
            AnimationStarted(anim);
        }
    }

    /// <summary>
    /// Either queues the clip after the delay or replaces the current one at once. It then stops
    /// the idle fiber, so nothing brings idle back until PlayIdleAnimation or PlayAnimation is
    /// called.
    /// </summary>
    public void PlayClampedAnim(string anim, float delay = 0f)
    {
        if(spine == null)
        {
            return;
        }

        if(delay > 0f)
        {
            spine.state.AddAnimation(0, anim, false, delay);
        }
        else
        {
            spine.state.SetAnimation(0, anim, false);
        }

        idleFiber.Terminate();
    }

    /// <summary>
    /// Does nothing when no completed animation or no Spine component is set. If an exit
    /// animation is set, it is queued after the delay, and idle resumes once the exit has played.
    /// </summary>
    public void PlayAntagonistCompletedAnimation(float delayBeforeExit)
    {
        if(string.IsNullOrEmpty(this.antagonistCompletedAnimation) || spine == null)
        {
            return;
        }

        if(string.IsNullOrEmpty(this.antagonistExitedAnimation) == false)
        {
            spine.state.SetAnimation(0, this.antagonistCompletedAnimation, false);
            // The exit is queued with the default mix subtracted from the delay, so its blend
            // finishes at delayBeforeExit.
            Spine.TrackEntry track = spine.state.AddAnimation(0, this.antagonistExitedAnimation, false, delayBeforeExit - spine.AnimationState.Data.DefaultMix);
            // The idle delay adds the exit clip's length to that offset. With delayBeforeExit 3,
            // mix 0.2 and exit endTime 1, idle starts after 3.8 seconds.
            PlayIdleAnimation(delayBeforeExit - spine.AnimationState.Data.DefaultMix + track.endTime);
        }
        else
        {
            // Without an exit clip, delayBeforeExit is unused and the completed clip returns to
            // idle in the usual way.
            PlayAnimation(this.antagonistCompletedAnimation);
        }
    }

    public void PlayIdleAnimation(float delay = 0f)
    {
        idleFiber.Start(IdleLogic(delay));
    }
    /// <summary>
    /// Yields the icon transforms in goal order.
    /// </summary>
    public IEnumerable<Transform> GoalPositions()
    {
        return iconArea.GoalPositions();
    }

    /// <summary>
    /// True only once the icons are shown and their fade-in has finished.
    /// </summary>
    public bool IsGoalFullyVisible
    {
        get
        {
            return iconArea.IsFullyVisible;
        }
    }

    public SkeletonAnimation Spine
    {
        get
        {
            return spine;
        }
    }

    public bool IsAntagonist
    {
        get
        {
            return isAntagonist;
        }
    }

    /// <summary>
    /// The sound plays even without Spine, because PlayAnimation then returns silently.
    /// </summary>
    public void PlayReactionAnimation()
    {
        if(string.IsNullOrEmpty(this.reactionAnimation))
        {
            return;
        }
        PlayAnimation(this.reactionAnimation);

        if (this.reactionAnimationSound != null)
        {
            this.reactionAnimationSound.Play();
        }
    }

    public bool GoalsVisible
    {
        get
        {
            return iconArea.Visible;
        }
        set
        {
            iconArea.Visible = value;
        }
    }

    /// <summary>
    /// Returns the current track's endTime in animation seconds, unscaled by timeScale. Returns 0
    /// when there is no Spine or no current track.
    /// </summary>
    public float CurrentAnimationLength
    {
        get
        {
            if(spine == null)
            {
                return 0f;
            }

            Spine.TrackEntry track = spine.state.GetCurrent(0);
            if(track == null)
            {
                return 0f;
            }

            return track.endTime;
        }
    }

    /// <summary>
    /// Sets idle looping. With no break clips it stops there and the looping idle stays. Otherwise
    /// it waits a random 1–10 seconds, plays one random break clip once, waits its length minus the
    /// mix, and then sets idle again. The integer Random.Range excludes its upper bound, so every
    /// index is valid.
    /// </summary>
    IEnumerator IdleLogic(float delay)
    {
        if(spine == null)
        {
            yield break;
        }
        if(delay > 0f)
        {
            yield return FiberHelper.Wait(delay);
        }

        while (true)
        {
            spine.state.SetAnimation(0, idleAnimation, true);

            if(idleBreakAnimations == null || idleBreakAnimations.Length == 0)
            {
                break;
            }

            yield return FiberHelper.Wait(UnityEngine.Random.Range(1f, 10f));
            Spine.TrackEntry track = spine.state.SetAnimation(0, idleBreakAnimations[UnityEngine.Random.Range(0, idleBreakAnimations.Length)], false);
            yield return FiberHelper.Wait(track.endTime - spine.AnimationState.Data.DefaultMix);
        }

    }

    /// <summary>
    /// Lets animators raise GoalCollected through the character's event.
    /// </summary>
    public void InvokeCollectGoalCollected(ECS.Entity e, CollectGoal goal)
    {
        if(GoalCollected != null)
        {
            GoalCollected(e, goal);
        }
    }

    /// <summary>
    /// Calls back only for animators that are of type T, skipping the rest.
    /// </summary>
    public void IterateAnimators<T>(Action<T> callback) where T : CollectGoalAnimator
    {
        for (int i = 0; i < animators.Count; i++)
        {
            T castedAnimator = animators[i] as T;
            if(castedAnimator != null)
            {
                callback(castedAnimator);
            }
        }
    }

    /// <summary>
    /// Clearing the reference makes AnimateJumpUp skip the jump clip, while the jump sound still
    /// plays.
    /// </summary>
    public void DisableJumpAnimation()
    {
        this.jumpAnimation = null;
    }

    public void DisableCharacterShadow()
    {
        if(shadow)
        {
            shadow.SetActive(false);
        }
    }
}

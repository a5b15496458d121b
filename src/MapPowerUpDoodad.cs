using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Teaser box on the map that hides a booster or feature behind a question-mark slab until it
/// unlocks, then shows its character and objects.
/// </summary>
public class MapPowerUpDoodad : MonoBehaviour
{
    public enum UnlockType { Booster, Feature }
    public enum AnimateInFromDirection { None, Left, Right }

    public string idleAnimation = "idle";
    public UnlockType unlockType = UnlockType.Booster;
    public FeatureType featureType;

    public Transform questionMarkSlab;
    public Transform speechBubble;

    public UILabel titleLable;
    public UILabel bodyLabel;
    public UILabel levelRequirementLabel;

    public SkeletonAnimation character;
    public GameObject characterPivot;
    public List<SkeletonAnimation> animations;

    public List<GameObject> objectsToReveal;
    public GameObject objectPivot;
    public ParticleEffect poof;
    public AnimateInFromDirection flyInFrom = AnimateInFromDirection.None;

    public bool playRandomAnimation = true;

    private const float MAX_MAP_X_VALUE = 160f;
    private bool playIdleAnimation = true;
    private bool canInteractWithDoodads = false;
    private Fibers.Fiber fiber = new Fibers.Fiber();

    void Start()
    {
        // The Speech Bubble is a child of each box, so that it can be made visible with the box.
        // When the speech bubble expands there is the possibility that it will be rendered
        // outside of the map's boundaries, so I'm bounding the lateral movement of the bubble.
        var bubblePos = speechBubble.transform.position;
        // Clamped to -160..160 in world X; a bubble at x = 175 is moved to 160.
        bubblePos.x = Mathf.Clamp(bubblePos.x, -MAX_MAP_X_VALUE, MAX_MAP_X_VALUE);
        speechBubble.transform.position = bubblePos;

        // Grey matches the colour each blink in PlayUnlockAnimation starts from.
        questionMarkSlab.GetComponent<UITextureQuad>().Color = Color.grey;

        // Make sure there is an idle animation to play
        if (character.skeleton.Data.FindAnimation(idleAnimation) == null)
            idleAnimation = character.AnimationName;

        // Start listening for game events
        if (Application.isPlaying)
            GameEventManager.Instance.OnGameEvent += HandleGameEvent;

        // Default state first hides revealed objects and the bubble, then the unlock check may
        // show them.
        SetBubbleText();
        SetDefaultState();
        DoMapViewEnteredCheck();
    }

    void OnDestroy()
    {
        // Runs even outside play mode, where Start never subscribed; removing a handler that was
        // never added has no effect.
        GameEventManager.Instance.OnGameEvent -= HandleGameEvent;

        fiber.Terminate();
    }

    /// <summary>
    /// Listens for game events.
    /// </summary>
    private void HandleGameEvent(GameEvent e)
    {
    }

    private void OnClicked(UIEvent e)
    {
        if (canInteractWithDoodads)
        {
            PlayRandomAnimation();
        }
        else
        {
            // A bubble already showing is not restarted by repeated taps; the next tap works once
            // ShowBubble ends.
            if (fiber.IsTerminated)
            {
                fiber.Start(ShowBubble());
            }
        }
    }

    /// <summary>
    /// Responds to game event that may or will unlock a booster/game feature
    /// </summary>
    private void DoMapViewEnteredCheck()
    {
        if (unlockType == UnlockType.Booster)
            DoBoosterCheck(false);
        else
            DoFeatureCheck(false);
    }

    private void DoBoosterCheck(bool fromUnlockEvent = true)
    {
        //Used to determine the state of the instance.
        bool isUnlocked = false;

        //Used to determine if the unlock animation should be played.
        bool shouldAnimate = false;

        // Boosters share one flag, so every booster box unlocks together.
        bool isBoosterUnlocked = SynetroPlayerPrefs.GetBool("MapUnlockedBooster");
        if (isBoosterUnlocked)
        {
            isUnlocked = true;
            shouldAnimate = false;
        }
        else if (fromUnlockEvent && isUnlocked)
        {
            shouldAnimate = true;
        }

        ToggleUnlockedStatus(isUnlocked, shouldAnimate);
    }

    private void DoFeatureCheck(bool fromUnlockEvent = true)
    {
        //Used to determine the state of the instance.
        bool isUnlocked = false;

        //Used to determine if the unlock animation should be played.
        bool shouldAnimate = false;

        // The key includes the enum name, so each feature type keeps its own unlocked flag.
        bool isFeatureUnlocked = SynetroPlayerPrefs.GetBool("MapUnlockedFeature" + featureType, false);
        if (isFeatureUnlocked)
        {
            isUnlocked = true;
            shouldAnimate = false; //Has already been unlocked in this session.
        }
        else if (fromUnlockEvent && isUnlocked)
        {
            shouldAnimate = true; //Feature is unlocked since last session, but hasn't been unlocked yet.
        }

        ToggleUnlockedStatus(isUnlocked, shouldAnimate);
    }

    private void ToggleUnlockedStatus(bool isUnlocked, bool playUnlockAnimation)
    {
        if (isUnlocked)
        {
            if (playUnlockAnimation)
                fiber.Start(PlayUnlockAnimation());
            else
            {
                // The unlocked state is set at once here, with no blink or fly-in.
                questionMarkSlab.gameObject.SetActive(!isUnlocked);

                objectsToReveal.ForEach(o => o.SetActive(isUnlocked));

                canInteractWithDoodads = isUnlocked;
                speechBubble.gameObject.SetActive(false);

                PlayRandomAnimation();

                if (character.GetComponent<HoverAnimation>())
                {
                    //At this point the character finished flying in, so start the idle animation (bobbing!)
                    character.GetComponent<HoverAnimation>().amplitude = UnityEngine.Random.Range(8f, 12f);
                    character.GetComponent<HoverAnimation>().frequency = UnityEngine.Random.Range(2f, 6f);
                }
            }
        }
    }

    private void SetBubbleText()
    {
        string titleType = string.Empty;
        if (unlockType == UnlockType.Booster)
            titleType = L.Get("Unlock Booster");
        else
            titleType = L.Get("Unlock Feature");

        titleLable.text = titleType;
        bodyLabel.text = L.Get("Complete Level");
        if (unlockType != UnlockType.Booster)
        {
            // Shows the unlock level minus one, the level to complete: unlock level 12 shows "11".
            // Booster boxes leave this label unchanged.
            levelRequirementLabel.text = (GameFeaturesManager.GetUnlockLevelForGameFeature(featureType) - 1).ToString();
        }
    }

    private void SetDefaultState()
    {
        questionMarkSlab.gameObject.SetActive(true);

        objectsToReveal.ForEach(o => o.SetActive(false));

        canInteractWithDoodads = false;
        speechBubble.gameObject.SetActive(false);
    }

    /// <summary>
    /// Show the doodad as unlocked
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayUnlockAnimation()
    {
        // Disable clicks while playing this animation
        UICamera.DisableInput();

        // Blink the question mark. End with a white flash.
        int nrOfBlinks = 5;
        // Each blink runs half the current duration, which drops by 0.15 each time: 0.5, 0.425,
        // 0.35, 0.275, 0.2 seconds, about 1.75 s in all.
        float blinkDuration = 1.0f;
        UITextureQuad texture = questionMarkSlab.GetComponent<UITextureQuad>();
        for (int i = 0; i < nrOfBlinks; ++i)
        {
            yield return FiberAnimation.Animate(0.5f * blinkDuration,
                                                 null,
                                                 (float t) => { texture.Color = Color.Lerp(Color.gray, Color.white, t); });
            blinkDuration -= 0.15f;
        }

        questionMarkSlab.gameObject.SetActive(false);
        if (objectPivot)
            objectPivot.SetActive(true);

        canInteractWithDoodads = true;
        speechBubble.gameObject.SetActive(false);

        if (objectPivot)
        {
            // Set to zero before the scale so the pivot does not show at full size for a frame
            // after being enabled.
            objectPivot.transform.localScale = Vector3.zero;
            yield return FiberAnimation.ScaleTransform(objectPivot.transform, Vector3.zero, Vector3.one, SingletonAsset<CurvesDatabase>.Instance.viewSlideIn, 0.5f);
        }

        if (character)
        {
            character.gameObject.SetActive(true);
            if (playIdleAnimation)
                character.state.SetAnimation(0, idleAnimation, true);

            switch (flyInFrom)
            {
                case AnimateInFromDirection.Left:
                case AnimateInFromDirection.Right:
                    int flyInModifier = flyInFrom == AnimateInFromDirection.Left ? -1 : 1;
                    Vector3 targetPos = characterPivot.transform.localPosition;
                    if (character.GetComponent<HoverAnimation>())
                    {
                        // Hover is zeroed so it does not add to the flight, then restarted with
                        // random values once the character has arrived.
                        character.GetComponent<HoverAnimation>().amplitude = 0;
                        character.GetComponent<HoverAnimation>().frequency = 0;
                    }
                    // Starts a screen width plus 200 beyond the side: with Screen.width 1080 a
                    // Left fly-in starts at x = -1280 and ends at the stored local position.
                    yield return FiberAnimation.MoveLocalTransform(characterPivot.transform, new Vector3(Screen.width * flyInModifier + 200 * flyInModifier, targetPos.y, targetPos.z), targetPos);

                    PlayRandomAnimation(); //The flying Animation

                    if (character.GetComponent<HoverAnimation>())
                    {
                        //At this point the character finished flying in, so start the idle animation (bobbing!)
                        character.GetComponent<HoverAnimation>().amplitude = UnityEngine.Random.Range(8f, 12f);
                        character.GetComponent<HoverAnimation>().frequency = UnityEngine.Random.Range(2f, 6f);
                    }
                    break;

                default:
                    break;
            }
        }

        // Input, disabled at the start, is enabled again only here after the whole sequence.
        UICamera.EnableInput();
    }

    private void PlayRandomAnimation()
    {
        if (playRandomAnimation)
        {
            List<string> animationList = new List<string>();

            foreach (var animation in character.skeleton.Data.Animations)
            {
                // The idle animation is left out so a tap always plays something else; with only
                // idle present, nothing is set and only idle is queued.
                if (animation.Name != idleAnimation)
                {
                    animationList.Add(animation.Name);
                }
            }

            if (character)
            {
                if (animationList.Count > 0)
                    character.state.SetAnimation(0, animationList[UnityEngine.Random.Range(0, animationList.Count)], false);

                // Queued after the one-shot animation with loop on, so the character returns to
                // idle when it ends.
                if (playIdleAnimation)
                    character.state.AddAnimation(0, idleAnimation, true, 0f);
            }
        }
    }

    private IEnumerator ShowBubble()
    {
        // Registered first so the bubble is hidden however the fiber ends, including when it is
        // terminated midway.
        yield return new Fibers.Fiber.OnExit(() => { speechBubble.gameObject.SetActive(false); });

        speechBubble.gameObject.SetActive(true);
        yield return FiberAnimation.ScaleTransform(speechBubble, Vector3.zero, Vector3.one, SingletonAsset<CurvesDatabase>.Instance.viewScaleIn);
        // The bubble stays for 3 s between scaling in and a 0.2 s scale-out.
        yield return FiberHelper.Wait(3.0f);
        yield return FiberAnimation.ScaleTransform(speechBubble, Vector3.one, Vector3.zero, SingletonAsset<CurvesDatabase>.Instance.viewSlideOut, 0.2f);
    }
}

/*
 * Drives a character's legacy Animation component and face, keeping core animations apart from
 * random idle fidgets. PlayAnim and DoIdleAnim each raise a counter and start a CheckUpdate
 * coroutine that polls until the state stops. It then calls OnAnimEnded or OnIdleAnimEnded, which
 * lower the count, cross-fade back to the base pose and may schedule the next idle through Invoke.
 * Idle and victory clip lists are static per character id and are built by InitAnims, which must
 * run before idles or victory clips are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// Supplies the face and sound manager used for every expression change and idle sound.
    /// </summary>
    public BMonkey character;
    /// <summary>
    /// Index into the static per-character arrays, so it must be 0 to 4; set by InitAnims.
    /// </summary>
    [HideInInspector]
    public int characterId;

    /// <summary>
    /// Set only by EnableIdles and DisableIdles; when false, ended animations schedule no new idle.
    /// </summary>
    private bool isIdleAnimsEnabled = false;
    /// <summary>
    /// Core animations started by PlayAnim that CheckUpdate has not yet seen stop; each call adds
    /// one and its own coroutine removes one.
    /// </summary>
    [HideInInspector]
    public int animationCount = 0;
    [HideInInspector]
    public int idleAnimationCount = 0;
    /// <summary>
    /// When false, a finished core animation leaves the pose alone: no cross-fade back, no idle
    /// scheduling, no post-animation expression.
    /// </summary>
    [HideInInspector]
    public bool isReturnToIdle = true;
    /// <summary>
    /// Set by AddVictoryAnim and cleared each time DoIdleAnim starts a new idle.
    /// </summary>
    private bool isCancelEndIdle = false;
    /// <summary>
    /// Flipped by the IdleSitDown and SittingIdle_GetUp idles; picks the base pose in DoIdle and
    /// the list DoIdleAnim draws from.
    /// </summary>
    private bool isSittingDown;
    /// <summary>
    /// Held back until an idle ends with no core animation running, then cleared.
    /// </summary>
    private MonkeyFaceExpression nextIdleExpression;
    /// <summary>
    /// Applied when a core animation ends and both counts are zero; if null, the face look is reset
    /// instead.
    /// </summary>
    public MonkeyFaceExpression postAnimExpression;
    public MonkeySoundManager soundManager;
    [HideInInspector]
    public string currentAnim = string.Empty;

    /// <summary>
    /// Indexed by character id and shared by every manager with that id; with five slots, an id
    /// above 4 throws.
    /// </summary>
    static private List<string>[] idleAnims = new List<string>[5];
    static private List<string>[] sittingIdleAnims = new List<string>[5];
    static private List<string>[] victoryAnims = new List<string>[5];
    static private bool[] isInitAnims = new bool[5];

    static public void ResetAnimsFlags()
    {
        // Only clears the flags, so the next InitAnims for each id builds fresh lists; victory
        // clips already on a component are not re-added, because AddVictoryAnim skips names the
        // component already has.
        isInitAnims = new bool[5];
    }

    /// <summary>
    /// Sorts this object's clips into the shared idle and sitting-idle lists the first time the
    /// character id is seen. Every clip except "Idle", "Sitting_Idle" and "Shuffle" is set to play
    /// once, so that CheckUpdate can detect its end.
    /// </summary>
    public void InitAnims(int characterId)
    {
        // Stored even when the id was already scanned, so later managers with the same id still
        // index the shared lists.
        this.characterId = characterId;

        if (!isInitAnims[characterId])
        {
            idleAnims[characterId] = new List<string>();
            sittingIdleAnims[characterId] = new List<string>();
            victoryAnims[characterId] = new List<string>();

            foreach (AnimationState animState in animation)
            {
                AnimationClip clip = animState.clip;

                // "Idle", the sitting base pose "Sitting_Idle" and "Shuffle" keep their own wrap mode
                // and are never chosen at random. A name like "SittingIdle_x" does not start with
                // "Idle", so it lands in the sitting list.
                if (animState.name != "Idle" && animState.name != "Sitting_Idle" && animState.name != "Shuffle")
                {
                    if (animState.name.StartsWith("Idle"))
                    {
                        idleAnims[characterId].Add(animState.name);
                    }
                    else if (animState.name.StartsWith("SittingIdle"))
                    {
                        sittingIdleAnims[characterId].Add(animState.name);
                    }
                    clip.wrapMode = WrapMode.Once;
                }
            }

        }
        isInitAnims[characterId] = true;
    }

    /// <summary>
    /// Needs InitAnims to have run for this id, or the victory list is null. The grin is set
    /// whether or not the clip is played.
    /// </summary>
    public void AddVictoryAnim(int characterId, AnimationClip clip, bool isPlay)
    {
        Debug.Log("AnimManager.AddVictoryAnim(" + characterId + ", clip:" + clip);
        character.face.ChangeExpression(EyeType.CLOSED, MouthType.GRIN);
        // Adding only when the component lacks a state of this name keeps duplicate names out of
        // the victory list.
        if (animation[clip.name] == null)
        {
            animation.AddClip(clip, clip.name);
            victoryAnims[characterId].Add(clip.name);
        }

        if (isPlay)
        {
            // Makes any running idle CheckUpdate exit without calling OnIdleAnimEnded; it still
            // takes the idle off the count.
            isCancelEndIdle = true;
            StartIdleAnims(clip.length + 2, clip.length + 2);
            PlayAnim(clip.name);
        }

    }

    private void UpdateDebugCount()
    {
    }

    private void OnAnimEnded(string animComplete)
    {
        // Decremented before DoIdle so isAnimating reflects the remaining core animations; while
        // another still runs, DoIdle does nothing.
        animationCount--;
        UpdateDebugCount();
        if (isReturnToIdle)
        {
            DoIdle();
            if (isIdleAnimsEnabled)
            {
                StartIdleAnims();
            }
            
            // The face changes only when nothing is left: a core animation ending while
            // idleAnimationCount is 1 leaves it as it is.
            if (animationCount == 0 && idleAnimationCount == 0)
            {
                if (postAnimExpression != null)
                {
                    character.face.ChangeExpression(postAnimExpression);
                }
                else
                {
                    character.face.ResetLook();
                }
            }
        }
    }

    /// <summary>
    /// Applies the follow-up expression only if no core animation is running. Otherwise it stays
    /// pending for a later idle end. Idles are rescheduled only with no core animation running;
    /// the core animation's end schedules them then.
    /// </summary>
    private void OnIdleAnimEnded(string animComplete)
    {
        idleAnimationCount--;
        UpdateDebugCount();
        // Also shows any expression queued on the face by the idle, such as the one IdleBeat
        // queues.
        DoIdle();
        if (nextIdleExpression != null && !isAnimating)
        {
            character.face.ChangeExpression(nextIdleExpression);
            nextIdleExpression = null;
        }
        if (isIdleAnimsEnabled && !isAnimating)
        {
            StartIdleAnims();
        }
    }

    /// <summary>
    /// Polls once per frame until the state stops, so a looping clip never reports an end. An idle
    /// that is cancelled still ends the wait and leaves the idle count, but skips its callback.
    /// </summary>
    private IEnumerator CheckUpdate(string anim, bool isIdle)
    {
        // Any way the state stops counts as its end, not only reaching its last frame.
        while (animation.IsPlaying(anim))
        {
            yield return null;
        }
        if (isIdle)
        {
            if (!isCancelEndIdle)
            {
                OnIdleAnimEnded(anim);
            }
            else
            {
                idleAnimationCount--;
            }
        }
        else
        {
            OnAnimEnded(anim);
        }
    }

    public void EnableIdles()
    {
        // Starts the first idle after exactly one second, since both bounds are 1.
        EnableIdles(1, 1);
    }

    public void EnableIdles(float min, float max)
    {
        isIdleAnimsEnabled = true;
        StartIdleAnims(min, max);
    }

    public void DisableIdles()
    {
        isIdleAnimsEnabled = false;
        // An idle already playing runs on, but its end schedules no other because the flag is now
        // false.
        CancelInvoke("DoIdleAnim");
    }

    public void DoIdle()
    {
        DoIdle(0);
    }

    public void DoIdle(float timeStart)
    {
        // Skipped while a core animation runs, so an ending idle never cuts into it.
        if (!isAnimating)
        {
            // timeStart is applied to the Idle state, also when Sitting_Idle is the one chosen.
            animation["Idle"].time = timeStart;
            animation.CrossFade((isSittingDown) ? "Sitting_Idle" : "Idle");
            character.face.ShowQueuedExpression();
            character.face.DoIdleLooks();
        }
    }

    public void StartIdleAnims()
    {
        // Delay between 2 and 6 seconds; the float Random.Range includes both ends.
        StartIdleAnims(2, 6);
    }

    public void StartIdleAnims(float minTime, float maxTime)
    {
        // Cancelling first keeps at most one pending DoIdleAnim. The method is found by its name
        // string, so renaming it breaks every Invoke and CancelInvoke of it.
        CancelInvoke("DoIdleAnim");
        Invoke("DoIdleAnim", Random.Range(minTime, maxTime));
    }

    private void DoIdleAnim()
    {
        // With no standing idles for this id nothing plays and no further idle is scheduled.
        if (idleAnims[characterId].Count > 0)
        {
            // Stops idle looks so they don't fight the expression set below; DoIdle restarts them
            // when the idle ends.
            character.face.CancelIdleLooks();

            string idleAnim;
            int index;
            if (isSittingDown)
            {
                // Integer Random.Range excludes its upper bound, e.g. 4 clips give an index of 0
                // to 3.
                index = Random.Range(0, sittingIdleAnims[characterId].Count);
                idleAnim = sittingIdleAnims[characterId][index];
            }
            else
            {
                index = Random.Range(0, idleAnims[characterId].Count);
                idleAnim = idleAnims[characterId][index];
            }
            // The returned coroutine runs on this component.
            StartCoroutine(character.soundManager.PlayIdleAnimSound(idleAnim));

            
            // Most cases set an expression now and a neutral one in nextIdleExpression for the
            // idle's end; IdleNeckStretch, IdleFoldArms and IdleGroomTail leave nothing pending,
            // IdleBeat queues one for DoIdle to show, and an unlisted name leaves the face
            // unchanged.
            switch (idleAnim)
            {
                case "IdleTwist":
                    character.ChangeExpression(EyeType.SCRUNCH, MouthType.FEAR);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleNeckStretch":
                    character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
                    break;
                case "IdleBeat":
                    character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.WIDE);
                    character.face.QueueExpression(EyeType.ANGRY_THIN, MouthType.FEAR);
                    break;
                case "IdleYawn":
                    character.ChangeExpression(EyeType.CLOSED, MouthType.WIDE);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleFacePalm":
                    character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;


                case "IdleSitDown":
                    character.ChangeExpression(EyeType.LOOK_DOWN, MouthType.DEFAULT);
                    // Set as the sit-down starts, so the DoIdle after it cross-fades to
                    // Sitting_Idle and later idles come from the sitting list until
                    // SittingIdle_GetUp.
                    isSittingDown = true;
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "SittingIdle_LeanBackwards":
                    character.ChangeExpression(EyeType.CLOSED, MouthType.DEFAULT);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "SittingIdle_LeanForwards":
                    character.ChangeExpression(EyeType.CLOSED, MouthType.WRY);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "SittingIdle_ScratchHead":
                    character.ChangeExpression(EyeType.LOOK_UP, MouthType.WRY);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "SittingIdle_TummyDrum":
                    character.ChangeExpression(EyeType.LOOK_DOWN, MouthType.OH);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "SittingIdle_GetUp":
                    character.ChangeExpression(EyeType.LOOK_DOWN, MouthType.DEFAULT);
                    isSittingDown = false;
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;

                case "IdleBumSlap":
                    character.ChangeExpression(EyeType.SURPRISE, MouthType.LAUGH);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleFacePunch":
                    character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleLookAround_erratic":
                    character.ChangeExpression(EyeType.LOOK_RIGHT, MouthType.OH);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleJump":
                    character.ChangeExpression(EyeType.LOOK_DOWN, MouthType.WRY);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleStretch":
                    character.ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleLookSideToSide":
                    character.ChangeExpression(EyeType.NORMAL, MouthType.WRY);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleLittleJumps":
                    character.ChangeExpression(EyeType.LOOK_DOWN, MouthType.OH);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleDoubleScratch":
                    character.ChangeExpression(EyeType.LOOK_UP, MouthType.WRY);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleFoldArms":
                    character.ChangeExpression(EyeType.ANGRY_THIN, MouthType.WRY);
                    break;
                case "IdleGroomTail":
                    character.ChangeExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleLookAtNails":
                    character.ChangeExpression(EyeType.DEFAULT_DIM, MouthType.OH);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
                case "IdleScratchBum":
                    character.ChangeExpression(EyeType.LOOK_UP, MouthType.WRY);
                    nextIdleExpression = new MonkeyFaceExpression(EyeType.NORMAL, MouthType.DEFAULT);
                    break;
            }

            idleAnimationCount++;
            UpdateDebugCount();

            
            // Cleared so a cancel set by an earlier AddVictoryAnim does not swallow this idle's
            // end.
            isCancelEndIdle = false;
            animation.CrossFade(idleAnim, 0.5f);
            StartCoroutine(CheckUpdate(idleAnim, true));
        }
    }

    public void PlayAnim(string anim)
    {
        PlayAnim(anim, true);
    }

    public void PlayAnim(string anim, bool isCoreAnim)
    {
        PlayAnim(anim, isCoreAnim, true);
    }

    /// <summary>
    /// Every call counts as one core animation, so isAnimating stays true and idles stay off until
    /// this clip stops.
    /// </summary>
    public void PlayAnim(string anim, bool isCoreAnim, bool isCrossFade)
    {
        currentAnim = anim;
        animationCount++;
        UpdateDebugCount();
        // Rewinds so a clip that played before starts from its first frame.
        animation[anim].time = 0;
        CancelInvoke("DoIdleAnim");
        character.face.CancelIdleLooks();
        if (isCrossFade)
        {
            animation.CrossFade(anim);
        }
        else
        {
            animation.Play(anim);
        }

        // Must come before StartCoroutine, which Unity does not allow on an inactive game object.
        if (!gameObject.active)
        {
            gameObject.active = true;
        }
        StartCoroutine(CheckUpdate(anim, false));
    }

    /// <summary>
    /// Blends the loop over what is playing without fading others out; it is neither counted nor
    /// watched, so it never reaches the end handlers.
    /// </summary>
    public void AddPlayLoop(string anim)
    {
        // Set on the clip, so the wrap mode stays Loop for later plays of this name, and a
        // CheckUpdate on such a play waits until the state is stopped.
        animation[anim].clip.wrapMode = WrapMode.Loop;
        animation[anim].time = 0;
        animation.Blend(anim);
    }

    /// <summary>
    /// Cancels a pending idle but leaves idles enabled, so a later core animation's end can
    /// schedule them again.
    /// </summary>
    public void PlayLoop(string anim)
    {
        animation[anim].clip.wrapMode = WrapMode.Loop;
        animation[anim].time = 0;
        CancelInvoke("DoIdleAnim");
        animation.CrossFade(anim);
    }

    public List<string> GetVictoryAnims()
    {
        // Returns the shared list itself, so changes to it reach every manager with this id.
        return victoryAnims[characterId];
    }

    public bool isAnimating
    {
        get { return animationCount > 0; }
    }

    public bool isIdleAnimating
    {
        get { return idleAnimationCount > 0; }
    }

}

/// <summary>
/// Serializable so Unity stores and edits these fields inside whatever holds it; nothing in this
/// class acts on them.
/// </summary>
[System.Serializable]
public class AnimationTrigger
{
    public AnimationClip anim;
    public int frameNum;
    public string function;
}

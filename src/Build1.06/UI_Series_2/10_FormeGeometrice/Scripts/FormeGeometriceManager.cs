/*
 * Runs a listen-and-tap shape round: after a level is picked, a voice clip names one shape, and
 * the player must click that shape before a countdown bar drains. LevelSelector's event drives
 * LoadLevel, which fills the slots and calls PutQuestion. PutQuestion picks the asked slot and
 * starts GeometricShapeAudio, which plays the prompt and then starts the bar tween. A correct
 * click stops the bar and asks the next question once the star effect finishes. A wrong click or
 * an empty bar costs a life; if lives remain, BadClick replays the prompt and restarts the bar.
 * The voice clip is chosen by the asked slot's current sequence index, so each level's clip array
 * must line up with its shapes' frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

using EduUtils;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.GameUtil;

using UnityEngine.Events;

public class FormeGeometriceManager : MainGameScript
{
    public LifeHUD Life;

    public AudioClip[] GeometricShapesLevel1FX;
    public AudioClip[] GeometricShapesLevel2FX;
    public AudioClip backgroundMusicFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public Transform[] Levels;

    public ScalingBar Bar;
    public Animator[] PersonDancings;

    public GradiDificultySelector LevelSelector;

    public GameObject ListenButton;

    public ParticleSystemCleaner StarFX;

    /// <summary>
    /// Questions per level, indexed by CurrentLevel.
    /// </summary>
    public int[] ToAsk;
    [ReadOnly] public int asked;
    /// <summary>
    /// Seconds for the bar to drain from its current value to 0, per level.
    /// </summary>
    public float[] maxTime;
    private Randomizer GeometricShapeRandom;
    private Transform GeometricShapeAsked;

    /// <summary>
    /// Shapes already clicked wrongly for the current question; PutQuestion clears it.
    /// </summary>
    private List<GameObject> ShapeBadClick = new List<GameObject>();

    private int CurrentLevel;
    private bool CanClick;
    /// <summary>
    /// Guards die so it runs only once, whichever path ends the game.
    /// </summary>
    private bool endGame = false;

    private Tweener tween;

    private SoundManager sManager;
    private SoundClip[] GeometricShapesLevel1FXClips;
    private SoundClip[] GeometricShapesLevel2FXClips;
    private SoundClip backgroundMusicFXClip;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    /// <summary>
    /// Indexed first by level, then by the asked shape's frame index.
    /// </summary>
    private List<SoundClip[]> AllSoundArray;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        GeometricShapesLevel1FXClips = sManager.addSounds(GeometricShapesLevel1FX, "VOICE").ToArray();
        GeometricShapesLevel2FXClips = sManager.addSounds(GeometricShapesLevel2FX, "VOICE").ToArray();
        backgroundMusicFXClip = sManager.addSound(backgroundMusicFX, "BACKGROUND");
        // 0.6 is the normal music level; doListenClick lowers it to 0.125 during a prompt, and
        // goodSoundFinish restores it.
        sManager.getLayerByName("BACKGROUND").Volume = 0.6f;
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");


        AllSoundArray = new List<SoundClip[]> { GeometricShapesLevel1FXClips , GeometricShapesLevel2FXClips };
        // Nothing else starts the round, so LoadLevel and the first question wait for this event.
        LevelSelector.LevelSelcted += LoadLevel;
    }

    private void doFormaClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
            if(CanClick)
            {
                if (ShapeBadClick.Contains(target))
                    return;

                // Any accepted click pauses the countdown and cancels a pending bar start; these
                // coroutines were started by name, so stopping by name works. A wrong click
                // restarts both through BadClick unless lives run out.
                DOTween.Kill("bar");
                StopCoroutine("GeometricShapeAudio");

                // The asked slot's ObjectSequence shows one child, and only that exact GameObject
                // counts as correct.
                if (target == GeometricShapeAsked.GetComponent<ObjectSequence>().CurrentChild)
                {
                    CanClick = false;

                    sManager.Play(GoodFXClip);
                    // Stops a replay in progress so it cannot restart the bar after the right
                    // answer.
                    StopCoroutine("BadClick");
                    Debug.Log("Good");
                    PersonsAnim("dancing");

                    if (!sManager.IsPlaying(backgroundMusicFXClip))
                        sManager.Play(backgroundMusicFXClip);

                    var star = Instantiate(StarFX, target.transform.position, Quaternion.identity);
                    // The next question waits until the star particles finish; CanClick stays
                    // false until GeometricShapeAudio sets it.
                    star.ParticleSystemDone += PutQuestion;
                }
                else
                {
                    ShapeBadClick.Add(target);

                    if (Life.decreaseLifes() <= 0)
                    {
                        CanClick = false;
                        Debug.Log("End Game Bad");
                        if (!endGame)
                        {
                            die((int)EndGameState.Bad);
                            endGame = true;
                        }
                    }
                    else
                        StartCoroutine("BadClick");
                }
            }
    }

    private IEnumerator BadClick()
    {
        sManager.StopAll();
        sManager.Play(BadFXClip);
        PersonsAnim("bad");
        // The prompt is replayed only after the bad sound ends, because StopAll cut off any voice
        // still playing.
        yield return new WaitForSeconds(BadFXClip.Length);

        // Passing null works because doListenClick ignores its target, but CanClick must still be
        // true.
        doListenClick(null, MouseEventType.CLICK);
        uint index = GeometricShapeAsked.GetComponent<ObjectSequence>().CurrentChildIndex;

        Bar.precentage = 100;
        // The bar restarts half a second before the prompt ends; for example, a 2.0 s clip
        // restarts it after 1.5 s.
        yield return new WaitForSeconds(AllSoundArray[CurrentLevel][index].Length - 0.5f);

        DoBarrPrecentage();

        yield return new WaitForSeconds(2.5f);
        // Returns the characters to idle 2.5 s after the bar restarts.
        PersonsAnim("idle");
    }

    private void PersonsAnim(string state)
    {
        // State names are built as the animator's name, an underscore and the state, so each
        // Animator's states must follow that pattern.
        foreach (Animator animator in PersonDancings)
            animator.Play(animator.name + "_" + state);
    }

    private void PutQuestion(ParticleSystemEvent target = null)
    {
        asked++;

        // asked is incremented before the test, so exactly ToAsk questions are asked: with ToAsk
        // 3, the calls give 1, 2 and 3, and the fourth call ends the game.
        if (asked > ToAsk[CurrentLevel])
        {
            Debug.Log("End Game Good");
            if (!endGame)
            {
                die((int)EndGameState.Good);
                endGame = true;
            }
        }
        else
        {
            var index = GeometricShapeRandom.getRandom();

            // The drawn index picks a slot under the level root, and the shape it currently shows
            // becomes the answer.
            GeometricShapeAsked = Levels[CurrentLevel].GetChild(index);
            ShapeBadClick.Clear();
            StartCoroutine("GeometricShapeAudio");
        }
    }

    private IEnumerator GeometricShapeAudio()
    {
        Debug.Log("audio");
        uint index = GeometricShapeAsked.GetComponent<ObjectSequence>().CurrentChildIndex;
        Debug.Log(GeometricShapeAsked.GetComponent<ObjectSequence>().CurrentChild.name);

        CanClick = true;
        doListenClick(null, MouseEventType.CLICK);

        Bar.precentage = 100;
        yield return new WaitForSeconds(AllSoundArray[CurrentLevel][index].Length - 0.5f);
        yield return new WaitForEndOfFrame();
        DoBarrPrecentage();
    }

    private void LoadLevel(int LevelSelected)
    {
        Levels[LevelSelected].gameObject.SetActive(true);

        // Level 0 shuffles frames into its slots; other levels keep the frames their slots already
        // show.
        if(LevelSelected == 0)
            GeometricShapeRandom = new Randomizer(Levels[LevelSelected].GetChild(0).GetComponent<ObjectSequence>().children);

        foreach (Transform slot in Levels[LevelSelected])
        {
            if (LevelSelected == 0)
            {
                int random = GeometricShapeRandom.getRandom();
                // Frames are treated in pairs: drawing 4 passes 5 to addBlock, and drawing 5
                // passes 4.
                GeometricShapeRandom.randomRule.addBlock(random % 2 == 0 ? random + 1 : random - 1);
                slot.GetComponent<ObjectSequence>().setCurrentChildIndex(random);
            }

            // Only the child shown now gets a click handler, so frames must not change after this
            // point.
            slot.GetComponent<ObjectSequence>().CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += doFormaClick;
        }
            

        // Replaces the level-0 frame randomizer with one over slot indices for choosing questions.
        GeometricShapeRandom = new Randomizer(0, Levels[LevelSelected].childCount - 1);

        CurrentLevel = LevelSelected;
        ListenButton.AddComponent<MouseEventSystem>().MouseEvent += doListenClick;

        PutQuestion();
    }

    private void doListenClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
            if (CanClick)
            {
                uint index = GeometricShapeAsked.GetComponent<ObjectSequence>().CurrentChildIndex;
                // Prevents overlapping plays of the same prompt when the button is clicked
                // repeatedly.
                if (!sManager.IsPlaying(AllSoundArray[CurrentLevel][index]))
                {
                    sManager.getLayerByName("BACKGROUND").Volume = 0.125f;
                    sManager.Play(AllSoundArray[CurrentLevel][index])
                    .SoundComplete += goodSoundFinish;
                }
            }
    }

    private void goodSoundFinish(AudibleSound sound = null)
    {
        sManager.getLayerByName("BACKGROUND").Volume = 0.6f;
    }

    private void SetBarProcentage(float v)
    {
        Bar.precentage = v;
    }

    private float GetBarPrecentage()
    {
        return Bar.precentage;
    }

    private void CheckBar()
    {
        // Runs when the bar reaches 0, so timing out costs a life just like a wrong click.
        if(Life.decreaseLifes() <= 0)
        {
            CanClick = false;
            Debug.Log("End Game Bad");
            if (!endGame)
            {
                die((int)EndGameState.Bad);
                endGame = true;
            }
        }
        else
            StartCoroutine("BadClick");
    }

    private void DoBarrPrecentage()
    {
        // Starts the countdown only when no tween with id "bar" exists, so two countdowns never
        // run at once. It drains from Bar's current value, which callers set to 100 first.
        if (DOTween.TweensById("bar") == null)
            DOTween.To(GetBarPrecentage, SetBarProcentage, 0, maxTime[CurrentLevel])
            .SetEase(Ease.Linear)
            .OnComplete(CheckBar).SetId("bar");
    }
}

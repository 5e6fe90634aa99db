/*
 * Runs a memory game in which dogs bark in a random order and the player must click them in that
 * order. Each round, PutQuestion draws the order, DogBarkAnim plays it and then unlocks clicks,
 * and doDogClick checks each click against DogCorrectOrder at position DogBarkCount. A complete
 * correct sequence feeds the dogs, and a screen fade calls doFadeScreen, which starts the next,
 * longer round. A wrong dog costs a life and replays the same order. CanClick stays false while
 * barking, feeding or checking a click.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Events;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DogSimonSays : MainGameScript {

    [Space]
    public LifeHUD Life;
    [Header("== FX ==")]
    public AudioClip[] dogsBarkFX;
    /// <summary>
    /// Per-dog time subtracted from the bark clip length to get how long the barking animation
    /// runs; indexed the same way as dogsBarkFX and DogsAnimator.
    /// </summary>
    public float[] dogsBarkDelay;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    [Space]
    public Animator[] DogsAnimator;
    public GameObject[] DogMouth;
    public Transform[] BiscuitsPositions;
    public SpriteRenderer Biscuit;
    public GameObject ReloadButton;
    public ParticleSystem StarFX;
    
    public int ToAsk;
    [ReadOnly]
    public int asked = 0;

    private List<GameObject> DogWasClick = new List<GameObject>();
    /// <summary>
    /// Indices into DogsAnimator, in the order the dogs bark this round.
    /// </summary>
    private List<int> DogCorrectOrder = new List<int>();

    private Randomizer DogsOrder;
    private FadeScreen fadeScreen;
    /// <summary>
    /// Length of the current order; it grows by one per round and is capped at 4.
    /// </summary>
    private int DogsNeedToBark;
    /// <summary>
    /// Number of dogs clicked correctly so far this round, which is also the position in
    /// DogCorrectOrder checked next.
    /// </summary>
    private int DogBarkCount;
    /// <summary>
    /// 0 before the first round and 0.25 after each fade; DogBarkAnim waits this long before
    /// barking.
    /// </summary>
    private float timeToWaitBetweenLevels;
    private bool CanClick;

    #region Sound

    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip[] dogsBarkFXClip;
    private EduUtils.Sound.SoundClip GoodFXClip;
    private EduUtils.Sound.SoundClip BadFXClip;

    #endregion

    private void Start()
    {
        EduUtils.Sound.SoundManager.reset();

        sManager = EduUtils.Sound.SoundManager.getInstance();
        dogsBarkFXClip = sManager.addSounds(dogsBarkFX, EduUtils.Sound.Channel.VOICE).ToArray();
        GoodFXClip = sManager.addSound(GoodFX, EduUtils.Sound.Channel.SFX);
        BadFXClip = sManager.addSound(BadFX, EduUtils.Sound.Channel.SFX);


        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        foreach (Animator element in DogsAnimator)
        {
            element.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doDogClick;
        }
        ReloadButton.AddComponent<MouseEventSystem>().MouseEvent += doReload;

        PutQuestion();
    }
    /// <summary>
    /// Clicks are locked while a click is checked and reopened only if more dogs are still
    /// expected. A dog already clicked this round is ignored. Example: with order [2, 0], a click
    /// on dog 2 matches DogCorrectOrder[0] and DogBarkCount becomes 1; a click on dog 0 then
    /// completes the round and starts FeedDogs.
    /// </summary>
    private void doDogClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK)
            return;

        if (!CanClick)
            return;

        if (DogWasClick.Contains(target))
        {
            return;
        }

        CanClick = false;

        if (DogCorrectOrder[DogBarkCount] == Array.IndexOf(DogsAnimator, target.GetComponent<Animator>()))
        {
            sManager.Play(GoodFXClip);
            Instantiate(StarFX, target.transform.position, Quaternion.identity);
            DogWasClick.Add(target);
            DogBarkCount++;
            Debug.Log("Good");

            if (DogBarkCount == DogsNeedToBark)
            {
                StartCoroutine(FeedDogs(target));
            }
            else
            {
                CanClick = true;
            }
        }
        else
        {
            sManager.Play(BadFXClip);
            Debug.Log("Bad");
            if (Life.decreaseLifes() <= 0)
            {
                Debug.Log("End Game Bad");
                die(EduUtils.Interface.GameResult.FAILURE);
                return;
            }
            // Replays the same order; clicks stay locked until DogBarkAnim finishes.
            ReloadLevel();
        }
    }
    /// <summary>
    /// Replays the order without costing a life, only while clicks are open, and restarts the
    /// answer from the first dog.
    /// </summary>
    private void doReload(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK)
            return;

        if (!CanClick)
            return;

        CanClick = false;
        ReloadLevel();
    }
    /// <summary>
    /// Plays the order. For each dog it plays the bark sound, waits 0.7 s, then runs the barking
    /// animation for the clip length minus that dog's delay, then returns to idle, with 0.25 s
    /// between dogs. Example: a 1.5 s clip with a delay of 0.5 keeps the barking animation on for 1
    /// s.
    /// </summary>
    private IEnumerator DogBarkAnim()
    {       
        yield return new WaitForSeconds(timeToWaitBetweenLevels);
        for (int i = 0; i < DogsNeedToBark; i++)
        {
            sManager.Play(dogsBarkFXClip[DogCorrectOrder[i]]);
            yield return new WaitForSeconds(.7f);
            Animator DogBark = DogsAnimator[DogCorrectOrder[i]];
            DogBark.Play("dog1_barking");
            yield return new WaitForSeconds(dogsBarkFXClip[DogCorrectOrder[i]].Length - dogsBarkDelay[DogCorrectOrder[i]]);
            DogBark.Play("dog1_idle");
            if (i < DogsNeedToBark - 1) yield return new WaitForSeconds(.25f);
        }
        CanClick = true;
        yield break;
    }
    /// <summary>
    /// Throws one biscuit to each dog in the order, one at a time. The dog's animator is turned off
    /// and its first child is swapped for its second. The biscuit jumps to the mouth in 1.25 s,
    /// shrinks, then fades over 0.5 s, and the 1.75 s wait covers both steps before it is
    /// destroyed.
    /// </summary>
    private IEnumerator FeedDogs(GameObject target)
    {
        yield return new WaitForSeconds(.5f);
        Color transparent = new Color(1, 1, 1, 0);
        for (int i = 0; i < DogsNeedToBark; i++)
        {
            SpriteRenderer tempBiscuit = Instantiate(Biscuit, BiscuitsPositions[DogCorrectOrder[i]].position, Quaternion.identity);
            Animator DogBark = DogsAnimator[DogCorrectOrder[i]];
            DogBark.enabled = false;
            
            DogsAnimator[DogCorrectOrder[i]].transform.GetChild(0).gameObject.SetActive(false);
            DogsAnimator[DogCorrectOrder[i]].transform.GetChild(1).gameObject.SetActive(true);

            tempBiscuit.transform.DOJump(DogMouth[DogCorrectOrder[i]].transform.position, 2, 1, 1.25f).SetEase(Ease.Linear);
            tempBiscuit.transform.DOScale(.5f, 1.25f);
            tempBiscuit.DOColor(transparent, 0.5f).SetEase(Ease.Linear).SetDelay(1.25f);
            yield return new WaitForSeconds(1.75f);
            Destroy(tempBiscuit.gameObject);
            DogBark.enabled = true;
        }

        fadeScreen.FadeInOut(0.7f, 0.5f);
        yield break;
    }
    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            timeToWaitBetweenLevels = .25f;
            PutQuestion();
        }
    }
    /// <summary>
    /// Starts the next round or ends the game. asked is counted before the check, so ToAsk = 3
    /// plays three rounds and the fourth call reports success; barks per round go 1, 2, 3, 4, 4 and
    /// so on.
    /// </summary>
    private void PutQuestion()
    {        
        DogBarkCount = 0;
        asked++;
        DogsNeedToBark++;

        if(asked>ToAsk)
        {
            Debug.Log("End Game Good");
            die(EduUtils.Interface.GameResult.SUCCESS);
            return;
        }

        DogsNeedToBark = DogsNeedToBark > 4 ? 4 : DogsNeedToBark;

        DogCorrectOrder.Clear();
        DogWasClick.Clear();

        // A new Randomizer over DogsAnimator each round; each draw is used as an index into
        // DogsAnimator.
        DogsOrder = new Randomizer(DogsAnimator);

        for (int i = 0; i < DogsNeedToBark; i++)
        {        
            DogCorrectOrder.Add(DogsOrder.getRandom());
        }
        Debug.Log("NewOrder");
        StartCoroutine(DogBarkAnim());
    }
    /// <summary>
    /// Resets progress but keeps DogCorrectOrder, so the player hears the same order again.
    /// </summary>
    private void ReloadLevel()
    {
        Debug.Log("Reload Level");
        DogBarkCount = 0;
        DogWasClick.Clear();
        StartCoroutine(DogBarkAnim());
    }
}

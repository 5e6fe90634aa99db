/*
 * Runs a timed letter-picking round. Sets of three buttons slide linearly from the spawn point to
 * the end point. Each set holds one element drawn from indexes 0–16 and two from 17–37, in
 * shuffled order. Clicking an element below 17 scores once per set, and reaching toAsk correct
 * clicks wins after the final particle effect ends. Clicking a high-index element costs a life
 * once per button, and a set that arrives without a correct click also costs a life. Losing the
 * last life stops all motion and fails the game.
 */
using UnityEngine;
using System.Collections;
using EduUtils;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using DG.Tweening;
using System.Collections.Generic;

public class ClickTheLetterGame : MainGameScript {

    /// <summary>
    ///Speed for button to fly on screen.
    /// </summary>
    public float buttonFlySpeed = 10;
    public Transform buttonSpawnLocation;
    public Transform buttonEndLocation;
    /// <summary>
    ///Amount of Button sets to be on screen at a single time.
    /// </summary>
    public int buttonSetsOnScreen = 4;
    /// <summary>
    /// Amount of good clicks needed to end the game
    /// </summary>
    public int toAsk = 12;
    [ReadOnly]
    public int correctClicks;
    public LifeHUD Life;
    /// <summary>
    /// Buttons already charged a life, so repeated clicks on the same wrong button cost nothing
    /// further.
    /// </summary>
    private List<ObjectSequence> badClicks = new List<ObjectSequence>();
    private bool canClick = true;

    public AudioClip GoodFX;
    public AudioClip BadFX;

    public AlarmButtonSet buttonSetPrefab;
    public ParticleSystemCleaner goodEffectPrefab;

    SoundManager sManager;
    SoundClip GoodFXClip;
    SoundClip BadFXClip;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX,"SFX");
        BadFXClip = sManager.addSound(BadFX,"SFX");
        StartCoroutine(doButtonSpawn());
    }
    IEnumerator doButtonSpawn()
    {
        // Index ranges split the good choices (0–16) from the wrong ones (17–37). The click
        // handler relies on the same boundary of 17.
        Randomizer goodRandom = new Randomizer(0, 16);
        Randomizer badRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(17, 37);
        while (canClick)
        {
            AlarmButtonSet tempSet = Instantiate(buttonSetPrefab);
            tempSet.transform.position = buttonSpawnLocation.position;
            // buttonFlySpeed is used as the tween's duration in seconds, so a larger value makes
            // the flight slower.
            tempSet.transform.DOMove(buttonEndLocation.position, buttonFlySpeed).SetEase(Ease.Linear).OnComplete(()=>
            {
                buttonSetDone(tempSet);
            });
            // Exactly three indexes are built, so each set is expected to hold three elements and
            // three matching buttons.
            int[] indexes = new int[] {goodRandom.getRandom(),badRandom.getRandom(),badRandom.getRandom()};
            ArrayUtils.randomize(ref indexes);

            for(int i = 0; i< tempSet.elements.Length; i ++)
            {
                tempSet.elements[i].setCurrentChildIndex(indexes[i]);
                tempSet.buttons[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += elementClick;
            }
            // The spawn interval spreads the flight time over the sets. For example, 10 / 4 gives
            // a new set every 2.5 seconds, so about four sets are in flight at once.
            yield return new WaitForSeconds(buttonFlySpeed/buttonSetsOnScreen);
        }
    }
    void elementClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            AlarmButtonSet setParent = target.gameObject.GetComponentInParent<AlarmButtonSet>();
            // Buttons and elements share positions, so the clicked button's index selects the
            // element it displays.
            int targetIndex = System.Array.IndexOf(setParent.buttons, target);
            if (setParent.elements[targetIndex].CurrentChildIndex < 17)
            {
                // Only the first correct click in a set counts. Later correct clicks in that set
                // are ignored.
                if (!setParent.clickedGood)
                {
                    Debug.Log("good click");
                    GoodFXClip.Play();
                    setParent.clickedGood = true;
                    // Child 2 of the button sequence marks it as answered.
                    setParent.buttons[targetIndex].setCurrentChildIndex(2);
                    correctClicks++;
                    if (correctClicks >= toAsk)
                    {
                        // On the winning click, success is reported only when this effect reports
                        // it has finished, not immediately.
                        ParticleSystemCleaner effect = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                        effect.ParticleSystemDone += checkIfEndGameGood;
                        stopGame();
                    }
                    else
                    {
                        Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                    }
                }
            }
            else {
                if (!badClicks.Contains(target))
                {
                    badClicks.Add(target);
                    takeLife();
                    BadFXClip.Play();
                }
            }
        }
    }
    void checkIfEndGameGood(ParticleSystemEvent target)
    {
        if(correctClicks >= toAsk)
        {
            canClick = false;
            Debug.Log("end game good");
            die(GameResult.SUCCESS);
        }
    }
    /// <summary>
    /// Reached through the movement tween's completion callback. Sets that are still moving when
    /// the game stops are killed without completing, so they never reach this.
    /// </summary>
    void buttonSetDone(AlarmButtonSet set)
    {
        if (!set.clickedGood)
        {
            BadFXClip.Play();
            Debug.Log("bad exit");
            takeLife();
        }
        Destroy(set.gameObject);
    }
    void stopGame()
    {
        // Clearing canClick also ends the spawn loop after its current wait.
        canClick = false;
        AlarmButtonSet[] sets = FindObjectsOfType<AlarmButtonSet>();
        foreach(AlarmButtonSet _set in sets)
        {
            // Passing false kills the tween without completing it, so buttonSetDone is not called
            // and no life is taken afterwards.
            _set.transform.DOKill(false);
        }
        // Stops any tween registered under that id, which is started outside these files.
        DOTween.Kill("BG_TWEEN");
    }
    void takeLife()
    {
        // The game ends when the remaining life count returned by the HUD is zero or below.
        if (Life.decreaseLifes() <= 0)
        {
            Debug.Log("end game bad!");
            stopGame();
            die(GameResult.FAILURE);
        }
    }
}

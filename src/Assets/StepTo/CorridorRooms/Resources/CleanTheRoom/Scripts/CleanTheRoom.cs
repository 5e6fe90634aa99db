/*
 * Runs a listening quiz: a row number and a seat number are played as voice clips, and the player
 * must click that seat. Picking a level in LevelSelector builds the room and asks the first
 * question. A correct click plays an effect and the doClean animation, whose end asks the next
 * question; a wrong click costs a life and blocks that seat for the current question. The game
 * reports success after toAsk correct answers and failure when lives run out, while canListen and
 * canClick gate input during clips and animations.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CleanTheRoom : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] RowClips;
    public AudioClip[] SeatClips;
    public ParticleSystemCleaner starFX;
    public ObjectSequence Level;
    public GradiDificultySelector LevelSelector;
    public ObjectSequence popCorn;
    public Transform Hera;
    public Transform steam;

    public Transform listenButton;
    public bool canListen = true;
    public bool canClick = false;

    /// <summary>
    /// seatIndex is 1-based (the chair's displayed index plus one); sheetRowIndex is a 0-based
    /// index into level.SeatRow and level.SheetNumbers.
    /// </summary>
    [ReadOnly] public int seatIndex;
    [ReadOnly] public int sheetRowIndex;

    /// <summary>
    /// Count of correct answers; PutQ ends the game once it reaches toAsk.
    /// </summary>
    [ReadOnly] public int asked = 0;
    public int toAsk;

    private TimeCalculator tCalc;
    public float duration;
    private LevelSequence level;
    /// <summary>
    /// Question texts already used, so each question is asked at most once.
    /// </summary>
    private List<string> AskedQuestions = new List<string>();
    /// <summary>
    /// Seats already clicked wrongly for the current question; PutQ resets the list, and
    /// SeatEventClick ignores clicks on them.
    /// </summary>
    private List<Transform> BadTragets;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] RowSounds;
    private SoundClip[] SeatSounds;
    public LifeHUD lifeHud;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        RowSounds = sManager.addSounds(RowClips, "VOICE").ToArray();
        SeatSounds = sManager.addSounds(SeatClips, "VOICE").ToArray();
        tCalc = new TimeCalculator(duration, 1);
        LevelSelector.LevelSelcted += LoadLevel;

        // Clicks on the listen button replay the current question.
        listenButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += MakeSoundEvent;

    }
    private void MakeSoundEvent(GameObject target,EduUtils.Events.MouseEventType type)
    {
        if(type == MouseEventType.CLICK && this.canListen)
        {
            // Both flags are cleared before the coroutine starts, so no replay or seat click is
            // accepted until both clips have played.
            this.canListen = false;
            canClick = false;
            StartCoroutine(MakeSound());
        }
    }
    /// <summary>
    /// Plays the row clip chosen by the asked row's displayed sign index and waits for its length,
    /// then plays the seat clip at seatIndex - 1. Example: sign index 2 and seatIndex 4 play
    /// RowSounds[2], then SeatSounds[3].
    /// </summary>
    private IEnumerator MakeSound()
    {
        // First say the row
        sManager.Play(RowSounds[level.SheetNumbers[sheetRowIndex].CurrentChildIndex]);
        float duration = RowSounds[level.SheetNumbers[sheetRowIndex].CurrentChildIndex].Clip.length;

        yield return new WaitForSeconds(duration);

        // after say the seat
        sManager.Play(SeatSounds[seatIndex - 1]);
        duration = SeatSounds[seatIndex - 1].Clip.length;


        yield return new WaitForSeconds(duration);
        canClick = true;
        canListen = true;
    }
    /// <summary>
    /// Activates the chosen level, attaches seat click handlers, numbers the seats and row signs by
    /// their order, then asks the first question.
    /// </summary>
    private void LoadLevel(int levelIndex)
    {
        Level.gameObject.SetActive(true);

        Level.setCurrentChildIndex(levelIndex);

        LevelSequence masterlevel = Level.GetCurrentSavedComponent<LevelSequence>();
        level = Level.CurrentChild.GetComponent<LevelSequence>();



        for (int i = 0; i < masterlevel.SeatRow.Length; i++)
        {
            ObjectSequence[] sequences = masterlevel.SeatRow[i].GetComponentsInChildren<ObjectSequence>();
            for (int j = 0; j < sequences.Length; j++)
            {
                // The handler goes on the parent of each chair sequence, which is the object
                // SeatEventClick receives. The j-th chair in a row shows index j, which is heard
                // as seat j + 1.
                sequences[j].transform.parent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += SeatEventClick;
                sequences[j].setCurrentChildIndex(j);
            }
        }
        for (int k = 0; k < masterlevel.SheetNumbers.Length; k++)
        {
            // Row sign k shows index k, so row sounds follow row order.
            masterlevel.SheetNumbers[k].setCurrentChildIndex(k);
        }
        
        PutQ();
    }

    private void PutQ()
    {
        // Once enough answers are correct, the game ends here instead of asking again.
        if (asked >= toAsk)
        {
            canListen = false;
            Debug.Log("END GAME GOOD!");
            die(GameResult.SUCCESS);
            return;
        }
        BadTragets = new List<Transform>();
        string question = "";
        // Questions are redrawn until an unused one appears; toAsk must not exceed the number of
        // distinct row and seat pairs, or this loop never ends.
        do
        {
            question = GetQ();
        } while (AskedQuestions.Contains(question));
        AskedQuestions.Add(question);
        Debug.Log(question);
        this.canListen = true;
        // canListen is set first so this direct call passes the check in MakeSoundEvent and plays
        // the question automatically.
        MakeSoundEvent(null, MouseEventType.CLICK);
    }
    /// <summary>
    /// Picks a random row and a random chair in it, stores both for the answer check, and returns
    /// the question text used as a repeat key. Example: row 2 whose sign shows index 2 and a chair
    /// showing index 4 give sheetRowIndex 2, seatIndex 5, and a text built from 3 and 5.
    /// </summary>
    private string GetQ()
    {
        Randomizer rand = new Randomizer(0,level.SheetNumbers.Length-1);
        sheetRowIndex = rand.getRandom(false);
        rand = new Randomizer(0, level.SeatRow[sheetRowIndex].childCount - 1);
        int randSeat = rand.getRandom(false);
        ObjectSequence chair = level.SeatRow[sheetRowIndex].transform.GetChild(randSeat).GetComponentInChildren<ObjectSequence>();
        seatIndex = (int)chair.CurrentChildIndex + 1;
        return "Randul " + (level.SheetNumbers[sheetRowIndex].CurrentChildIndex + 1) + " scaunul " + (seatIndex);
    }
    private void SeatEventClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (BadTragets.Contains(target.transform))
                return;
            ObjectSequence chair = target.GetComponentInChildren<ObjectSequence>();
            // The clicked row is found from the seat's parent in level.SeatRow, counted from 1; a
            // parent outside that array gives 0, which no question matches.
            int currentRowIndex = System.Array.IndexOf(level.SeatRow, target.transform.parent) + 1;
            if (chair.CurrentChildIndex + 1 == seatIndex && sheetRowIndex + 1 == currentRowIndex)
            { // if good
                // Input stays locked through the animation; PutQ unlocks listening when it asks
                // again.
                canClick = false;
                canListen = false;
                asked++; 
                Debug.Log("Good!");
                // Get extra fancy
                Instantiate(starFX, target.transform.position, Quaternion.identity);
                goodFXClip.Play();

                StartCoroutine(doClean(target.transform));
            }
            else
            {

                // decreaseLifes returns the lives left; at zero or below, the game fails.
                if(lifeHud.decreaseLifes() <= 0){
                    canClick = false;
                    Debug.Log("END GAME BAD!");
                    die(GameResult.FAILURE);
                }else
                {
                    badFXClip.Play();

                    BadTragets.Add(target.transform);

                    Debug.Log("Bad!");
                }
            }

        }
    }
    /// <summary>
    /// Spawns a random popcorn variant on the seat and moves Hera horizontally to it in a time from
    /// tCalc. It then attaches steam, shrinks the popcorn into Hera's first child over one second
    /// and destroys it. Finally it sends Hera back to x = 0 and calls PutQ when she arrives.
    /// </summary>
    private IEnumerator doClean(Transform target)
    {
        ObjectSequence popcorn = Instantiate(popCorn, target.transform.position, Quaternion.identity);
        popcorn.setRandomCurrentChildIndex();
        popcorn.transform.DOScale(1, 0.5f);
        popcorn.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
        // Only the horizontal distance counts, because the target point keeps Hera's own y.
        float moveDuration = tCalc.calcTime(Hera.position, new Vector3(target.position.x, Hera.position.y));
        Hera.transform.DOMoveX(target.transform.position.x, moveDuration).SetEase(Ease.Linear);
        // The wait uses the tween's duration, so the next steps start when Hera arrives.
        yield return new WaitForSeconds(moveDuration);
        Vector3 popCornPos = new Vector3(target.position.x - 0.1f, target.position.y + 0.5f);
        Instantiate(steam, popCornPos, Quaternion.identity).transform.parent = popcorn.transform;
        popcorn.transform.DOScale(0.3f, 1);
        popcorn.transform.DOMove(Hera.transform.GetChild(0).position, 1).SetEase(Ease.Linear);
        // wait for popcorn to reach Hera
        yield return new WaitForSeconds(1);
        Destroy(popcorn.gameObject);
        Hera.transform.DOMoveX(0, moveDuration).SetDelay(0.3f).OnComplete(PutQ);
    }
}

/*
 * Runs a key-matching game: once a level is chosen, a cage set to a random child index slides in,
 * and the player must click the key whose ObjectSequence index matches it. A correct key flies
 * into the keyhole, the cage bars fade, the cage slides out, and a screen fade leads to the next
 * question through doFadeScreen. A wrong key costs a life and is ignored until the next question.
 * Control runs Start → LevelLoad → PutQuestion → MoveCageIn, then doKeyLevelClick →
 * DogMoveOutOfCage → MoveCageOut → fade → doFadeScreen → PutQuestion.
 */
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Events;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DogPuzzleKey : MainGameScript
    {

    [Space]
    public LifeHUD Life;
    [Header("== FX ==")]
    public AudioClip GoodFX;
    public AudioClip BadFX;

    [Space]
    public GameObject[] KeyNumbers;
    public GameObject KeyHole;
    public ObjectSequence Cage;
    public ObjectSequence Door;
    public GradiDificultySelector LevelSelector;
    public ParticleSystem StarFX;
    [ReadOnly]
    public int asked = 0;
    public int ToAsk;

    /// <summary>
    /// Keys clicked wrongly for the current question; PutQuestion clears the list.
    /// </summary>
    private List<GameObject> KeyWorng = new List<GameObject>();
    private Randomizer DogNumberRandom;
    private FadeScreen fadeScreen;
    private Transform keyClick;
    private Vector3 keyClickPosition;
    /// <summary>
    /// X positions the cage slides in from and out to; MoveCageIn brings it to x = 0 in between.
    /// </summary>
    private float CageStartPosition = -20;
    private float CageEndPosition = 20;
    private bool CanClick = false;
    private int currentLevel;
    /// <summary>
    /// Wait before the cage slides in: 0 for the first question and 0.7 s after every fade.
    /// </summary>
    private float cageMoveInDelay;


    #region Sound

    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip GoodFXClip;
    private EduUtils.Sound.SoundClip BadFXClip;

    #endregion

    private void Start()
    {
        EduUtils.Sound.SoundManager.reset();

        sManager = EduUtils.Sound.SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, EduUtils.Sound.Channel.SFX);
        BadFXClip = sManager.addSound(BadFX, EduUtils.Sound.Channel.SFX);

        LevelSelector.LevelSelcted += LevelLoad;
        CanClick = true;
    }
    /// <summary>
    /// Compares the clicked key's ObjectSequence child index with the cage's. A match locks clicks,
    /// counts the answer and starts the exit sequence.
    /// </summary>
    private void doKeyLevelClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK)
            return;

        if (!CanClick)
            return;

        if (KeyWorng.Contains(target))
        {
            return;
        }


        if (target.GetComponent<ObjectSequence>().CurrentChildIndex == Cage.CurrentChildIndex)
        {
            CanClick = false;
            asked++;
            Debug.Log("Good");
            sManager.Play(GoodFXClip);
            StartCoroutine(DogMoveOutOfCage(target));
            return;
        }
        sManager.Play(BadFXClip);
        KeyWorng.Add(target);
        Debug.Log("Bad");

        if (Life.decreaseLifes() <= 0)
        {
            Debug.Log("End Game Bad");
            die(EduUtils.Interface.GameResult.FAILURE);
            return;
        }
    }
    /// <summary>
    /// Animates a solved question. It saves the key's position so MoveKeyToTable can restore it,
    /// then shrinks the key into the keyhole over 1.25 s. Next it switches the door to child 1,
    /// fades every bar of the cage's current child to transparent over 0.5 s, switches the door
    /// back to 0 and starts MoveCageOut.
    /// </summary>
    private IEnumerator DogMoveOutOfCage(GameObject target)
    {
        Instantiate(StarFX, target.transform.position, Quaternion.identity);
        keyClick = KeyNumbers[currentLevel].transform.Find(target.name);
        keyClickPosition = keyClick.position;

        target.transform.DOMove(KeyHole.transform.position, 1.25f);
        target.transform.DOScale(0, 1.25f);
        yield return new WaitForSeconds(1.25f);

        Door.setCurrentChildIndex(1);

        Color transparent = new Color(1, 1, 1, 0);
        foreach (Transform element in Cage.CurrentChild.transform)
        {
            SpriteRenderer barRenderer = element.gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
            barRenderer.sortingOrder = 5;
            barRenderer.DOColor(transparent, .5f).SetEase(Ease.Linear);
        }

        yield return new WaitForSeconds(0.5f);
        Door.setCurrentChildIndex(0);

        StartCoroutine(MoveCageOut());
        yield break;
    }
    private IEnumerator MoveCageOut()
    {
        Cage.gameObject.transform.DOMoveX(CageEndPosition, 1.5f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(1.5f);

        fadeScreen.FadeInOut(0.7f, 0.5f);
        yield break;
    }
    /// <summary>
    /// Only the INVISIBLE state moves the game on: the key is restored, and the next question waits
    /// 0.7 s before the cage moves.
    /// </summary>
    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            MoveKeyToTable();
            cageMoveInDelay = 0.7f;
            PutQuestion();
        }
    }
    private void MoveKeyToTable()
    {
        keyClick.position = keyClickPosition;
        // DogMoveOutOfCage scaled the key to 0, so the scale must be restored here along with the
        // position.
        keyClick.localScale = new Vector3(1.0f,1.0f);
    }
    private void PutQuestion()
    {
        if (asked >= ToAsk)
        {
            Debug.Log("End Game Good");
            die(EduUtils.Interface.GameResult.SUCCESS);
            return;
        }

        KeyWorng.Clear();
        // Draws the child index within the bounds set in LevelLoad: 0 to the level's key count
        // minus 1.
        Cage.setCurrentChildIndex(DogNumberRandom.getRandom());

        StartCoroutine(MoveCageIn());
    }
    private IEnumerator MoveCageIn()
    {
        yield return new WaitForSeconds(cageMoveInDelay);

        Cage.gameObject.transform.position = new Vector3(CageStartPosition, Cage.gameObject.transform.position.y, 0);
        Cage.gameObject.transform.DOMoveX(0, 1.5f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(1.5f);

        // Clicks reopen only after the cage has arrived.
        CanClick = true;
        yield break;
    }
    /// <summary>
    /// Runs when the level selector reports a level. It creates the fade screen and hooks
    /// doFadeScreen, shows that level's keys, adds a click handler to each key and sets its
    /// sprite's sorting order to 2, then asks the first question.
    /// </summary>
    private void LevelLoad(int LevelSelected)
    {
        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        KeyNumbers[LevelSelected].gameObject.SetActive(true);
        DogNumberRandom = new Randomizer(0, KeyNumbers[LevelSelected].transform.childCount - 1);

        foreach (Transform element in KeyNumbers[LevelSelected].transform)
        {
            element.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doKeyLevelClick;
            element.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = 2;
        }

        currentLevel = LevelSelected;
        PutQuestion();
    }
}

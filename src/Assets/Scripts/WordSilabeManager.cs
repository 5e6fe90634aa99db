/*
 * Runs a syllable-counting round: a word image with the needed syllable count is picked, moved
 * into place and its clip played, and the player clicks the button whose position in Buttons
 * equals the count minus one. PutQuestion draws the count and finds an unused word, LoadQuestion
 * and LoadAudio present it and raise CanClick, and ButtonGood animates a correct answer before
 * resetting the buttons and asking again. Wrong buttons drop to the third position, show a marker
 * child and cost a life, and further clicks on them are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using EduUtils;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;

public class WordSilabeManager : MainGameScript
{
    public LifeHUD Life;

    public AudioClip[] WordsFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public ObjectSequence Cuvinte;
    public GameObject[] Buttons;
    public Transform PositionWordImage;
    public Transform[] ButtonsPosition;

    public GameObject listenButton;
    public int ToAsk;

    [ReadOnly]
    public int asked;

    private Randomizer RandomSilabe;
    /// <summary>
    /// Syllable counts to draw from: 2 and 3 appear three times each and 1 appears twice, and
    /// PutQuestion reads the value at the index RandomSilabe returns.
    /// </summary>
    private int[] SilabeForQuestion = { 1, 1, 2, 2, 2, 3, 3, 3 };

    private int QuestionSilabeNeed;

    private bool CanClick = false;

    /// <summary>
    /// Word children already used this game; PutQuestion skips them.
    /// </summary>
    List<GameObject> QuestionWasPut = new List<GameObject>();

    List<GameObject> ButtonClickBad = new List<GameObject>();

    private SoundManager sManager;

    private SoundClip[] WordsFXClips;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        WordsFXClips = sManager.addSounds(WordsFX, "VOICE").ToArray();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");

        foreach (var item in Buttons)
        {
            item.AddComponent<MouseEventSystem>().MouseEvent += doNumarSilabeClik;
        }

        listenButton.AddComponent<MouseEventSystem>().MouseEvent += doListenButton;

        RandomSilabe = new Randomizer(SilabeForQuestion);

        PutQuestion();
    }

    void doListenButton(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CanClick && !sManager.IsPlaying(WordsFXClips[Cuvinte.CurrentChildIndex]))
        {
            CanClick = false;
            StartCoroutine(LoadAudio());
        }
    }

    void doNumarSilabeClik(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CanClick)
        {
            if (ButtonClickBad.Contains(target))
            {
                return;
            }
            // Button 0 stands for one syllable, button 1 for two, and so on.
            if (Array.IndexOf(Buttons, target) == (QuestionSilabeNeed - 1))
            {
                CanClick = false;
                sManager.Play(GoodFXClip);
                StartCoroutine(ButtonGood(target));
            }
            else
            {
                sManager.Play(BadFXClip);
                // Child 1 is the wrong-answer marker and ButtonsPosition[2] gives the lowered
                // height; ResetButtons undoes both.
                target.transform.GetChild(1).gameObject.SetActive(true);
                target.transform.DOMoveY(ButtonClickPosition(target, ButtonsPosition[2]).y, 0.5f)
                    .SetEase(Ease.Linear);
                Debug.Log("Bad");
                ButtonClickBad.Add(target);
                if (Life.decreaseLifes() <= 0)
                {
                    CanClick = false;
                    Debug.Log("End Game Bad");
                    die(GameResult.FAILURE);
                }
            }
        }
    }

    IEnumerator ButtonGood(GameObject target)
    {
        // Child 2 is the right-answer marker, shown while the button rises to ButtonsPosition[0].
        target.transform.GetChild(2).gameObject.SetActive(true);
        target.transform.DOMoveY(ButtonClickPosition(target, ButtonsPosition[0]).y, 0.5f)
        .SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.5f);

        Color transparent = new Color(1, 1, 1, 0);
        Cuvinte.CurrentChild.GetComponent<SpriteRenderer>().DOColor(transparent, 0.5f)
        .SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.5f);

        target.transform.GetChild(2).gameObject.SetActive(false);
        ResetButtons();

        yield return new WaitForSeconds(0.5f);

        PutQuestion();
    }

    IEnumerator LoadQuestion()
    {
        Cuvinte.CurrentChild.transform.DOMoveY(PositionWordImage.position.y, 1f)
        .SetEase(Ease.Linear);

        yield return new WaitForSeconds(1f);

        StartCoroutine(LoadAudio());
    }

    IEnumerator LoadAudio()
    {
        sManager.Play(WordsFXClips[Cuvinte.CurrentChildIndex]);
        // Clicks reopen 0.5 s before the clip ends.
        yield return new WaitForSeconds(sManager.Play(WordsFXClips[Cuvinte.CurrentChildIndex]).Length - 0.5f);
        CanClick = true;
    }

    void PutQuestion()
    {
        // asked is incremented first, so with ToAsk = 5 words are asked on calls 1 to 5, and the
        // sixth call ends the game as a success.
        asked++;
        if (asked > ToAsk)
        {
            Debug.Log("End Good Game");
            die(GameResult.SUCCESS);
            return;
        }

        QuestionSilabeNeed = SilabeForQuestion[RandomSilabe.getRandom()];
        int silabe;
        // A fresh randomizer over all word children is drawn from until a word matches the count
        // and has not been used.
        Randomizer RandomCuvant = new Randomizer(Cuvinte.children, true);
        do
        {
            Cuvinte.setCurrentChildIndex(RandomCuvant.getRandom());
            // Each word child's name must start with its syllable digit, because the first
            // character is parsed as the count; a name starting with '3' counts as three
            // syllables.
            silabe = int.Parse(Cuvinte.CurrentChild.name[0].ToString());
        } while (QuestionSilabeNeed != silabe || (QuestionWasPut.Contains(Cuvinte.CurrentChild)));

        QuestionWasPut.Add(Cuvinte.CurrentChild);
        ButtonClickBad.Clear();
        Debug.Log(QuestionSilabeNeed);
        StartCoroutine(LoadQuestion());
    }

    void ResetButtons()
    {
        foreach (var item in Buttons)
        {
            item.transform.GetChild(1).gameObject.SetActive(false);
            item.transform.DOMoveY(ButtonClickPosition(item, ButtonsPosition[1]).y, 0.5f)
            .SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Keeps the button's x and takes only the target height from ButtonState.
    /// </summary>
    Vector3 ButtonClickPosition(GameObject target, Transform ButtonState)
    {
        return new Vector3(target.transform.position.x, ButtonState.position.y, 0);
    }

}

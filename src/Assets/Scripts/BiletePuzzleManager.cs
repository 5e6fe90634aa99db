/*
 * Runs a ticket-matching round: a ticket is picked, slid to the centre and its voice clip played,
 * and the player must click the location whose index matches that ticket. Start registers the
 * sounds, hooks mouse handlers on every location and on the listen button, builds two randomizers
 * over 0–5 and 6–11, and puts the first question. Control passes between PutQuestion, TicketsAudio
 * and the click handlers through the CanClick flag, which is raised only near the end of the clip.
 * A correct click animates the ticket into place through LoadQuestion, which then puts the next
 * question, while wrong clicks cost lives until the LifeHUD runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using DG.Tweening.Core;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;

public class BiletePuzzleManager : MainGameScript
{
    public LifeHUD Life;

    public AudioClip[] TicketsFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public ObjectSequence Tickets;
    public GameObject[] Locations;

    private Randomizer BileteQuestionSet1;
    private Randomizer BileteQuestionSet2;
    /// <summary>
    /// Index 0–5 shared by the ticket child, its voice clip and the answer location; set in
    /// PutQuestion.
    /// </summary>
    private int QuestionIndex;

    public GameObject listenButton;

    /// <summary>
    /// Locations already clicked wrongly for the current question; further clicks on them are
    /// ignored, so they cost no extra life. Cleared in PutQuestion.
    /// </summary>
    List<GameObject> LocationClickBad = new List<GameObject>();
    private bool CanClick = false;

    public int toAsk = 5;

    [ReadOnly]
    public int asked;

    private SoundManager sManager;

    private SoundClip[] TicketsFXClips;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        TicketsFXClips = sManager.addSounds(TicketsFX, "VOICE").ToArray();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");

        foreach (var item in Locations)
        {
            item.AddComponent<MouseEventSystem>().MouseEvent += doLocatieClick;
        }

        listenButton.AddComponent<MouseEventSystem>().MouseEvent += doListenButtonClick;

        BileteQuestionSet1 = new Randomizer(0, 5);
        BileteQuestionSet2 = new Randomizer(6, 11);
        PutQuestion();
    }

    void doListenButtonClick(GameObject target, MouseEventType type)
    {
        // Replays are refused while the clip is still sounding, and clearing CanClick also locks
        // the locations until TicketsAudio raises it again.
        if (type == MouseEventType.CLICK && CanClick && !sManager.IsPlaying(TicketsFXClips[QuestionIndex]))
        {
            CanClick = false;
            StartCoroutine(TicketsAudio());
        }
    }

    void doLocatieClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CanClick)
        {
            if (LocationClickBad.Contains(target))
            {
                return;
            }
            // Location order must line up with ticket order: a click on Locations[2] is right only
            // when QuestionIndex is 2.
            if (QuestionIndex == Array.IndexOf(Locations, target))
            {
                sManager.Play(GoodFXClip);
                CanClick = false;
                StartCoroutine(LoadQuestion(target));
            }
            else
            {
                sManager.Play(BadFXClip);
                LocationClickBad.Add(target);
                Debug.Log("Bad");
                if (Life.decreaseLifes() <= 0)
                {
                    CanClick = false;
                    Debug.Log("End Game Bad");
                    die(GameResult.FAILURE);
                }
            }
        }
    }

    IEnumerator LoadQuestion(GameObject target)
    {
        Color transparent = new Color(1, 1, 1, 0);
        Color translucent = new Color(1, 1, 1, 0.5f);
        Color Normal = new Color(1, 1, 1, 1);

        SpriteRenderer TicketRender = Tickets.CurrentChild.GetComponent<SpriteRenderer>();

        // The ticket shrinks onto the chosen location while that location fades to half alpha;
        // after the ticket fades out, the location is restored before the next question.
        Tickets.CurrentChild.transform.DOMove(target.transform.position, 0.7f)
            .SetEase(Ease.Linear);

        Tickets.CurrentChild.transform.DOScale(0.4f, 0.7f);

        Locations[QuestionIndex].GetComponent<SpriteRenderer>().DOColor(translucent, 0.5f)
            .SetEase(Ease.Linear);

        yield return new WaitForSeconds(1);

        TicketRender.DOColor(transparent, 0.5f)
            .SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.5f);

        Locations[QuestionIndex].GetComponent<SpriteRenderer>().DOColor(Normal, 0.5f)
                .SetEase(Ease.Linear);

        PutQuestion();
    }

    void PutQuestion()
    {
        // asked is tested before it is incremented, so with toAsk = 5 questions are put while
        // asked is 0 to 4, and the sixth call ends the game as a success.
        if (asked >= toAsk)
        {
            Debug.Log("End Game Good");
            die(GameResult.SUCCESS);
            return;
        }

        // Picks which randomizer draws; the other one receives the mirrored index through
        // addBlock. Example: set 2 draws 8, so 2 is passed to set 1's rule and QuestionIndex folds
        // to 2.
        int randomRule = UnityEngine.Random.Range(0, 2);
        Randomizer rule1 = (randomRule == 0) ? BileteQuestionSet1 : BileteQuestionSet2;
        Randomizer rule2 = (randomRule == 0) ? BileteQuestionSet2 : BileteQuestionSet1;
        QuestionIndex = rule1.getRandom();
        rule2.randomRule.addBlock((QuestionIndex < 6) ? (QuestionIndex + 6) : (QuestionIndex - 6));
        QuestionIndex = (QuestionIndex > 5) ? (QuestionIndex - 6) : QuestionIndex;

        Tickets.setCurrentChildIndex(QuestionIndex);
        Debug.Log(Tickets.CurrentChild.name);
        LocationClickBad.Clear();
        // The ticket slides to x = 0 and only then does its clip play; asked counts the question
        // as soon as it is put.
        Tickets.CurrentChild.transform.DOMoveX(0, 1f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                StartCoroutine(TicketsAudio());
            });
        asked++;
    }

    IEnumerator TicketsAudio()
    {
        sManager.Play(TicketsFXClips[QuestionIndex]);
        // Clicks reopen 0.85 s before the clip ends; a clip shorter than that gives a non-positive
        // wait.
        yield return new WaitForSeconds(TicketsFXClips[QuestionIndex].Length - 0.85f);
        CanClick = true;
    }
}

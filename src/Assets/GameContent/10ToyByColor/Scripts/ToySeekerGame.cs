/*
 * Runs a toy-finding game: each question picks an item and names one of its two toys, and the
 * player must click the other toy. After that, the player clicks the shelf that is announced, the
 * toy jumps onto a free slot there, and the next question starts. Start registers sounds and click
 * handlers, then calls SetToysIndex, which sets up the toys and calls PutQ for the first question.
 * Two flags mark the phase: canClick allows toy clicks and shelfClick allows shelf clicks; a
 * correct toy sets up the shelf phase, and the jump's completion callback calls PutQ. A wrong
 * click in either phase costs a life, and reaching zero lives ends the game as a failure.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;
using System;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;

public class ToySeekerGame : MainGameScript
    {

    [Space]
    public LifeHUD lifeHud;
    [Header("== FX ==")]
    public AudioClip goodFX;
    public AudioClip badFX;
    [Header("== Voice ==")]
    public AudioClip[] ShelfClips;
    public AudioClip[] HandsClips;
    public AudioClip[] FrontVoiceClips;
    public AudioClip[] BackVoiceClips;
    [Space]
    public ParticleSystemCleaner starFX;
    public Transform listenButton;
    public Transform[] Shelfs;
    public Transform[] AllItems;
    [ReadOnly]
    public int Asked = 0;
    /// <summary>
    /// Total number of questions; PutQ reports success once Asked reaches it, so toAsk = 3 gives
    /// three questions.
    /// </summary>
    public int toAsk;

    private Randomizer questionRandom;
    private Randomizer shelfRandom;
    private int askedShelfIndex;
    private Transform selectedTarget;
    /// <summary>
    /// Toys clicked wrongly for the current question; PutQ replaces the list, and ToysClickEvent
    /// ignores later clicks on these toys.
    /// </summary>
    private List<Transform> badTargets;
    private ObjectSequence[] setSequence;
    /// <summary>
    /// True only between a correct toy click and a correct shelf click; while it is set, MakeSound
    /// replays the shelf prompt instead of the question.
    /// </summary>
    private bool shelfClick = false;
    /// <summary>
    /// Which of the item's first two ObjectSequence children the question names (0 or 1); the
    /// answer is the other one.
    /// </summary>
    private int toAskFromSet;
    private int askedQuestionIndex;

    public bool canClick = true;

    #region Sound

    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip goodFXClip;
    private EduUtils.Sound.SoundClip badFXClip;
    private EduUtils.Sound.SoundClip[] ShelfSounds;
    private EduUtils.Sound.SoundClip[] FrontVoiceSounds;
    private EduUtils.Sound.SoundClip[] BackVoiceSounds;
    private EduUtils.Sound.SoundClip[] HandVoiceSounds;
    /// <summary>
    /// Holds FrontVoiceSounds at 0 and BackVoiceSounds at 1, so MakeSound can pick the list with
    /// toAskFromSet.
    /// </summary>
    private List<SoundClip[]> SoundsArray;

    private string soundName = "";
    private string toyName = "";

    #endregion

    private void Start()
    {
        EduUtils.Sound.SoundManager.reset();

        sManager = EduUtils.Sound.SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, EduUtils.Sound.Channel.SFX);
        badFXClip = sManager.addSound(badFX, EduUtils.Sound.Channel.SFX);
      
        ShelfSounds = sManager.addSounds(ShelfClips, EduUtils.Sound.Channel.VOICE).ToArray();
        FrontVoiceSounds = sManager.addSounds(FrontVoiceClips, EduUtils.Sound.Channel.VOICE).ToArray();
        BackVoiceSounds = sManager.addSounds(BackVoiceClips, EduUtils.Sound.Channel.VOICE).ToArray();
        HandVoiceSounds = sManager.addSounds(HandsClips, EduUtils.Sound.Channel.VOICE).ToArray();

        SoundsArray = new List<SoundClip[]> { FrontVoiceSounds, BackVoiceSounds };
        
        foreach (Transform t in Shelfs)
        {
            t.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ShelfClickEvent;
        }

        listenButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += MakeSound;

        questionRandom = new Randomizer(AllItems);
        shelfRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(Shelfs);

        // Must run last, because it leads into PutQ, which uses the sounds, randomizers and
        // handlers set up above.
        SetToysIndex();
    }
    /// <summary>
    /// Plays the prompt for the current phase: the shelf clip during the shelf phase, a hand clip
    /// for item 0, and otherwise the front or back clip at the named sequence's child index. Each
    /// branch skips playing if that clip is already playing, so repeated listen clicks don't
    /// restart it. PutQ and SelectShelf call it directly with a null target, which this method
    /// never reads.
    /// </summary>
    private void MakeSound(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK)
            return;

        if (shelfClick)
        {
            if (!sManager.IsPlaying(ShelfSounds[askedShelfIndex]))
            {
                sManager.Play(ShelfSounds[askedShelfIndex]);
            }
            return;
        }

        if (askedQuestionIndex == 0)
        {
            if (!sManager.IsPlaying(toAskFromSet == 0 ? HandVoiceSounds[0] : HandVoiceSounds[1]))
            {
                sManager.Play(toAskFromSet == 0 ? HandVoiceSounds[0] : HandVoiceSounds[1]);
            }
            return;
        }
        else
        {
            if (!sManager.IsPlaying(toAskFromSet == 0 ? SoundsArray[0][setSequence[0].CurrentChildIndex] : SoundsArray[1][setSequence[1].CurrentChildIndex]))
            {
                sManager.Play(toAskFromSet == 0 ? SoundsArray[0][setSequence[0].CurrentChildIndex] : SoundsArray[1][setSequence[1].CurrentChildIndex]);
            }
        }
    }
    /// <summary>
    /// Fixes which child each item's two sequences show and wires toy click handlers before the
    /// first question. Item 0 keeps its current children and gets a handler on every sequence.
    /// Every other item gives one of its first two sequences a value from frontRandomizer (0–6) and
    /// the other a value from backRandomizer (7–13), then wires the two children now shown.
    /// </summary>
    private void SetToysIndex()
    {
        Randomizer frontRandomizer = new Randomizer(0, 6);
        Randomizer backRandomizer = new Randomizer(7, 13);

        frontRandomizer.randomRule.addBlock(2);
        frontRandomizer.randomRule.addBlock(3);

        for (int i = 0; i < AllItems.Length; i++)
        {
            ObjectSequence[] sequences = AllItems[i].GetComponentsInChildren<ObjectSequence>();

            int rand = UnityEngine.Random.Range(0, 2);
            // rand chooses which of sequences 0 and 1 draws from frontRandomizer, and randOpposite
            // is the other; for example, rand = 1 gives randOpposite = 0.
            int randOpposite = rand == 0 ? 1 : 0;

            if (i == 0)
            {
                for (int j = 0; j < sequences.Length; j++)
                {
                    sequences[j].CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += ToysClickEvent;
                }
            }
            else 
            {
                sequences[rand].setCurrentChildIndex(frontRandomizer.getRandom());
                sequences[randOpposite].setCurrentChildIndex(backRandomizer.getRandom());

                sequences[rand].CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += ToysClickEvent;
                sequences[randOpposite].CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += ToysClickEvent;
            }
        }
        
        PutQ();
    }

    /// <summary>
    /// Starts the next question or ends the game. It draws an item, chooses which of its two
    /// sequences to name, and stores the other sequence's current child name in toyName as the
    /// answer. It then re-enables the listen button and plays the prompt. Example: toAskFromSet = 1
    /// names setSequence[1]'s child, and the answer becomes setSequence[0]'s child name.
    /// </summary>
    private void PutQ()
    {
        if (Asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(EduUtils.Interface.GameResult.SUCCESS);
            return;
        }
        badTargets = new List<Transform>();

        string question = "";

        askedQuestionIndex = questionRandom.getRandom();
        setSequence = AllItems[askedQuestionIndex].GetComponentsInChildren<ObjectSequence>();

        toAskFromSet = UnityEngine.Random.Range(0, 2);

        // If the chosen sequence's child index is above 6, the other sequence is named instead; 6
        // is the upper bound given to frontRandomizer in SetToysIndex.
        if (setSequence[toAskFromSet].CurrentChildIndex > 6)
            toAskFromSet = toAskFromSet == 0 ? 1 : 0;

        if (askedQuestionIndex == 0)
        {
            question =  toAskFromSet == 0 ? "Jucaria din mâna stanga a lui bondarel " : "Jucaria din mâna dreapta a lui bondarel";        
        }
        else
        {
            question = toAskFromSet == 0 ? "Jucaria din fata lui " + setSequence[toAskFromSet].CurrentChild.name : "Jucaria din spatele lui " + setSequence[toAskFromSet].CurrentChild.name;
        }

        toyName = toAskFromSet == 0 ? setSequence[toAskFromSet + 1].CurrentChild.name : setSequence[toAskFromSet - 1].CurrentChild.name;

        listenButton.GetComponent<CircleCollider2D>().enabled = true;
        // Counted here, before any answer, which is why the end check at the top uses >=.
        Asked++;
        canClick = true;
        soundName = question;
        // Plays the new prompt right away, as a listen-button click would.
        MakeSound(null, MouseEventType.CLICK);
        DoSoundClip();
    }
    /// <summary>
    /// Only logs the text held in soundName, which PutQ and SelectShelf set before calling it.
    /// </summary>
    public void DoSoundClip()
    {
        Debug.Log(soundName);
    }
    /// <summary>
    /// Starts the shelf phase: draws shelves until isFull reports one with a free slot, stores it
    /// in askedShelfIndex and plays its prompt. It then enables every shelf collider, including
    /// those disabled by wrong clicks earlier.
    /// </summary>
    private void SelectShelf()
    {
        // Indexed by askedShelfIndex, so it needs one entry per element of Shelfs.
        string[] shelfNames = new string[] { "Pe raftul de sus ", "Pe raftul din mijloc ", " Pe raftul de jos " };
      
        do
        {
            askedShelfIndex = shelfRandom.getRandom();
        } while (isFull(askedShelfIndex));

        soundName = shelfNames[askedShelfIndex];
        MakeSound(null, MouseEventType.CLICK);
        DoSoundClip();
        for (int i = 0; i < Shelfs.Length; i++)
        {
            Shelfs[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// A shelf counts as full when both its first and second children are active; putToyToShelf
    /// activates one inactive child for each placed toy.
    /// </summary>
    private bool isFull(int askedShelf)
    {
        if (Shelfs[askedShelf].transform.GetChild(0).gameObject.activeSelf && Shelfs[askedShelf].transform.GetChild(1).gameObject.activeSelf)
        {     
            return true;
        }
        return false;
    }
    /// <summary>
    /// Handles toy clicks while canClick is true. A toy whose name equals toyName is correct: its
    /// MouseEventSystem is destroyed, toy clicks are locked and the shelf phase begins. Any other
    /// toy costs a life and is added to badTargets, so clicking it again costs nothing. When
    /// decreaseLifes returns 0 or less, the game fails and the bad sound is not played.
    /// </summary>
    private void ToysClickEvent(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK)
            return;

        if (!canClick)
            return;

        if (badTargets.Contains(target.transform))
        {
            return;
        }

        if (target.name.Equals(toyName))
        {
            Debug.Log("Good!");
            sManager.StopAll();
            sManager.Play(goodFXClip);
            Instantiate(starFX, target.transform.position, transform.rotation);
            // Kept for putToyToShelf, which jumps this toy onto the shelf.
            selectedTarget = target.transform;
            Destroy(target.GetComponent<MouseEventSystem>());
            canClick = false;
            shelfClick = true;
            SelectShelf();
        }
        else
        {
            if (lifeHud.decreaseLifes() <= 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD!");
                die(EduUtils.Interface.GameResult.FAILURE);
                return;
            }
            badFXClip.Play();
            badTargets.Add(target.transform);
            Debug.Log("Bad");
        }
    }
    /// <summary>
    /// Handles shelf clicks only during the shelf phase. The clicked shelf's position in Shelfs
    /// must equal askedShelfIndex. A wrong shelf costs a life and has its collider disabled, so it
    /// can't be clicked again until SelectShelf runs.
    /// </summary>
    private void ShelfClickEvent(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK)
            return;

        if (!shelfClick)
            return;

        if (Array.IndexOf(Shelfs,target.transform) == askedShelfIndex)
        {
            // Cleared first, so further shelf clicks are ignored while the toy moves.
            shelfClick = false;
            sManager.StopAll();
            goodFXClip.Play();
            Debug.Log("Good!");
            Instantiate(starFX, Vector3.zero, transform.rotation);
            putToyToShelf();
           
        }
        else
        {
            if (lifeHud.decreaseLifes() <= 0)
            {
                shelfClick = false;
                Debug.Log("END GAME BAD!");
                die(EduUtils.Interface.GameResult.FAILURE);
                return;
            }
            badFXClip.Play();
            target.GetComponent<BoxCollider2D>().enabled = false;
            Debug.Log("Bad!");
        }
    }
    /// <summary>
    /// Places the selected toy on the asked shelf. It activates the shelf's first inactive child,
    /// which SelectShelf ensured is among the first two, and jumps the toy there with height 2.5,
    /// one jump and a duration of one second. The toy's sorting order is raised by 2 for the flight
    /// and lowered in the completion callback, which then calls PutQ. The listen button stays
    /// disabled until PutQ re-enables it.
    /// </summary>
    private void putToyToShelf()
    {       
        listenButton.GetComponent<CircleCollider2D>().enabled = false;
        Transform Parent=null;
        for (int i = 0; i < Shelfs[askedShelfIndex].transform.childCount; i++)
        {
            if (!Shelfs[askedShelfIndex].transform.GetChild(i).gameObject.activeSelf)
            {
                Parent = Shelfs[askedShelfIndex].transform.GetChild(i);
                break;
            }           
        }
        Parent.gameObject.SetActive(true);
        selectedTarget.GetComponent<SpriteRenderer>().sortingOrder += 2;
        selectedTarget.transform.DOJump(Parent.position, 2.5f, 1, 1).OnComplete(() =>
         {
             selectedTarget.GetComponent<SpriteRenderer>().sortingOrder -= 2;
             PutQ();
             return;
         });
    }
}

/*
 * Runs a scrolling round in which sets of buttons spawn on a timer, slide left, and are judged
 * when they reach the end. In each set, one button gets its child-3 frame from ButtonGoodRandom
 * and the others get theirs from a 17-to-37 Randomizer. A click counts as good when that frame is
 * below 17, and the good click sets the button's own sequence to frame 2. When the set's slide
 * ends, VerifyButton reads frame 2 to decide whether the set was cleared or costs a life.
 * Spawning, click handling and the two verify methods share asked, ColReachEnd, CanClick and
 * IsDieActive. The game ends when lives run out or when ToAsk sets have reached the end.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

using EduUtils.GameUtil;

public class ButtoneCuLitereManager : MainGameScript
{
    public LifeHUD Life;
    
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public Transform[] ButtonsPosition;
    public Transform SetButtonsPosition;
    public Transform ButtonPrefab;

    public Transform[] Backgrounds;

    public ParticleSystem StarFX;

    /// <summary>
    /// Total number of sets spawned, and also the number of sets that must reach the end for a good
    /// ending.
    /// </summary>
    public int ToAsk;
    [ReadOnly] public int asked;
    /// <summary>
    /// Counts sets that finished their slide without ending the game; VerifyLevel compares it with
    /// ToAsk.
    /// </summary>
    [ReadOnly] public int ColReachEnd;

    public float ColSecondToMove;
    public float ColTimeToSpwan;

    /// <summary>
    /// Created once in Start, so its draws continue across all sets.
    /// </summary>
    private Randomizer ButtonGoodRandom;

    private TimeCalculator MoveGoodCol;


    /// <summary>
    /// Every spawned set is appended and never removed, so index always points at the set just
    /// added.
    /// </summary>
    private List<Transform> SetButtonsList = new List<Transform>();
    /// <summary>
    /// Buttons already clicked wrongly; later clicks on them are ignored, so one mistake costs at
    /// most one life.
    /// </summary>
    private List<GameObject> ClickBad = new List<GameObject>();

    private bool CanClick = true;

    private int index = 0;

    /// <summary>
    /// Set once die has been called, so later set arrivals or wrong clicks neither cost lives nor
    /// call die again.
    /// </summary>
    private bool IsDieActive = false;
    
    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");

        MoveGoodCol = new TimeCalculator(24, ColSecondToMove);

        ButtonGoodRandom = new Randomizer(0, 16);

       // The first set spawns immediately, then one every ColTimeToSpwan seconds until
       // CreateSetButtons cancels the repeat.
       InvokeRepeating("CreateSetButtons", 0, ColTimeToSpwan);
       
        MoveBackground();
    }

    private void CreateSetButtons()
    {
        // Integer Random.Range excludes the upper bound, so the good button is child 0, 1 or 2 of
        // the set; ButtonsPosition needs at least three entries.
        int ButtonElementGood = Random.Range(0 , 3);

        var ButtanParent = Instantiate(SetButtonsPosition, SetButtonsPosition.position, Quaternion.identity);

        foreach (Transform subtransform in ButtonsPosition)
        {
            Instantiate(ButtonPrefab, subtransform.position, Quaternion.identity).SetParent(ButtanParent);
        }

        SetButtonsList.Add(ButtanParent);

        var SetButoaneClone = SetButtonsList[index];

        Randomizer ButtonRandom = new Randomizer(17, 37);

        // Every button gets a click handler and a frame from ButtonRandom; the good button's frame
        // is then overwritten below.
        foreach (Transform button in SetButoaneClone)
        {
            button.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doButtonClick;
            button.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(ButtonRandom.getRandom());
        }


        SetButoaneClone.GetChild(ButtonElementGood).GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(ButtonGoodRandom.getRandom());

        // Slides the whole set to x = -12 at constant speed; only on arrival is the set judged and
        // the win condition checked.
        SetButoaneClone.DOMoveX(-12, ColSecondToMove).SetEase(Ease.Linear).OnComplete(() => 
        { 
            VerifyButton(SetButoaneClone, ButtonElementGood);
            VerifyLevel();
         });


        index++;
        asked++;
        // Once ToAsk sets exist, spawning stops; for example, ToAsk 5 cancels the repeat right
        // after the fifth set.
        if (asked >= ToAsk)
        {
            CancelInvoke();
        }
        
    }

    private void VerifyButton(Transform Buttons, int ButtonElementGood)
    {
        // Frame 2 is what doButtonClick writes on the good button's own sequence, so any other
        // frame means the good button was never clicked.
        if (Buttons.GetChild(ButtonElementGood).GetComponent<ObjectSequence>().CurrentChildIndex != 2)
        {
            Destroy(Buttons.gameObject);
            // After the game has ended, late sets are only destroyed.
            if(IsDieActive)
            {
                return;
            }
            
            // Ending the game here returns before ColReachEnd is counted, so VerifyLevel cannot
            // also report a good ending.
            if (Life.decreaseLifes() <= 0)
            {
                CanClick = false;
                Debug.Log("End Game Bad");
                CancelInvoke();
                if (!IsDieActive)
                {
                    IsDieActive = true;
                    die((int)EndGameState.Bad);
                }
                return;
            }
           
        }
        else
        {
            Destroy(Buttons.gameObject);
            Debug.Log("Col Good");
        }
        ColReachEnd++;
    }

    private void VerifyLevel()
    {
        // Reached only when all ToAsk sets arrived without lives running out.
        if(ColReachEnd >= ToAsk)
        {
            CanClick = false;
            Debug.Log("End Game Good");
            if (!IsDieActive)
            {
                IsDieActive = true;
                die((int)EndGameState.Good);
            }
        }
    }

    private void doButtonClick(GameObject target, MouseEventType type)
    {
       if (type == MouseEventType.CLICK)
            if (CanClick)
            {
                if (ClickBad.Contains(target))
                    return;

                // Frames below 17 come from ButtonGoodRandom, so this tests whether the clicked
                // button is its set's good one.
                if (target.transform.GetChild(3).GetComponent<ObjectSequence>().CurrentChildIndex < 17)
                {
                    CanClick = false;
                    Instantiate(StarFX, target.transform.position, Quaternion.identity);
                    // Marks the button for VerifyButton; clicking it again only repeats the star
                    // and the sound.
                    target.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                    sManager.Play(GoodFXClip);
                    Debug.Log("Good");
                    CanClick = true;
                }
                else
                {
                    ClickBad.Add(target);
                    sManager.Play(BadFXClip);
                    Debug.Log("Bad");

                    if (IsDieActive)
                        return;

                    if (Life.decreaseLifes() <= 0)
                    {
                        CanClick = false;
                        Debug.Log("End Game Bad");
                        CancelInvoke();
                        if (!IsDieActive)
                        {
                            IsDieActive = true;
                            die((int)EndGameState.Bad);
                        }
                    }
                }
            }

    }

    private void MoveBackground()
    {
        // One duration, computed from Backgrounds[0]'s current position to -19.17, is reused for
        // every leg of this cycle.
        float duration = MoveGoodCol.calcTime(Backgrounds[0].position, new Vector3(-19.17f,0,0));
        Debug.Log(duration);
           // The two backgrounds leapfrog: each slides to -19.17, jumps to 19.17 and slides back
           // to 0, so one enters while the other leaves.
           Backgrounds[0].DOMoveX(-19.17f, duration).SetEase(Ease.Linear)
           .OnComplete(() => 
           { 
               Backgrounds[0].position = new Vector3(19.17f, 0, 0);
                Backgrounds[0].DOMoveX(0, duration).SetEase(Ease.Linear);
           });
       
       Backgrounds[1].DOMoveX(0, duration).SetEase(Ease.Linear)
       .OnComplete(() =>
       {
           Backgrounds[1].DOMoveX(-19.17f, duration).SetEase(Ease.Linear).OnComplete(() =>
           {
               Backgrounds[1].position = new Vector3(19.17f, 0, 0);
               // Restarts the cycle after Backgrounds[1] has finished both legs, so the loop runs
               // for the life of the scene.
               MoveBackground();
           });
       });
    }
}

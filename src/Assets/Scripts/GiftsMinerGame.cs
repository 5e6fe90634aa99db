/*
 * Runs a claw-crane collecting game over several levels. Each level shows levelIndex + 2 kids and
 * scatters toys, two or three fruits and, from level 1 on, one gift box. A tap pauses the crane's
 * swinging tween and drives the crane toward moveTarget. A trigger hit then either grabs an object
 * or aborts at a wall. Grabbed fruit refills the countdown bar. Toys, and the toys that come out
 * of gift boxes, fly to the next unserved kid. When the bar empties, a life is lost. When every
 * kid is served, the particle callback either ends the game or fades into the next level. canClick
 * and the paused state of the crane tween are switched back and forth along this path, so each
 * grab must finish before the next tap is accepted.
 */
using EduUtils;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftsMinerGame : MainGameScript
{
    

    public LifeHUD lifeHud;

    public bool canClick = true;

    public AudioClip goodFX, badFX, clickFX;
    public Transform Crane, moveTarget, ClawCenterPoint, tapScreen;
    public ParticleSystemCleaner starsFX;
    public ObjectSequence[] Kids;
    public ObjectSequence GiftsSequence, ToysSequence, fruitsSequence;

    public SpriteRenderer fadeScreen;
    public ScalingBar bar;
    public Transform topLeft, bottomRight;
    public Transform[] Claws;
    /// <summary>
    /// Starting level. It rises by one each time a level is completed.
    /// </summary>
    [Range(0,4)]public int levelIndex;
    public float minimumRange, maxTimePerRound,
                 increasePrecentageIndex;
    /// <summary>
    /// activedKids is the number of kids in play this level. kidIndex is the next kid to receive a
    /// toy.
    /// </summary>
    private int activedKids, kidIndex;
    private Vector3 craneInitPosition;
    private Tween craneTween;
    
    private List<Transform> SpawnedGifts;

    SoundManager sManager;
    SoundClip goodFXClip,badFXClip,clickFXClip;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX,"SFX");
        badFXClip = sManager.addSound(badFX,"SFX");
        clickFXClip = sManager.addSound(clickFX,"SFX");
        // Needs at least one tween registered with the id CRANE before Start runs. The first one
        // found is the one that gets paused and resumed.
        craneTween = DOTween.TweensById("CRANE")[0];
        craneInitPosition = Crane.transform.position;
        // The crane's trigger reports every collider it enters, so walls as well as collectable
        // objects come through GiftEntered.
        Crane.gameObject.AddComponent< ColliderEventSystem>().TriggerEntered += GiftEntered;
        tapScreen.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ScreenTouchEvent;

        fadeScreen.gameObject.SetActive(true);
        SetLevelValues();
    }

    Tweener barTween;


    
    /// <summary>
    /// Restarts the countdown from 100 to 0 over maxTimePerRound seconds. Any running bar tween is
    /// killed first, so only one countdown drives the bar.
    /// </summary>
    private void decreaseBarPrecentage()
    {
        if (barTween != null)
        {
            barTween.Kill();
        }
        setBarPrecentage(100);
        barTween = DOTween.To(getBarPrecentage, setBarPrecentage, 0, maxTimePerRound).SetEase(Ease.Linear).OnComplete(()=> {
            CheckBarPrecentage();
        });
    }
    float getBarPrecentage()
    {
        return bar.precentage;
    }
    void setBarPrecentage(float v)
    {
        bar.precentage = v;
    }

    void CheckBarPrecentage()
    {
        // The bar is restarted before a life is taken. On game over, KillAll then also stops the
        // countdown that was just restarted.
        decreaseBarPrecentage();
        if (lifeHud.decreaseLifes() <= 0)
        {
            if (!gameIsDead)
            {
                DOTween.KillAll();
                Debug.Log("END GAME BAD!");
                die(GameResult.FAILURE);
            }
        }
        else
        {
            badFXClip.Play();
        }
    }
    void SetLevelValues()
    {
        setBarPrecentage(100);
        SpawnedGifts = new List<Transform>();
        // Level 0 shows 2 kids and level 4 shows 6, so Kids must hold at least activedKids
        // entries.
        activedKids = levelIndex + 2;
        // All kids draw their look from the child list of the first kid, so every kid sequence is
        // expected to share that layout.
        Randomizer kidsRandomizer = new Randomizer(Kids[0].children);
        for (int i = 0; i < activedKids; i++)
        {
            Kids[i].gameObject.SetActive(true);            
            Kids[i].setCurrentChildIndex(kidsRandomizer.getRandom());
            // Each kid holds a nested sequence. It is reset to child 0 here and switched to child
            // 1 when the kid receives a toy.
            Kids[i].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(0);
        }
        
        fadeScreen.DOFade(0, .6f).OnComplete(()=>
        {
            SpawnGifts();
        });
    }

    void SpawnGifts()
    {
        Randomizer toyRandomizer = new Randomizer(ToysSequence.children);
        Randomizer giftRandomizer = new Randomizer(GiftsSequence.children);
        Randomizer fruitRandomizer = new Randomizer(fruitsSequence.children);
        // An integer Random.Range excludes its upper bound, so this yields 2 or 3.
        var fruitCount = Random.Range(2, 4);
        if (levelIndex > 0)
        {
            spawnCurrentObject(GiftsSequence, giftRandomizer);
        }
        // One toy is spawned per kid, followed by the fruits. For example, level 1 gives 1 gift
        // box, 3 toys and 2–3 fruits.
        for(int i = 0; i < activedKids + fruitCount; i++)
        {
            if (i < activedKids)
            {
                spawnCurrentObject(ToysSequence, toyRandomizer);
            }
            else {
                spawnCurrentObject(fruitsSequence, fruitRandomizer);
            }
        }
        StartCoroutine(DoGiftsApearAnim());
    }
    void spawnCurrentObject(ObjectSequence currentObjectSequence, Randomizer objectRandomizer)
    {
        // Each spawn is added to SpawnedGifts straight away, so the next position avoids it.
        ObjectSequence spawnedGift = Instantiate(currentObjectSequence, GetRandomPosition(), Quaternion.identity);
        spawnedGift.setCurrentChildIndex(objectRandomizer.getRandom());
        SpawnedGifts.Add(spawnedGift.transform);
    }

    IEnumerator DoGiftsApearAnim()
    {
        yield return new WaitForSeconds(.3f);
        for (int i = 0; i < SpawnedGifts.Count; i++)
        {
            // Objects are grown one after another, 0.2 s apart. Clicks and the countdown start
            // only after the last one has begun.
            SpawnedGifts[i].transform.DOScale(1f, .2f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(.2f);
        }
        decreaseBarPrecentage();
        canClick = true;
    }

    void ScreenTouchEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            clickFXClip.Play();
            // Further taps are blocked until the grab or the wall abort has finished and clicks
            // are enabled again.
            canClick = false;
            // pause animatie
            craneTween.TogglePause();
            Crane.transform.DOMove(moveTarget.position, 3);
        }
       

    }
    //Colliders

    void GiftEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Hitting a wall stops the crane's descent and sends it back empty-handed. The crane
        // collider is disabled so the crane cannot trigger again on the way.
        if (other.name.Contains("wall"))
        {
            eventTarget.transform.GetComponent<BoxCollider2D>().enabled = false;
            eventTarget.transform.DOKill();
            CheckForGiftAndReset(null);
        }
        if (other.CompareTag("gift") || other.CompareTag("fruit"))
        {
            eventTarget.transform.GetComponent<BoxCollider2D>().enabled = false;
            
            // The grabbed object's collider is turned off so it cannot be hit again while it hangs
            // from the claw.
            other.GetComponent<PolygonCollider2D>().enabled = false;
            StartCoroutine(ClawsAnim(other.transform));
        }        
    }

    IEnumerator ClawsAnim(Transform target)
    {
        for (int i = 0; i < Claws.Length; i++)
        {
            // The first claw turns -40 degrees and the rest turn +40, which opens them apart.
            Claws[i].DOLocalRotate(new Vector3(0, 0, i == 0 ? -40 : 40), .5f);
        }
        yield return new WaitForSeconds(.09f);
        // The crane's movement is killed shortly after contact, so it stops close to the object.
        Crane.DOKill();
        yield return new WaitForSeconds(.6f);
        for (int i = 0; i < Claws.Length; i++)
        {
            Claws[i].DOLocalRotate(Vector3.zero, .5f);
        }
        // The hit collider sits under the spawned sequence root. Re-parenting that root to the
        // claw centre makes the whole object ride up with the crane.
        target.transform.parent.SetParent(ClawCenterPoint);
        target.transform.parent.DOLocalMove(Vector3.zero, .4f);
        yield return new WaitForSeconds(.2f);
        
        
        CheckForGiftAndReset(target);

    }

    void CheckForGiftAndReset(Transform target)
    {
        Crane.transform.DOMove(craneInitPosition, .5f).OnComplete(()=> {
            
            // The collider is re-enabled only after the crane is back at its start, so nothing is
            // picked up on the return trip.
            Crane.transform.GetComponent<BoxCollider2D>().enabled = true;
            if (target != null)
            {
                if (target.tag == "fruit")
                {
                    Destroy(target.transform.parent.gameObject);
                    canClick = true;
                    craneTween.TogglePause();
                    barTween.Kill();
                    // Fruit extends the countdown. The new tween runs for the share of
                    // maxTimePerRound that matches the bar level. For example, with 20 s per
                    // round, a bar at 40 and a bonus of 30, the bar goes to 70 and empties in 14
                    // s.
                    setBarPrecentage(bar.precentage + increasePrecentageIndex);
                    barTween = DOTween.To(getBarPrecentage, setBarPrecentage, 0, maxTimePerRound * (bar.precentage/100)).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        CheckBarPrecentage();
                    });
                }
                else
                {
                    ParticleSystemCleaner particleCleaner = Instantiate(starsFX, target.position, Quaternion.identity);
                    particleCleaner.ParticleSystemDone += EffectDone;
                    goodFXClip.Play();

                    Transform[] gifts;

                    float countDuration = .5f;

                    // A gift box is destroyed and replaced by the toys it holds. Destroy takes
                    // effect at the end of the frame, so target.position can still be read in
                    // getGifts.
                    if (target.name.Contains("cadou"))
                    {
                        Destroy(target.transform.parent.gameObject);
                        gifts = getGifts(target);
                    }
                    else
                    {
                        gifts = new Transform[1] { target };                        
                    }

                    

                    for (int j = 0; j < gifts.Length; j++)
                    {
                        // A variable declared inside the loop gives each completion callback its
                        // own toy to destroy.
                        Transform toyTransform = gifts[j];
                        toyTransform.transform.localScale = Vector3.one;
                        Kids[kidIndex].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(1);
                        // Toys leave 0.5 s apart, and each one goes to a different kid.
                        toyTransform.transform.DOMove(Kids[kidIndex].transform.position, 1f).SetDelay(countDuration * j).OnComplete(() =>
                        {
                            Destroy(toyTransform.gameObject);
                        });
                        kidIndex++;
                    }

                    

                    if (kidIndex >= activedKids)
                    {
                        // Once every kid is served, the countdown is stopped so no life can be
                        // lost while the level wraps up.
                        barTween.Kill();
                    }
                }
            }
            else
            {
                canClick = true;
                craneTween.TogglePause();
            }
        });
    }
    void EffectDone(ParticleSystemEvent target)
    {
        // Clicks and the crane's swinging resume only after the stars effect has finished.
        canClick = true;
        
        if (kidIndex >= activedKids)
        {
            canClick = false;
            // The game is won when a level has used every kid slot.
            if (activedKids >= Kids.Length)
            {
                Debug.Log("END GAME GOOD!");
                die(GameResult.SUCCESS);
                return;
            }

            kidIndex = 0;
            fadeScreen.DOFade(1, .3f).OnComplete(()=>
            {                
                levelIndex++;
                foreach (Transform g in SpawnedGifts)
                {
                    // Destroyed objects compare equal to null in Unity, so leftovers that were
                    // already collected are skipped.
                    if (g != null)
                    {
                        Destroy(g.gameObject);
                    }
                }
                SetLevelValues();
            });            
        }
        // On a level change this also runs before the fade has finished, so the crane resumes
        // while the next level is built.
        craneTween.TogglePause();
    }
    Transform[] getGifts(Transform target)
    {
        // Gives two toys while at least two kids are still unserved, otherwise one. For example,
        // with 3 kids, kidIndex 0 gives 2 toys and kidIndex 2 gives 1.
        Transform[] gifts = new Transform[kidIndex >= activedKids -1 ? 1 : 2];
        Randomizer random = new Randomizer(ToysSequence.children);
        for (int i =0; i < gifts.Length; i++)
        {
            var g = Instantiate(ToysSequence, target.position, Quaternion.identity);
           
            g.setCurrentChildIndex(random.getRandom());
            // The toys' colliders are disabled so the crane cannot grab them. Their sorting order
            // is raised by 2 so they draw in front of other objects during the flight.
            g.CurrentChild.GetComponent<PolygonCollider2D>().enabled = false;
            g.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder += 2;
            gifts[i] = g.transform;            
        }
        return gifts;
    }
    Vector3 GetRandomPosition()
    {
        Vector3 point = Vector3.zero;
        bool randomPointFound = false;
        // Same rejection sampling as for placing objects: points are drawn until one lies farther
        // than minimumRange from every spawned object, with no limit on the number of tries.
        while (!randomPointFound)
        {
            float posX = Random.Range(topLeft.position.x, bottomRight.position.x);
            float posY = Random.Range(bottomRight.position.y, topLeft.position.y);
            point = new Vector3(posX, posY, 0);
            randomPointFound = !hasOverlap(point);
        }
        return point;
    }
    bool hasOverlap(Vector3 point)
    {
        foreach (Transform g in SpawnedGifts)
        {
            if (Vector3.Distance(point, g.position) <= minimumRange)
            {
                return true;
            }
        }
        return false;
    }
}

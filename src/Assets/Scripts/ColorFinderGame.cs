/*
 * Runs a colour-mixing game in which balls keep spawning below the play area and drift between
 * random non-overlapping points inside the topLeft/bottomRight box. The player clicks two balls,
 * and their child sprite names are joined and looked up in CorrectAnswers. A match merges the pair
 * at their midpoint into a result ball that flies to one of the Dogs and fills the matching
 * ScalingBar, and the game succeeds once every bar reaches 100. A miss costs a life through
 * TakeLife. canClick and lastTarget carry the selection state from one click to the next.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ColorFinderGame : MainGameScript
{
    public List<BallManager> Balls = new List<BallManager>();
    public LifeHUD lifeHud;
    public float minimumRange = 0.7f;

    /// <summary>
    /// Entries i and i + 3 hold the same pair in opposite order, so either click order matches; the
    /// found index is folded into 0–2 to pick a dog, a bar and a result sprite.
    /// </summary>
    private string[] CorrectAnswers = new string[] {
        "rosualbastru",
        "rosugalben",
        "galbenalbastru",
        "albastrurosu",
        "galbenrosu",
        "albastrugalben"
    };
    private Randomizer BallColorRandom;

    private BallManager lastTarget;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public Transform[] Dogs;
    public ScalingBar[] Bars;
    public BallManager ballPrefab;

    public ObjectSequence ResultBallSequence;

    public ParticleSystemCleaner toonSplashFX;

    public bool canClick = false;

    public Transform topLeft;
    public Transform bottomRight;

    public float moveDuration;
    public float delay;
    public float scaleIndex;
    public float distance;

    public int maxBallsIndex;
    private TimeCalculator tCalc;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        tCalc = new TimeCalculator(distance, 1f);
        BallColorRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(ballPrefab.ballsSprites.children, false);
        StartCoroutine("doBallSpawn");
    }

    IEnumerator doBallSpawn()
    {
        while (true)
        {
            // The count is checked before the wait, so restarting this coroutine spawns a ball at
            // once when below maxBallsIndex.
            if (Balls.Count < maxBallsIndex)
            {
                // New balls start at y = -8 at a random x and tween to their first target.
                Vector3 pos = new Vector3(UnityEngine.Random.Range(topLeft.position.x, bottomRight.position.x), -8, 0);

                BallManager ball = Instantiate(ballPrefab, pos, Quaternion.identity);
                ball.ballsSprites.setCurrentChildIndex(BallColorRandom.getRandom());
                ball.MoveComplete += ballMoveComplete;
                ball.MoveToPoint(GetRandomPosition());
                Balls.Add(ball);

                ball.gameObject.GetOrAddComponent<BallTargetEvent>().MouseEvent += BallClickEvent;
            }
            yield return new WaitForSeconds(delay);
        }
    }

    void ballMoveComplete(BallManager target)
    {
        target.MoveToPoint(GetRandomPosition());
    }

    private bool hasOverlap(Vector3 point)
    {
        foreach (BallManager item in Balls)
        {
            // Compares against every ball's target, not its current position, so destinations stay
            // more than minimumRange apart.
            if (Vector3.Distance(point, item.targetPosition) <= minimumRange)
            {
                return true;
            }
        }
        return false;
    }

    Vector3 GetRandomPosition()
    {
        Vector3 newPoint = Vector3.zero;
        bool noOverlap = false;
        // Keeps drawing points until one is clear of all targets.
        while (!noOverlap)
        {
            float x = UnityEngine.Random.Range(topLeft.position.x, bottomRight.position.x);
            float y = UnityEngine.Random.Range(bottomRight.position.y, topLeft.position.y);
            newPoint = new Vector3(x, y, 0);
            noOverlap = !hasOverlap(newPoint);
        }
        return newPoint;
    }

    void BallClickEvent(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            clickFXClip.Play();
            BallManager current = target.GetComponent<BallManager>();
            // Clicking the selected ball again deselects it and lowers its sorting order back by
            // 4.
            if (current == lastTarget)
            {
                target.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder -= 4;

                current.Selected = false;
                lastTarget = null;
                return;
            }
            else
            {
                target.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder += 4;

                current.Selected = true;
                if (lastTarget != null)
                {
                    canClick = false;
                    lastTarget.ballsSprites.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder += 4;

                    // The newly clicked ball's sprite name comes first and the earlier one second.
                    string combinationString = target.CurrentChild.name + lastTarget.ballsSprites.CurrentChild.name;

                    DoCombinationCheck(combinationString, current, lastTarget);
                    return;
                }
                else
                {
                    lastTarget = current;
                }
            }
        }
    }

    void DoCombinationCheck(string str, BallManager target_1, BallManager target_2)
    {
        int goodBallIndex = Array.IndexOf(CorrectAnswers, str);
        if (goodBallIndex == -1)
        {
            TakeLife();
            target_1.ballsSprites.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder -= 4;
            target_2.ballsSprites.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder -= 4;

            target_1.Selected = false;
            target_2.Selected = false;
            return;
        }
        goodBallIndex = goodBallIndex < 3 ? goodBallIndex : goodBallIndex - 3;

        // Removing the balls from Balls frees the spawn count and drops their targets from overlap
        // checks; clicks reopen before the merge animation finishes.
        Balls.Remove(target_1);
        Balls.Remove(target_2);

        target_1.DOKill();
        target_2.DOKill();

        Vector3 cPosition = (target_1.transform.position + target_2.transform.position) / 2f;

        lastTarget = null;
        canClick = true;

        // One duration from tCalc is used for both balls so they reach the midpoint together.
        float TweenTime = tCalc.calcTime(target_1.transform.position, cPosition);
        target_1.transform.DOMove(cPosition, TweenTime);

        target_2.transform.DOMove(cPosition, TweenTime)
            .OnComplete(() =>
            {
                Destroy(target_1.gameObject);
                Destroy(target_2.gameObject);
                // Restarting resets the spawn delay so a replacement can appear right away.
                StopCoroutine("doBallSpawn");
                StartCoroutine("doBallSpawn");
                Instantiate(toonSplashFX, cPosition, Quaternion.identity);
                goodFXClip.Play();
                MakeBall(goodBallIndex, cPosition);
            });
    }

    bool CheckBarsPrecentage()
    {
        // Returns true while any bar is still under 100, so false means all bars are full.
        for (int i = 0; i < Bars.Length; i++)
        {
            if (Bars[i].precentage < 100)
            {
                return true;
            }
        }
        return false;
    }

    void MakeBall(int ballIndex, Vector3 pos)
    {
        ObjectSequence goodBall = Instantiate(ResultBallSequence, pos, Quaternion.identity);
        goodBall.setCurrentChildIndex(ballIndex);
        // The result ball waits 0.5 s and then flies to the dog; its bar gains scaleIndex on
        // arrival.
        float TweenTime = tCalc.calcTime(goodBall.transform.position, Dogs[ballIndex].position);

        goodBall.transform.DOMove(Dogs[ballIndex].position, TweenTime).SetDelay(0.5f)
            .OnComplete(() =>
            {
                Destroy(goodBall.gameObject);
                Bars[ballIndex].precentage += scaleIndex;
                // gameIsDead keeps a later-landing result ball from calling die a second time.
                if (!CheckBarsPrecentage() && !gameIsDead)
                {
                    canClick = false;
                    Debug.Log("END GAME GOOD!");
                    die(GameResult.SUCCESS);
                }
            });
    }

    void TakeLife()
    {
        // Losing the last life ends the game without the bad sound and without re-enabling clicks.
        if (lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(GameResult.FAILURE);
            return;
        }
        badFXClip.Play();
        canClick = true;
        lastTarget = null;
        Debug.Log("Bad!");
    }

}

/*
 * Runs a balloon-popping round. A coroutine keeps adding balloons at random, non-overlapping spots
 * inside the rectangle set by topLeft and bottomRight, up to the on-scene cap. Each balloon's
 * second child shows either face 0 or face 1. Only balloons showing face 1 react to a click. Each
 * pop lowers maxSadBalons. The round ends in success once that counter reaches zero and no balloon
 * on screen still shows face 1.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class BalonsPunchGame : MainGameScript {

    /// <summary>
    /// Live balloons on screen. The spawn cap, the overlap test and both face-1 scans all read this
    /// list, so every popped balloon must be removed from it before it is destroyed.
    /// </summary>
    public List<Transform> balons = new List<Transform>();
    public bool canClick = true;
    public AudioClip goodFX;
    public ParticleSystemCleaner punchFX;
    public Transform balonPrefab;
    public Transform topLeft, bottomRight;
    public float minimumRange, delay;
    /// <summary>
    /// maxSadBalons is used as a countdown of face-1 pops still needed. maxBalonsOnScene starts as
    /// the cap and can grow up to maxBalons.
    /// </summary>
    public int maxBalons, maxBalonsOnScene, maxSadBalons;
    /// <summary>
    /// Picks face index 0 or 1 for new balloons when a face-1 balloon is already present.
    /// </summary>
    private Randomizer faceRnd = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 1);
    SoundManager sManager;
    SoundClip goodFXClip;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX,"SFX");
        StartCoroutine(doSpawn());
    }

    public IEnumerator doSpawn()
    {
        // Runs until the object is destroyed. A check happens every delay seconds, and at most one
        // balloon is added per check.
        while (true) {
            if (balons.Count < maxBalonsOnScene) {
                Transform tempBalon = Instantiate(balonPrefab, GetRandomPosition(),Quaternion.identity);

                for(int i = 0; i < tempBalon.childCount; i++)
                {
                    tempBalon.GetChild(i).DOScale(1, .3f);
                }
                // Child 1 of the prefab is expected to hold the face ObjectSequence. The scans and
                // the click handler read the same child.
                ObjectSequence faceController = tempBalon.GetChild(1).GetComponent<ObjectSequence>();
                balons.Add(tempBalon);
                if (maxSadBalons > 0)
                {
                    // If no balloon in the list shows face 1, the new one is forced to face 1, so
                    // a clickable balloon is on screen whenever pops are still required.
                    faceController.setCurrentChildIndex(!HasSadBallons() ? 1 : faceRnd.getRandom());
                }
                else
                {
                    faceController.setCurrentChildIndex(0);
                }
                // Each balloon gets its own click subscription, and all of them route to the same
                // handler.
                tempBalon.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += BallClickEvent;
            }
            yield return new WaitForSeconds(delay);
        }
    }

    bool HasSadBallons()
    {
        // When no pops are required, this reports true, which skips forcing face 1 in the spawn
        // loop.
        if (maxSadBalons > 0)
        {
            for (int i = 0; i < balons.Count; i++)
            {
                if (balons[i].transform.GetChild(1).GetComponent<ObjectSequence>().CurrentChildIndex == 1)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return true;
        }
    }


    private void BallClickEvent(GameObject target, MouseEventType type)
    {
        // Clicks on face-0 balloons, non-press events and clicks after the round is over are all
        // ignored.
        if (type == MouseEventType.MouseDown && canClick && target.transform.GetChild(1).GetComponent<ObjectSequence>().CurrentChildIndex == 1)
        {
            balons.Remove(target.transform);
            Destroy(target.gameObject);
            // Example: with maxSadBalons at 1, this pop brings it to 0, and the check below then
            // depends only on the remaining face-1 balloons.
            maxSadBalons--;
            if (!StillHaveSadBallons())
            {
                // gameIsDead guards against calling die a second time.
                if (!gameIsDead)
                {
                    canClick = false;
                    Debug.Log("END GAME GOOD!");
                    die(GameResult.SUCCESS);
                }
            }
            else
            {
                Instantiate(punchFX, target.transform.position, Quaternion.identity);
                goodFXClip.Play();
                // Each successful pop that is not the last raises the on-scene cap by one, until
                // the cap reaches maxBalons.
                if(maxSadBalons > 0 && maxBalonsOnScene < maxBalons)
                {
                    maxBalonsOnScene++;
                }
            }
        }
    }

    bool StillHaveSadBallons()
    {
        // While pops are still owed, this answers true without scanning. After the counter reaches
        // zero, any leftover face-1 balloon keeps the round going.
        if (maxSadBalons <= 0)
        {
            for (int i = 0; i < balons.Count; i++)
            {
                if (balons[i].transform.GetChild(1).GetComponent<ObjectSequence>().CurrentChildIndex == 1)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    Vector3 GetRandomPosition()
    {
        Vector3 point = Vector3.zero;
        bool randomPointFound = false;
        // Rejection sampling: random points are drawn inside the rectangle until one lies farther
        // than minimumRange from every live balloon. No limit is placed on the number of attempts.
        while (!randomPointFound)
        {
            float posX = UnityEngine.Random.Range(topLeft.position.x, bottomRight.position.x);
            float posY = UnityEngine.Random.Range(bottomRight.position.y, topLeft.position.y);
            point = new Vector3(posX, posY, 0);
            randomPointFound = !hasOverlap(point);
        }
        return point;
    }

    bool hasOverlap(Vector3 point)
    {
        foreach (Transform slot in balons)
        {
            // A distance exactly equal to minimumRange still counts as an overlap.
            if (Vector3.Distance(point, slot.position) <= minimumRange)
            {
                return true;
            }
        }
        return false;

    }
}

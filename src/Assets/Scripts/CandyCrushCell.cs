/*
 * Holds at most one candy for a grid slot and tracks the slot's GridPoint, which it asks the
 * parent CandyCrushGrid for in the editor. AddCandy reparents a candy and either snaps it to the
 * slot centre or tweens it there, raising AnimationDone when the tween ends; RemoveCandy deselects
 * the candy and forgets it.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using System;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class CandyCrushCell : MonoBehaviour
{
    public GridPoint position;

    public bool HasCandy { get { return currentCandy != null; } }

    public event UnityAction<CandyCrushCell> AnimationDone;

    public bool ReCalcPosition;
    public CandyCrushElement currentCandy;

    /// <summary>
    /// Ready means empty, or holding a candy that is not exploding and has reached local zero, so a
    /// candy still falling reports false.
    /// </summary>
    public bool isReady
    {
        get
        {
            if (!HasCandy) return true;

            if (currentCandy.isExploding)
            {
                return false;
            }

            return currentCandy.transform.localPosition == Vector3.zero;
        }
    }

    void Start()
    {
        // Outside the editor the serialized position is left as it is.
        if(Application.isEditor)
            if (position == null)
            {
                calculatePosition();
            }
    }

    void calculatePosition()
    {
        position = gameObject.GetComponentInParent<CandyCrushGrid>().getPositionOfDirectChild(this);
    }

    public void AddCandy(CandyCrushElement candy, Boolean animated = true)
    {
        currentCandy = candy;
        currentCandy.transform.parent = transform;

        if (animated)
        {
            // candyFallSpeed is used as the tween duration in seconds, not as a speed.
            currentCandy.transform.DOLocalMove(Vector3.zero, CandyCrushConfig.getInstance().candyFallSpeed)
                .SetEase(DG.Tweening.Ease.Linear)
                .OnComplete(() =>
                {
                    if(AnimationDone != null)
                        AnimationDone(this);
                });
        }
        else
        {
            currentCandy.transform.localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        // Acts as a one-shot inspector toggle: it clears itself and recomputes position once.
        if (ReCalcPosition)
        {
            ReCalcPosition = false;
            calculatePosition();
        }
    }

    public override string ToString()
    {
        if (HasCandy)
        {
            return gameObject.name + " Candy:" + this.currentCandy.ToString();
        }
        return gameObject.name + " Candy: null";
    }

    public void RemoveCandy()
    {
        // Expects a candy to be present; UnSelect runs first so the selection tween stops and the
        // scale is restored.
        currentCandy.UnSelect();
        currentCandy = null;
    }
}

[System.Serializable]
public class CandyCrushCelltArray : EduUtils.Common.MultiDimensionalArray<CandyCrushCell>
{
    public CandyCrushCelltArray(int size) : base(size)
    {
    }
}

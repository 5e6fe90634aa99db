/*
 * Moves a ball to a point with a linear DOTween move whose duration comes from TimeCalculator,
 * tracks isMoving, and raises MoveComplete when the move ends; Selected shows or hides the border
 * object.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening.Core;

public class BallManager : MonoBehaviour
    {

    public Vector3 targetPosition;
    private TimeCalculator tCalc;
    public float dist;
    public ObjectSequence ballsSprites;
    public bool isMoving = false;
    public Transform border;
    public event UnityAction<BallManager> MoveComplete;
    public bool Selected
    {
        get { return border.gameObject.activeSelf; }
        set { border.gameObject.SetActive(value); }
    }

    public void MoveToPoint(Vector3 point)
    {
        // Created on the first move only, so later changes to dist do not affect durations.
        if (tCalc == null) tCalc = new TimeCalculator(dist, 1f);
        targetPosition = point;
        float time = tCalc.calcTime(transform.position, point);
        isMoving = true;
        transform.DOMove(point, time).OnComplete(dispatchMoveComplete).SetEase(Ease.Linear);
    }

    private void dispatchMoveComplete()
    {
        isMoving = false;
        if (MoveComplete!=null) MoveComplete(this);
    }
}

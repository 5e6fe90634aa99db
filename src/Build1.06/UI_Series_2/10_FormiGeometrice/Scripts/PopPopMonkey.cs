/*
 * Base pop-up character: DoMonkeyUp raises it 3.04 units in 0.5 s, then the virtual DoMonkeyDown
 * runs the down phase. By default it waits GoDownDelay, adding 0.6 s if already hit; otherwise it
 * sets IsHit so further clicks are ignored. It then sinks 3.04 units, and DispatchComplete raises
 * MonkeyComplete before destroying the object, so listeners still receive a live reference.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

using DG.Tweening;

using EduUtils.Events;
using EduUtils.Visual;

public class PopPopMonkey : MonoBehaviour
{
    public float GoDownDelay = 2;
    public ObjectSequence CharacterSequence;
    public bool IsHit;
    public bool audioBad = true;

    [ReadOnly] public int CurrentHoleIndex = -1;

    public event UnityAction<PopPopMonkey> MonkeyComplete;

    public virtual void DoMonkeyUp()
    {
        gameObject.transform.DOMoveY(gameObject.transform.position.y + 3.04f, 0.5f).SetEase(Ease.Linear).OnComplete(DoMonkeyDown);
    }

    public int type;

    protected virtual void DoMonkeyDown()
    {
        StartCoroutine(MokeyHit());
    }

    protected void DispatchComplete()
    {
        MonkeyComplete?.Invoke(this);
        DestroyImmediate(gameObject);
    }

    private IEnumerator MokeyHit()
    {
        yield return new WaitForSeconds(GoDownDelay);
        
        if (IsHit)
            yield return new WaitForSeconds(0.6f);
        else
            IsHit = true;
        
        gameObject.transform.DOMoveY(gameObject.transform.position.y  - 3.04f, 0.5f).SetEase(Ease.Linear).OnComplete(DispatchComplete);
    }
}

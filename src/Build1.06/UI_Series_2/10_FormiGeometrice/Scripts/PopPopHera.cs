/*
 * Subclass of PopPopMonkey whose down phase animates a head instead of only waiting. MoveHeraHead
 * mirrors the idle head four times at half-second steps (x scale 1 to -1 to 1 to -1 to 1, shifted
 * to -0.36 while mirrored) and skips the waits once IsHit is set. A character still unclicked then
 * marks itself hit and shows child 2, while a clicked one shows child 1. Either way it sinks 3.04
 * units and dispatches completion.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

public class PopPopHera : PopPopMonkey
{
    public override void DoMonkeyUp()
    {
        base.DoMonkeyUp();
    }

    private IEnumerator MoveHeraHead()
    {
        Transform HeraHead = CharacterSequence.CurrentChild.transform;
        Transform HeraHeadIdle = HeraHead.GetChild(0).transform;

        for (int i = 0; i < 4; i++)
        {
            HeraHeadIdle.localScale = new Vector3(HeraHeadIdle.localScale.x*-1, 1, 1);
            HeraHeadIdle.localPosition = new Vector3(HeraHeadIdle.localScale.x == -1 ? -0.36f : 0f,2.81f,0);
            if (!IsHit)
                yield return new WaitForSeconds(0.5f);
        }
        
          if (!IsHit)
          {
            IsHit = true;
            yield return new WaitForSeconds(0.1f);
            HeraHeadIdle.gameObject.SetActive(false);
            HeraHead.GetChild(2).gameObject.SetActive(true);
          }
          else
          {
            HeraHeadIdle.gameObject.SetActive(false);
            HeraHead.GetChild(1).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
          }

        yield return new WaitForSeconds(0.6f);
         gameObject.transform.DOMoveY(gameObject.transform.position.y  - 3.04f, 0.5f).SetEase(Ease.Linear).OnComplete(DispatchComplete);
    }

    protected override void DoMonkeyDown()
    {
        StartCoroutine(MoveHeraHead());
    }
}

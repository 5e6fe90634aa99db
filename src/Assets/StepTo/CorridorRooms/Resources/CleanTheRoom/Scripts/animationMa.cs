/*
 * Logs the current time whenever the assigned ArbitraryEvent raises Done.
 */
using UnityEngine;
using EduUtils.Events;

public class animationMa : MonoBehaviour {
    public ArbitraryEvent evt;
    private void Start()
    {
        evt.Done += evtEvent;
    }
    private void evtEvent(GameObject arg0)
    {
        Debug.Log(Time.time);
    }
}

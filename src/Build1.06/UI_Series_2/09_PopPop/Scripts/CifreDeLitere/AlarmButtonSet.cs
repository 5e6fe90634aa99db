/*
 * Holds two inspector-set arrays of ObjectSequence references and a public boolean flag.
 */
using EduUtils.Visual;
using UnityEngine;

public class AlarmButtonSet : MonoBehaviour
{
    public ObjectSequence[] buttons;
    public ObjectSequence[] elements;
    public bool clickedGood;
}

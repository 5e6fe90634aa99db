/*
 * Holds a level's row signs and seat rows, matched by index.
 */
using UnityEngine;
using EduUtils.Visual;

public class LevelSequence : MonoBehaviour
{
    public ObjectSequence[] SheetNumbers;
    public Transform[] SeatRow;
}

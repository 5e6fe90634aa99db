/*
 * A mouse event component whose events report the clicked CandyCrushCell.
 */
using EduUtils.Events;
using UnityEngine;

public class CandyCrushMouseEvent : GenericMouseEvent<CandyCrushCell>
{
}

/*
 * A grid of CandyCrushCell built on the generic grid type, adding no members.
 */
using UnityEngine;
using EduUtils.GameUtil;

public class CandyCrushGrid : GridRepGenereic< CandyCrushCell, CandyCrushCelltArray>{}

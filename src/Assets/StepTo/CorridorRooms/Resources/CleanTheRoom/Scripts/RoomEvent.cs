/*
 * A mouse event component whose events report a GameObject target.
 */
using EduUtils.Events;
using UnityEngine;

public class RoomEvent : GenericMouseEvent<GameObject>
{

}

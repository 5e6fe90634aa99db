/*
 * Gives GenericMouseEvent a concrete type for ObjectSequence, adding no members.
 */
using EduUtils.Events;
using EduUtils.Visual;

    public class BallTargetEvent : GenericMouseEvent<ObjectSequence>
    {

    }

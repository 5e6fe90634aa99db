/*
 * Mouse events whose target is the GameObject itself.
 */
using UnityEngine;

namespace EduUtils.Events
{
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
    }
}

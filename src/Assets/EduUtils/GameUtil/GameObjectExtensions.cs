/*
 * Returns the target's component of type T and adds one only when none exists, so repeated calls
 * give the same component.
 */
using UnityEngine;

namespace EduUtils.GameUtil
{
    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject target) where T : Component
        {
            T component = target.GetComponent<T>();
            return component != null ? component : target.AddComponent<T>();
        }
    }
}

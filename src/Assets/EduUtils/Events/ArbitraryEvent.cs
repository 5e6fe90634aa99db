using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises Done when an animation event calls Dispatch.
    /// </summary>
    public class ArbitraryEvent : MonoBehaviour
    {
        public event UnityAction<GameObject> Done;

        public void Dispatch()
        {
            if (Done != null)
                Done(gameObject);
        }
    }
}

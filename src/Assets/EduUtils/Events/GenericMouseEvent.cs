using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        MouseDown,
        CLICK
    }

    /// <summary>
    /// Raises MouseEvent on a press (MouseDown) and on a press and release over the object (CLICK).
    /// The target is the GameObject itself, or its component of type T.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour where T : Object
    {
        public event UnityAction<T, MouseEventType> MouseEvent;

        void OnMouseDown()
        {
            doMouseEvent(MouseEventType.MouseDown);
        }

        void OnMouseUpAsButton()
        {
            doMouseEvent(MouseEventType.CLICK);
        }

        void doMouseEvent(MouseEventType type)
        {
            if (MouseEvent != null)
                MouseEvent(gameObject as T ?? GetComponent<T>(), type);
        }
    }
}

/*
 * Keeps a list of GameObjects and makes only the one at currentIndex active, hiding the rest, and
 * Awake applies the serialized index. When the list is empty at first read, it is filled from the
 * direct children, so a list set through the property or saved with the object takes precedence.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children at a time. The children are the transform's direct children unless set.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField] private List<GameObject> sequence = new List<GameObject>();
        [SerializeField] private int currentIndex;

        public List<GameObject> children
        {
            get
            {
                // The list is filled only while it is empty. An object with no children therefore
                // rescans on every read, and the order is the sibling order at the time of the
                // scan.
                if (sequence.Count == 0)
                    foreach (Transform child in transform)
                        sequence.Add(child.gameObject);
                return sequence;
            }
            set { sequence = value; }
        }

        public GameObject CurrentChild { get { return children[currentIndex]; } }

        public uint CurrentChildIndex { get { return (uint)currentIndex; } }

        void Awake()
        {
            setCurrentChildIndex(currentIndex);
        }

        public void setCurrentChildIndex(int index)
        {
            // The index is stored unchecked. A value of -1 or past the end hides every child, and
            // CurrentChild then throws.
            currentIndex = index;
            for (int i = 0; i < children.Count; i++)
                children[i].SetActive(i == index);
        }

        public void setRandomCurrentChildIndex()
        {
            // The int overload of Random.Range excludes the maximum, so any child can be picked.
            // With no children it gives 0 and nothing is shown.
            setCurrentChildIndex(Random.Range(0, children.Count));
        }

        public T GetCurrentSavedComponent<T>() where T : Component
        {
            return CurrentChild.GetComponent<T>();
        }
    }
}

using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Interface
{
    /// <summary>
    /// Its direct children are the level buttons; a click on one raises LevelSelcted with its index and hides the selector.
    /// </summary>
    public class GradiDificultySelector : MonoBehaviour
    {
        public event UnityAction<int> LevelSelcted;

        void Start()
        {
            foreach (Transform level in transform)
                level.gameObject.AddComponent<MouseEventSystem>().MouseEvent += LevelClick;
        }

        void LevelClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                gameObject.SetActive(false);
                if (LevelSelcted != null)
                    LevelSelcted(target.transform.GetSiblingIndex());
            }
        }
    }
}

using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// Shows the lives left as its direct children: one shown child a life.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        public int decreaseLifes()
        {
            int lifes = 0;
            foreach (Transform life in transform)
                if (life.gameObject.activeSelf) lifes++;
            if (lifes > 0)
            {
                lifes--;
                transform.GetChild(lifes).gameObject.SetActive(false);
            }
            return lifes;
        }
    }
}

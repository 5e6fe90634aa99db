using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A bar filled from 0 to 100 percent by its horizontal scale.
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        [SerializeField] private float value;

        public float precentage
        {
            get { return value; }
            set
            {
                this.value = value;
                transform.localScale = new Vector3(Mathf.Clamp01(value / 100), 1, 1);
            }
        }
    }
}

using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Travel time at a constant speed: distance units in seconds.
    /// </summary>
    public class TimeCalculator
    {
        private readonly float distance;
        private readonly float seconds;

        public TimeCalculator(float distance, float seconds)
        {
            this.distance = distance;
            this.seconds = seconds;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / distance * seconds;
        }
    }
}

using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual
{
    /// <summary>
    /// Raises ParticleSystemDone once, when its particles have finished.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

        protected void OnParticleSystemDone()
        {
            if (ParticleSystemDone != null)
                ParticleSystemDone(this);
        }
    }
}

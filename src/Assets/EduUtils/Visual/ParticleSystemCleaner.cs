using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Sits on a particle effect: when the particles end it raises ParticleSystemDone and removes the effect.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private bool done;

        void Update()
        {
            if (!done && !GetComponent<ParticleSystem>().IsAlive())
            {
                done = true;
                OnParticleSystemDone();
                Destroy(gameObject);
            }
        }
    }
}

using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>An effect that says when its particle system has finished, then removes its object.</summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private void Update()
        {
            if (GetComponent<ParticleSystem>().IsAlive()) return;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}

/*
 * Gives subclasses a protected way to raise ParticleSystemDone with this component as target,
 * since a field-like event can only be invoked inside its declaring class.
 */
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>Raises ParticleSystemDone when its particle system has finished.</summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticleSystemEventHandler(ParticleSystemEvent target);
        public event ParticleSystemEventHandler ParticleSystemDone;

        protected void RaiseParticleSystemDone() => ParticleSystemDone?.Invoke(this);
    }
}

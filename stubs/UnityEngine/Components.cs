// Stand-in for the engine components the games use: sprites, sound sources, particles, 2D physics.
// Nothing is drawn or heard: a sound that plays is printed, and lasts its clip's length in simulated time.
using System;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private double startedAt = double.NegativeInfinity;

        public bool isPlaying => EngineHost.now < startedAt + clip.length;

        public void Play()
        {
            startedAt = EngineHost.now;
            Console.WriteLine("[sound] " + clip.name);
        }

        public void Stop() { startedAt = double.NegativeInfinity; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        private double startedAt = double.NegativeInfinity;

        // plays on awake, as a particle system set to do so
        private void Awake() { startedAt = EngineHost.now; }

        public bool IsAlive() => EngineHost.now < startedAt + duration;
    }

    public class Rigidbody2D : Component
    {
        public float rotation;
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class PolygonCollider2D : Component { }
}

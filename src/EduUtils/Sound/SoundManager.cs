/*
 * Keeps one lazily made SoundManager whose host GameObject carries one AudioSource for each added
 * clip. Each source is wrapped in a SoundClip and filed under a named SoundLayer. Callers play or
 * stop sounds through these wrappers and ask a layer for those still playing. reset destroys the
 * host, so the next getInstance builds a fresh manager with no layers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>A sound of the manager, which can be heard and stopped.</summary>
    public class AudibleSound
    {
        protected readonly AudioSource source;

        public AudibleSound(AudioSource source)
        {
            this.source = source;
        }

        public bool isPlaying => source.isPlaying;

        public void Stop() => source.Stop();
    }

    /// <summary>A clip added to the manager, named after it.</summary>
    public class SoundClip : AudibleSound
    {
        public SoundClip(AudioSource source) : base(source) { }

        public string name => source.clip.name;

        public void Play() => source.Play();
    }

    /// <summary>The sounds of one kind: voices, effects.</summary>
    public class SoundLayer
    {
        public readonly string name;
        public readonly List<SoundClip> sounds = new List<SoundClip>();

        public SoundLayer(string name)
        {
            this.name = name;
        }

        public SoundClip getSoundByName(string name) => sounds.FirstOrDefault(sound => sound.name == name);
    }

    /// <summary>Plays the game's clips, by layer; one manager a game, on an object of the game's scene.</summary>
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly GameObject host = new GameObject("SoundManager");
        private readonly List<SoundLayer> layers = new List<SoundLayer>();

        public static void reset()
        {
            if (instance != null) Object.Destroy(instance.host);
            instance = null;
        }

        public static SoundManager getInstance()
        {
            // The bool test is false for a destroyed host, so a manager whose object was destroyed
            // elsewhere, for instance with its scene, is replaced.
            if (instance == null || !instance.host) instance = new SoundManager();
            return instance;
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            // One AudioSource for each added clip lets clips play at once and stop separately;
            // adding the same clip twice gives two sources.
            AudioSource source = host.AddComponent<AudioSource>();
            source.clip = clip;
            var sound = new SoundClip(source);
            getLayerByName(layer).sounds.Add(sound);
            return sound;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layer) => clips.Select(clip => addSound(clip, layer)).ToList();

        public void Play(SoundClip clip) => clip.Play();

        public bool IsPlaying(SoundClip clip) => clip.isPlaying;

        public SoundLayer getLayerByName(string name)
        {
            SoundLayer layer = layers.FirstOrDefault(l => l.name == name);
            // An unknown name creates and keeps the layer, so lookups through these methods never
            // give null.
            if (layer == null) layers.Add(layer = new SoundLayer(name));
            return layer;
        }

        /// <summary>
        /// Lazy: isPlaying is read as the result is enumerated, not when this method returns.
        /// </summary>
        public IEnumerable<AudibleSound> getAudibleSoundsByLayer(string layer) => getLayerByName(layer).sounds.Where(sound => sound.isPlaying);
    }
}

/*
 * Keeps one lazily created SoundManager object. It owns an AudioSource for each added clip,
 * grouped in named layers whose volume applies to all their sources. Games add a clip by layer
 * name or by Channel, whose enum name is used as the layer name, then play the returned SoundClip.
 * Update polls every clip each frame, so a clip that has stopped after Play raises SoundComplete.
 * reset destroys the object, so SoundClips kept from before refer to destroyed sources, and the
 * next getInstance makes a new, empty manager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    public enum Channel
    {
        SFX,
        VOICE
    }

    /// <summary>
    /// A named group of sounds ("SFX", "VOICE", "BACKGROUND") that share a volume.
    /// </summary>
    public class SoundLayer
    {
        /// <summary>
        /// Each clip is listed only in the layer it was added to.
        /// </summary>
        internal readonly List<SoundClip> sounds = new List<SoundClip>();
        private float volume = 1;

        public float Volume
        {
            get { return volume; }
            set
            {
                // Setting the volume updates every existing source, and addSound copies the
                // current value into new ones.
                volume = value;
                foreach (SoundClip sound in sounds)
                    sound.source.volume = value;
            }
        }
    }

    /// <summary>
    /// The one place the games play sounds from; reset() forgets the previous game's sounds.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager instance;
        private readonly Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();

        public static void reset()
        {
            if (instance != null)
                Destroy(instance.gameObject);
            // The field is cleared at once because Destroy takes effect only at the end of the
            // frame, so a getInstance in the same frame still gets a new object.
            instance = null;
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            return instance;
        }

        public SoundLayer getLayerByName(string layerName)
        {
            // An unknown name creates a new layer at volume 1, so a different spelling gives a
            // separate layer.
            if (!layers.ContainsKey(layerName))
                layers.Add(layerName, new SoundLayer());
            return layers[layerName];
        }

        public SoundClip addSound(AudioClip clip, string layerName)
        {
            SoundLayer layer = getLayerByName(layerName);
            // Each call adds a new AudioSource, even for a clip already added, so adding one clip
            // twice gives two separate sounds.
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = layer.Volume;
            SoundClip sound = new SoundClip(clip, source);
            layer.sounds.Add(sound);
            return sound;
        }

        public SoundClip addSound(AudioClip clip, Channel channel)
        {
            // Channel.SFX becomes the layer "SFX", the same layer that addSound(clip, "SFX") uses.
            return addSound(clip, channel.ToString());
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layerName)
        {
            List<SoundClip> sounds = new List<SoundClip>();
            foreach (AudioClip clip in clips)
                sounds.Add(addSound(clip, layerName));
            return sounds;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, Channel channel)
        {
            return addSounds(clips, channel.ToString());
        }

        public SoundClip Play(SoundClip sound)
        {
            sound.Play();
            return sound;
        }

        public bool IsPlaying(SoundClip sound)
        {
            return sound.source.isPlaying;
        }

        public void StopAll()
        {
            // Stop clears each clip's playing flag, so stopped sounds raise no SoundComplete.
            foreach (SoundLayer layer in layers.Values)
                foreach (SoundClip sound in layer.sounds)
                    sound.Stop();
        }

        void Update()
        {
            // The loop runs over copies, so a SoundComplete handler may add sounds or layers
            // without breaking it.
            foreach (SoundLayer layer in new List<SoundLayer>(layers.Values))
                foreach (SoundClip sound in layer.sounds.ToArray())
                    sound.CheckComplete();
        }
    }
}

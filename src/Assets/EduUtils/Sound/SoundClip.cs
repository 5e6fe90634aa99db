using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Sound
{
    /// <summary>
    /// Something that can be heard; SoundComplete is raised when it ends.
    /// </summary>
    public class AudibleSound
    {
        public event UnityAction<AudibleSound> SoundComplete;

        protected void OnSoundComplete()
        {
            if (SoundComplete != null)
                SoundComplete(this);
        }
    }

    /// <summary>
    /// An AudioClip added to a SoundManager layer, played through its own AudioSource.
    /// </summary>
    public class SoundClip : AudibleSound
    {
        public AudioClip Clip { get; private set; }
        internal readonly AudioSource source;
        private bool playing;

        internal SoundClip(AudioClip clip, AudioSource source)
        {
            Clip = clip;
            this.source = source;
        }

        public float Length { get { return Clip.length; } }

        public void Play()
        {
            source.Play();
            playing = true;
        }

        internal void Stop()
        {
            source.Stop();
            playing = false;
        }

        internal void CheckComplete()
        {
            if (playing && !source.isPlaying)
            {
                playing = false;
                OnSoundComplete();
            }
        }
    }
}

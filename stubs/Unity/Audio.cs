// Stands in for Unity's audio (AudioClip, AudioSource): there is no sound device, so clips are
// named blank placeholders and sources keep a record of what they played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>Stand-in: a blank clip (no samples, length 0) with this name.</summary>
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;

        /// <summary>Stand-in record: the name of every clip played by any source (Play and PlayOneShot), in order.</summary>
        public static List<string> Played { get; } = new List<string>();

        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public AudioClip clip { get; set; }

        /// <summary>A blank clip lasts no time, so only a looping source stays playing.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && loop; }
        }

        private void Awake()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            Played.Add(clip.name);
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null)
            {
                Played.Add(oneShot.name);
            }
        }
    }
}

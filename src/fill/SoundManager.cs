/*
 * Plays sound effects and background music by clip name. Setup adds two AudioSources to the
 * object, a non-looping one for effects and a looping one for music, then indexes the serialized
 * clips by their asset names. Play and resume calls do nothing while PreferenceManager.EnableSound
 * is false, and unknown names are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using Belravio;

namespace fill
{
    public class SoundManager : Singleton<SoundManager>
    {
        #region Private

        [SerializeField] AudioClip[] seSounds;
        [SerializeField] AudioClip[] bgmSounds;
        private Dictionary<string, AudioClip> dicSE;
        private Dictionary<string, AudioClip> dicBGM;
        private AudioSource sourceSE;
        private AudioSource sourceBGM;
        #endregion
        #region Methods

        protected override void Setup()
        {
            sourceSE = gameObject.AddComponent<AudioSource>();
            sourceSE.playOnAwake = false;
            sourceSE.loop = false;
            sourceBGM = gameObject.AddComponent<AudioSource>();
            sourceBGM.playOnAwake = false;
            sourceBGM.loop = true;

            this.InitializeSE();
            this.InitializeBGM();
        }

        public void PlaySE(string name)
        {
            if (!PreferenceManager.EnableSound)
                return;

            if (!dicSE.ContainsKey(name))
                return;

            AudioClip clip = dicSE[name];

            // This effect plays at 0.3 volume, every other one at full volume; the scale is the
            // one-shot's own, so effects still playing keep theirs.
            float volumeScale;
            // The name must match this clip's asset name exactly for the reduced volume to apply.
            if(name == "se_color_fill"){
                volumeScale = 0.3f;
            }else{
                volumeScale = 1;
            }
            sourceSE.PlayOneShot(clip, volumeScale);
        }

        public void PlayBGM(string name)
        {
            if (!PreferenceManager.EnableSound)
                return;
            
            if (!dicBGM.ContainsKey(name))
                return;

            AudioClip clip = dicBGM[name];

            // Asking for the clip already assigned leaves it as it is rather than restarting it;
            // StopBGM clears the clip so the same name can start again.
            if (sourceBGM.clip == clip)
            {
                return;
            }

            sourceBGM.Stop();
            sourceBGM.clip = clip;
            sourceBGM.Play();
        }

        public void StopBGM()
        {
            sourceBGM.Stop();
			sourceBGM.clip = null;
        }

        public void PauseBGM()
        {
            if (sourceBGM.isPlaying)
            {
                sourceBGM.Pause();
            }
        }

        public void ResumeBGM()
        {
            if (!PreferenceManager.EnableSound)
                return;
            // With no clip assigned, as after StopBGM, there is nothing to play.
            sourceBGM.Play();
        }

        private void InitializeSE()
        {
            dicSE = new Dictionary<string, AudioClip>();
            foreach (var clip in seSounds)
            {
                // Clip asset names are the lookup keys, so two clips with the same name make Add
                // throw during setup.
                dicSE.Add(clip.name, clip);
            }
        }

        private void InitializeBGM()
        {
            dicBGM = new Dictionary<string, AudioClip>();
            foreach (var clip in bgmSounds)
            {
                dicBGM.Add(clip.name, clip);
            }
        }
        #endregion
    }
}

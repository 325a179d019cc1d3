// Stand-in for Unity's AudioSource: play state in virtual time (a clip ends after its length unless looping); no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        private bool _playing;
        private float _start;

        public bool isPlaying => _playing && isActiveAndEnabled && (loop || clip != null && Time.time - _start < clip.length);

        public float time
        {
            get => _playing ? Time.time - _start : 0f;
            set => _start = Time.time - value;
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            _playing = true;
            _start = Time.time;
        }

        /// <summary>
        /// PlayOneShot does nothing here, while Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }

        public void PlayOneShot(AudioClip c, float volumeScale) { }

        public void Stop() => _playing = false;

        internal override void OnEngineEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void OnEngineDisable() => _playing = false;
    }
}

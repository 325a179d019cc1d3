// Stand-in for Unity's AnimationState: one clip of an Animation, its time running in virtual time.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        private float _offset;
        private float _start;
        private bool _playing;

        public AnimationClip clip { get; }
        public string name { get; }
        public float speed = 1f;
        public float weight = 1f;
        public WrapMode wrapMode;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public float length => clip.length;

        private bool loops => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;

        private bool Ended(float t) => speed >= 0f ? t >= length : t <= 0f;

        public bool enabled
        {
            get => _playing && (loops || wrapMode == WrapMode.ClampForever || !Ended(RawTime()));
            set
            {
                if (value == _playing) return;
                _offset = RawTime();
                _start = Time.time;
                _playing = value;
            }
        }

        /// <summary>
        /// Elapsed time is scaled by the speed at the moment of reading, so changing speed while
        /// playing rescales the time already run; Unity applies a new speed only from then on.
        /// </summary>
        private float RawTime() => _playing ? _offset + (Time.time - _start) * speed : _offset;

        public float time
        {
            get
            {
                float t = RawTime();
                if (loops) return t;
                if (wrapMode == WrapMode.ClampForever) return Mathf.Clamp(t, 0f, length);
                return _playing && Ended(t) ? 0f : t;
            }
            set
            {
                _offset = value;
                _start = Time.time;
            }
        }

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }

        // As Unity: a running state goes on; a stopped one starts where its time is, an ended one from its start.
        internal void Play()
        {
            if (enabled) return;
            float t = RawTime();
            if (_playing || Ended(t)) t = speed >= 0f ? 0f : length;
            _offset = t;
            _start = Time.time;
            _playing = true;
        }

        internal void Stop()
        {
            _playing = false;
            _offset = 0f;
        }
    }
}

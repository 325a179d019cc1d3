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

        public bool enabled
        {
            get => _playing && (loops || wrapMode == WrapMode.ClampForever || RawTime() < length);
            set
            {
                if (value == _playing) return;
                _offset = RawTime();
                _start = Time.time;
                _playing = value;
            }
        }

        private float RawTime() => _playing ? _offset + (Time.time - _start) * speed : _offset;

        public float time
        {
            get
            {
                float t = RawTime();
                if (loops && length > 0f) return t;
                return t > length && _playing && wrapMode != WrapMode.ClampForever ? 0f : t;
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

        internal void Play()
        {
            _offset = 0f;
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

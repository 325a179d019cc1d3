// Stand-in for Unity's legacy Animation: named clips (from the view: clips=name:length[:loop],...) that play in virtual time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        [System.NonSerialized]
        private List<AnimationState> _states;

        private List<AnimationState> States()
        {
            if (_states != null) return _states;
            _states = new List<AnimationState>();
            foreach (AnimationClip c in clips)
                if (c != null) _states.Add(new AnimationState(c, c.name));
            if (clip != null && Get(clip.name) == null) _states.Add(new AnimationState(clip, clip.name));
            return _states;
        }

        private AnimationState Get(string n) => States().Find(s => s.name == n);

        public AnimationState this[string name] => Get(name);

        public bool isPlaying => enabled && States().Exists(s => s.enabled);

        public bool IsPlaying(string name) => enabled && Get(name) is AnimationState s && s.enabled;

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            AnimationState st = Get(animation);
            if (st == null || !isActiveAndEnabled)
            {
                if (st == null) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in States())
                if (s != st) s.Stop();
            st.Play();
            return true;
        }

        /// <summary>
        /// CrossFade switches at once and stops the other states, whereas Unity blends them over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);

        public void Stop()
        {
            foreach (AnimationState s in States()) s.Stop();
        }

        public void Stop(string name) => Get(name)?.Stop();

        internal override void OnEngineEnable()
        {
            if (playAutomatically && clip != null) Play();
        }

        internal override void OnEngineDisable() => Stop();

        public IEnumerator GetEnumerator() => States().ToArray().GetEnumerator();
    }
}

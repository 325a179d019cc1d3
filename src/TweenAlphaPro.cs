/*
 * Tweens a value between from and to and copies it to the alpha of a UIRect on the same object, if
 * there is one. Calls callback on the finishing update.
 */
using System;
using UnityEngine;

namespace obneto.game
{
    // 透明度 from -> to, 改同节点 UIRect 的 alpha; 播完回调 callback
    public class TweenAlphaPro : UITweener
    {
        public float from = 0f;
        public float to = 1f;
        public Action callback;

        public float value { get; private set; }

        public void Begin(float time, float from, float to)
        {
            duration = time;
            this.from = from;
            this.to = to;
            Begin();
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // Mathf.Lerp clamps factor to 0..1: from 0.2 to 1 at factor 0.5 gives 0.6.
            value = Mathf.Lerp(from, to, factor);
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
            if (isFinished && callback != null)
            {
                callback();
            }
        }
    }
}

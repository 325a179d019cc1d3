/*
 * Tweens a fill value and writes it to a UISprite on the same object, if there is one, reporting
 * every step to onUpdate.
 */
using System;
using UnityEngine;

namespace obneto.game
{
    // 进度: 从当前值到 to, 改同节点 UISprite 的 fillAmount, 每次变化回调 onUpdate(value)
    public class TweenFillPro : UITweener
    {
        public float from;
        public float to;
        public float value;
        public Action<float> onUpdate;

        public void Begin(float time, float to)
        {
            duration = time;
            // Starts from the last tweened value, not from the sprite's current fill: with value
            // 0.3, Begin(1, 0.8) gives 0.55 at factor 0.5.
            from = value;
            this.to = to;
            Begin();
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            value = Mathf.Lerp(from, to, factor);
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.fillAmount = value;
            }
            if (onUpdate != null)
            {
                onUpdate(value);
            }
        }
    }
}

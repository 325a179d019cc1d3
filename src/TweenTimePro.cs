/*
 * A tween used only as a timer: OnUpdate changes nothing visible and invokes callback once the
 * finishing update arrives.
 */
using System;

namespace obneto.game
{
    // 计时: Begin(time) 后过 time 秒回调 callback
    public class TweenTimePro : UITweener
    {
        public Action callback;

        public void Begin(float time)
        {
            duration = time;
            Begin();
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            if (isFinished && callback != null)
            {
                callback();
            }
        }
    }
}

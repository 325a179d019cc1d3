/*
 * Animates a UILabel, either counting up to a number or showing a remaining-time countdown. Both
 * go through Run, which first stops the coroutine this component last started, on whichever runner
 * it used, and then starts the new one.
 */
using System;
using System.Collections;
using UnityEngine;

namespace obneto.game.ls
{
    // 数字滚动 / 倒计时的 UILabel
    public class UILabelAnim : MonoBehaviour
    {
        public float duration = 0.5f;

        UILabel _label;
        IEnumerator _co;
        MonoBehaviour _runner;

        UILabel label
        {
            get
            {
                if (!_label)
                    _label = GetComponent<UILabel>();
                return _label;
            }
        }

        public void SetNum(string fmt, int value)
        {
            // The final text is set first, so it stays correct if the coroutine cannot start.
            label.text = string.Format(fmt, value);
            Run(this, DoNum(fmt, value));
        }

        // 剩余时间倒计时（秒），协程挂在 runner 上
        public void SetRestTimeAnim(double seconds, MonoBehaviour runner)
        {
            var co = DoRestTime(seconds);
            // Advancing once writes the first countdown text at once, even when the runner is
            // inactive.
            co.MoveNext();
            Run(runner, co);
        }

        void Run(MonoBehaviour runner, IEnumerator co)
        {
            if (_co != null && _runner)
                _runner.StopCoroutine(_co);
            _co = null;
            // An inactive runner cannot start coroutines, so nothing is started.
            if (!runner.gameObject.activeInHierarchy)
                return;
            _runner = runner;
            _co = co;
            runner.StartCoroutine(co);
        }

        IEnumerator DoNum(string fmt, int value)
        {
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                // Counts up from 0: with value 100 and duration 0.5, t=0.25 shows 50.
                label.text = string.Format(fmt, (int)(value * t / duration));
                yield return null;
            }
            label.text = string.Format(fmt, value);
        }

        IEnumerator DoRestTime(double seconds)
        {
            double end = Time.realtimeSinceStartup + seconds;
            var wait = new WaitForSeconds(1);
            while (true)
            {
                // Remaining seconds are rounded up and clamped at 0; for example 3725.2 seconds
                // left shows 01:02:06.
                double left = Math.Max(0, Math.Ceiling(end - Time.realtimeSinceStartup));
                var span = TimeSpan.FromSeconds(left);
                label.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
                if (left <= 0)
                    yield break;
                yield return wait;
            }
        }
    }
}

/*
 * Shows a text tip at a local position, eases it toward the target y that Move sets, and after
 * duration seconds hides itself and hands itself back to uizhandou through HideHanhuaTip. Begin
 * must run first, because it sets the position, target and hide time that Update reads.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 喊话文字条，显示 duration 秒后回收；Move 移到新的 y
    public class HanhuaTipText : MonoBehaviour
    {
        public UILSZhandou uizhandou;
        public UILabel label;
        public float duration = 3;
        public float moveSpeed = 10;

        float _hideTime;
        Vector3 _target;

        public void Begin(Vector3 localPos, string text)
        {
            gameObject.SetActiveIfNot(true);
            transform.localPosition = localPos;
            _target = localPos;
            label.text = text;
            // Real time ignores Time.timeScale, so the tip hides on schedule even when the game is
            // slowed or paused. Calling Begin again restarts the countdown.
            _hideTime = Time.realtimeSinceStartup + duration;
        }

        public void Move(float y)
        {
            _target = new Vector3(_target.x, y, _target.z);
        }

        void Update()
        {
            var delta = _target - transform.localPosition;
            if (delta.magnitude > 0)
                transform.localPosition = delta.magnitude < 0.5f ? _target : transform.localPosition + delta * Mathf.Clamp01(Time.deltaTime * moveSpeed);
            if (Time.realtimeSinceStartup >= _hideTime)
            {
                gameObject.SetActive(false);
                if (uizhandou)
                    uizhandou.HideHanhuaTip(this);
            }
        }
    }
}

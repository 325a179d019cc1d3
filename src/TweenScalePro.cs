/*
 * Tweens the object's localScale, which value reads and writes directly, so Begin always starts
 * from the scale currently on the transform.
 */
using UnityEngine;

namespace obneto.game
{
    // 缩放 from -> to
    public class TweenScalePro : UITweener
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;

        public Vector3 value
        {
            get { return transform.localScale; }
            set { transform.localScale = value; }
        }

        // 从当前缩放到 scale
        public void Begin(float time, Vector3 scale)
        {
            duration = time;
            from = value;
            to = scale;
            Begin();
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // Vector3.Lerp clamps factor, so the scale stays between from and to.
            value = Vector3.Lerp(from, to, factor);
        }
    }
}

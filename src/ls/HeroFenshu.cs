/*
 * Floats a "+score" label up by rise units over duration seconds while fading it out. It then
 * hides the label and returns it to the scene's cache through CacheFenshu. Init supplies the
 * scene; Show restarts the float from the current local position.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 飘分：显示 +分数，上飘 duration 秒后回收到场景缓存
    public class HeroFenshu : MonoBehaviour
    {
        public UILabel label;
        public float duration = 1;
        public float rise = 60;

        BattleLSScene _scene;
        float _time;
        Vector3 _start;

        public void Init(BattleLSScene scene)
        {
            _scene = scene;
        }

        public void Show(int score)
        {
            gameObject.SetActiveIfNot(true);
            label.text = "+" + score;
            label.alpha = 1;
            _start = transform.localPosition;
            _time = 0;
        }

        void Update()
        {
            _time += Time.deltaTime;
            // t runs from 0 to 1. With duration 1 and rise 60, half a second in the label is 30
            // units up at alpha 0.5.
            float t = Mathf.Clamp01(_time / duration);
            transform.localPosition = _start + new Vector3(0, rise * t, 0);
            label.alpha = 1 - t;
            if (t >= 1)
            {
                gameObject.SetActive(false);
                if (_scene)
                    _scene.CacheFenshu(this);
            }
        }
    }
}

/*
 * Begin places the marker, shows only the icon whose index equals id and sets a hide time. Update
 * deactivates the marker once that time passes and tells uizhandou through HideHanhuaTip.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 小地图上的喊话标记，显示 duration 秒后回收
    public class HanhuaTipIcon : MonoBehaviour
    {
        public UILSZhandou uizhandou;
        public GameObject[] icons; // 按喊话 id
        public float duration = 3;

        float _hideTime;

        public void Begin(Vector3 localPos, int id)
        {
            gameObject.SetActiveIfNot(true);
            transform.localPosition = localPos;
            if (icons != null)
            {
                // An id outside the array leaves every icon hidden.
                for (int i = 0; i < icons.Length; i++)
                    icons[i].SetActiveIfNot(i == id);
            }
            // Uses real time, so pausing or scaling game time does not delay hiding.
            _hideTime = Time.realtimeSinceStartup + duration;
        }

        void Update()
        {
            if (Time.realtimeSinceStartup >= _hideTime)
            {
                gameObject.SetActive(false);
                if (uizhandou)
                    uizhandou.HideHanhuaTip(this);
            }
        }
    }
}

/*
 * Drives the tint and alpha of a hero skin's sprites. The team color goes on sprites and white on
 * blinkSprites; BlinkRed turns both red for 0.1 s. Alpha eases toward a target and is dimmed on
 * alternate tenths of a second while blink is set. Every setter and each Update end in Apply,
 * which writes the combined color to the sprites, so a change shows on the same frame.
 */
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 英雄皮肤上的显示部件: 队伍颜色, 透明度, 闪烁
    /// </summary>
    public class HeroFields : MonoBehaviour
    {
        /// <summary>
        /// 染队伍颜色的部件
        /// </summary>
        public UISprite[] sprites;
        /// <summary>
        /// 全部部件 (透明和闪烁)
        /// </summary>
        public UISprite[] blinkSprites;
        public TweenScalePro heroScale;
        public HeroAnim heroAnim;
        public Transform pointChushou;
        public bool blink;

        public float alphaAnim { get; private set; } = 1f;
        public float alphaFinal { get; private set; } = 1f;
        float _alphaSpeed;
        float _redLeft;
        float _blinkTime;
        Color _color = Color.white;

        public Color colorInUI
        {
            set { SetColor(value); }
        }

        public void SetAlpha(float alpha, float time)
        {
            alphaFinal = alpha;
            if (time <= 0)
                alphaAnim = alpha;
            else
                _alphaSpeed = Mathf.Abs(alpha - alphaAnim) / time;
            Apply();
        }

        public void BlinkRed()
        {
            _redLeft = 0.1f;
            Apply();
        }

        public void ResetColor()
        {
            _color = Color.white;
            _redLeft = 0;
            blink = false;
            alphaAnim = alphaFinal = 1f;
            Apply();
        }

        public void SetColor(Color color)
        {
            _color = color;
            Apply();
        }

        void Update()
        {
            // alphaAnim steps toward alphaFinal and is clamped to it, so it stops exactly on the
            // target.
            if (alphaAnim != alphaFinal)
            {
                float step = _alphaSpeed * Time.deltaTime;
                alphaAnim = alphaAnim < alphaFinal ? Mathf.Min(alphaFinal, alphaAnim + step) : Mathf.Max(alphaFinal, alphaAnim - step);
            }
            if (_redLeft > 0)
                _redLeft -= Time.deltaTime;
            // _blinkTime resets to zero whenever blink is off, so a new blink starts on the bright
            // phase.
            _blinkTime = blink ? _blinkTime + Time.deltaTime : 0;
            Apply();
        }

        void Apply()
        {
            // The tenth-second count picks the phase. _blinkTime 0.15 gives 1, which is odd, so
            // the sprites are dimmed to 30%. 0.25 gives 2, so they are drawn at full alphaAnim.
            float a = alphaAnim * (blink && (int)(_blinkTime * 10) % 2 == 1 ? 0.3f : 1f);
            var team = _redLeft > 0 ? Color.red : _color;
            SetSprites(sprites, team, a);
            SetSprites(blinkSprites, _redLeft > 0 ? Color.red : Color.white, a);
        }

        static void SetSprites(UISprite[] list, Color c, float a)
        {
            // A missing array or destroyed entries are skipped.
            if (list == null)
                return;
            c.a = a;
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i])
                    list[i].color = c;
            }
        }
    }
}

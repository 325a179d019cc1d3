/*
 * Helpers that change how NGUI widgets look: a sprite's material is swapped, and a texture is
 * tinted half gray or reset to white.
 */
using UnityEngine;

namespace obneto.game
{
    public static class XLUIEffectTools
    {
        static readonly Color _gray = new Color(0.5f, 0.5f, 0.5f, 1f);

        // 剪影: 换成剪影材质
        public static void SetSpriteSilhouette(UISprite sprite, Material mat)
        {
            sprite.material = mat;
        }

        public static void SetGray(UITexture texture, bool isGray)
        {
            texture.color = isGray ? _gray : Color.white;
        }
    }
}

// Stand-in for NGUI's UISprite: a sprite is its name (and fill amount); nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
    // NGUI draws a sprite with its atlas's material; here all atlases share one placeholder
    private static Material _atlasMaterial;

    public string spriteName = "";
    private float _fillAmount = 1f;

    public override Material material
    {
        get
        {
            if (base.material != null) return base.material;
            if (_atlasMaterial == null) _atlasMaterial = new Material((Shader)null) { name = "atlas" };
            return _atlasMaterial;
        }
        set => base.material = value;
    }

    public float fillAmount
    {
        get => _fillAmount;
        set => _fillAmount = value < 0f ? 0f : value > 1f ? 1f : value;
    }
}

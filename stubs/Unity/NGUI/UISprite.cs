// Stand-in for NGUI's UISprite: a sprite is its name (and fill amount); nothing is drawn.
public class UISprite : UIWidget
{
    public string spriteName = "";
    private float _fillAmount = 1f;

    public float fillAmount
    {
        get => _fillAmount;
        set => _fillAmount = value < 0f ? 0f : value > 1f ? 1f : value;
    }
}

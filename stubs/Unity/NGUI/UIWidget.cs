// Stand-in for NGUI's UIWidget: size, depth, color and alpha of a UI element; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    private Material _material;
    private int _width = 100;
    private int _height = 100;

    public virtual Material material { get => _material; set => _material = value; }

    public override float alpha { get => color.a; set => color.a = value; }

    public int width { get => _width; set => _width = value < 2 ? 2 : value; }

    public int height { get => _height; set => _height = value < 2 ? 2 : value; }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

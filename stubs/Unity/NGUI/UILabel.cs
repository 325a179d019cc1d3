// Stand-in for NGUI's UILabel: holds the text; nothing is drawn.
public class UILabel : UIWidget
{
    public string text = "";
}

namespace obneto.game
{
    // 可带表情的文字; 表情不画, 文字照常
    public class UILabelEmoji : UILabel
    {
    }
}

/*
 * Guide event codes held as int constants; OpenPanel is 1.
 */
namespace obneto.game
{
    // 主界面引导的触发事件 (UIMainGuide.OnEvent)
    public static class MainGuideEventType
    {
        public const int OpenPanel = 1;
    }
}

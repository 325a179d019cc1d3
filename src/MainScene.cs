/*
 * Plays the cover music again and shows the main UI on setup.
 */
namespace obneto.game
{
    // 主场景: 音乐和 UIMain
    public class MainScene : Scene
    {
        public override void OnSteup()
        {
            Pools.SpawnMusic(CoverScene.music);
            UIMain.Create().Show();
        }
    }
}

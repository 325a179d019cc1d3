namespace obneto.game
{
    // the main scene: music and UIMain
    public class MainScene : Scene
    {
        public override void OnSteup()
        {
            Pools.SpawnMusic(CoverScene.music);
            UIMain.Create().Show();
        }
    }
}

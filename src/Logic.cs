namespace obneto.game
{
    // the logic part of a scene: OnSteup after the scene's, then OnStart
    public class Logic
    {
        public Scene scene;

        public virtual void OnSteup()
        {
        }

        public virtual void OnStart()
        {
        }
    }
}

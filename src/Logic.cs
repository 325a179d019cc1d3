namespace obneto.game
{
    // 场景的逻辑部分: 在场景的 OnSteup 之后调用 OnSteup, 然后 OnStart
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

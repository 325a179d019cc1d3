/*
 * Has the hero's group destroy this dead hero in a single update and then succeeds; the static
 * Destroy applies the same call to any hero.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class PlayDestroy : HeroAction
    {

        public PlayDestroy()
        {
            
        }

        public override TaskStatus OnUpdate()
        {
            Destroy(heroAgent);
            return TaskStatus.Success;
        }

        public static void Destroy(HeroAgent heroAgent)
        {
            heroAgent.groupCtrl.DestroyFromDead(heroAgent, true);
        }
    }
}

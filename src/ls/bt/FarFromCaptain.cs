/*
 * Behavior tree condition. It succeeds only for a non-captain hero whose group captain is farther
 * than LSSetting.SettingHeroMoveToCaptainDistance by FastDistance; otherwise it fails.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 离队长太远
    /// </summary>
    [TaskCategory("ls")]
    public class FarFromCaptain : HeroConditional
    {
        public override TaskStatus OnUpdate()
        {
            return (!heroAgent.isCaptain && groupCtrl.captain && heroAgent.Body.Position.FastDistance(groupCtrl.captain.Body.Position) > LSSetting.SettingHeroMoveToCaptainDistance) ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}

/*
 * Fails while its group is active and still has hero agents. Otherwise it sends a revive request
 * if the battle allows revives, or turns off the group's AI if it does not, and succeeds either
 * way.
 */
using Lockstep;
using BehaviorDesigner.Runtime.Tasks;
namespace obneto.game.ls.bt
{
[TaskCategory("ai")]
public class PlayRevive : AiAction
{
    public override TaskStatus OnUpdate()
    {

        if (groupCtrl.isActive && groupCtrl.heroAgents._Count > 0)
        {
            return TaskStatus.Failure;
        }

        if (LSBattleManager.canRevive) {
            manager.SendRevive(groupCtrl, true);
        } else {
            groupCtrl.DeactivateAi();
        }

        return TaskStatus.Success;
    }
}
}

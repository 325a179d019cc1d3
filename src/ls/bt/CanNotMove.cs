/*
 * Succeeds, and clears the hero's pending touch input, whenever the hero cannot move; otherwise it
 * fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class CanNotMove : HeroConditional
    {
        public CanNotMove()
        {
        }

        public override TaskStatus OnUpdate()
        {
            if (!heroAgent.CanMove())
            {
                heroAgent.ClearTouch();
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}

/*
 * Waits exactly one update: the first update sees 1 and returns Running, and the second sees 0 and
 * returns Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class PlayStay : HeroAction
    {
        private int _time;

        public PlayStay()
        {

        }

        public override void OnStart()
        {
            _time = 1;
        }

        public override TaskStatus OnUpdate()
        {
            if (_time-- <= 0)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
    }
}

/*
 * Holds a hero in place while a control buff lasts. Under buff_yaundidazhuan the body rotates by
 * the same fixed angle every update. Under buff_xuanyun or buff_goudaoshenbian it only stands
 * still. The task succeeds once the buff that chose the mode has cleared. Priority is refreshed on
 * entry and on exit.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class PlayYuandidazhuan : HeroAction
    {
        private Type _type;
        private const long rot = -54903;

        public PlayYuandidazhuan()
        {
            
        }

        public override void OnStart()
        {
            // If none of these buffs is set, _type keeps its previous value; on a first run that
            // is the enum default, yuandidazhuan.
            if (heroAgent.buff_yaundidazhuan)
            {
                _type = Type.yuandidazhuan;
            }
            else if (heroAgent.buff_xuanyun || heroAgent.buff_goudaoshenbian)
            {
                _type = Type.yuandibudong;
            }

            heroAgent.SetMoveState(MoveState.Stay);
            heroAgent.UpdatePriorty();
        }

        public override TaskStatus OnUpdate()
        {
            switch (_type)
            {
                case Type.yuandidazhuan:
                    if (!heroAgent.buff_yaundidazhuan)
                    {
                        return TaskStatus.Success;
                    }
                    // The same precomputed cosine and sine pair is applied every update, giving a
                    // constant spin per frame.
                    heroAgent.Body.Rotate(cos, sin);
                    break;
                case Type.yuandibudong:
                    if (!heroAgent.buff_xuanyun && !heroAgent.buff_goudaoshenbian)
                    {
                        return TaskStatus.Success;
                    }
                    break;
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            heroAgent.UpdatePriorty();
        }

        /// <summary>
        /// Computed once from rot when the class is initialised, so the spin does no trigonometry
        /// per update.
        /// </summary>
        private static long sin = Lockstep.FixedMath.Trig.Sin(rot);
        private static long cos = Lockstep.FixedMath.Trig.Cos(rot);


        enum Type
        {
            yuandidazhuan,
            yuandibudong
        }
    }
}

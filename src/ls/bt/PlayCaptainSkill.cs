/*
 * Casts the captain's skill. OnStart fetches the skill direction, faces the body that way and
 * enters the attack state, then a short ready countdown runs. After that a Feigou skill agent is
 * created once. The task stays Running while the agent is in Forward or Back, and any other state
 * ends it. OnEnd clears the agent's hit list, destroys it and returns the hero to Stay.
 */
using BehaviorDesigner.Runtime.Tasks;
using obneto.game.model;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class PlayCaptainSkill : HeroAction
    {
        private obneto.game.model.ISkill _skill;
        private Vector2d _direct; // 技能方向 
        private int _readyTime;
        private SkillFeigouAgent _agent;

        public PlayCaptainSkill()
        {
            
        }

        public override void OnStart()
        {
            heroAgent.GetNeedPlaySkill(out _skill, out _direct);

            // Turns the body to face the skill direction before the ready countdown starts.
            heroAgent.Body.Rotation = _direct.ToRotation();

            _readyTime = LSExtends.ToFrame(13107L); // 0.2秒先做一个动作 然后放技能

            heroAgent.SetAttackState(AttackState.Attack);
        }

        public override TaskStatus OnUpdate()
        {
            // Post-decrement: a countdown of N frames yields N Running updates before the agent is
            // created.
            if (_readyTime-- > 0)
            {
                return TaskStatus.Running;
            }

            if (_agent == null)
            {
                // Created only once per run; OnEnd nulls the field so the next run makes a fresh
                // agent.
                _agent = SkillAgentCreator.CreateFeigou(groupCtrl, heroAgent, _direct);
            }

            switch (_agent.state)
            {
                case SkillFeigouAgent.State.Forward:
                case SkillFeigouAgent.State.Back:
                    return TaskStatus.Running;
                case SkillFeigouAgent.State.Destroy:
                    return TaskStatus.Success;
            }

            return TaskStatus.Success;
        }

        public override void OnEnd()
        {
            if (_agent)
            {
                _agent.ClearHitAgent();
                _agent.Destroy();
                _agent = null;
            }
            heroAgent.SetAttackState(AttackState.Stay);
        }
    }
}

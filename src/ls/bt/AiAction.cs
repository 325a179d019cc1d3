/*
 * Base class for AI behavior-tree actions. It gives tasks shortcuts to the battle manager and to
 * the Ai component on the same object, along with that component's group, tuning and captain.
 */
using BehaviorDesigner.Runtime.Tasks;
using obneto.game.model;
using Lockstep;
using UnityEngine;

namespace obneto.game.ls.bt
{
    public class AiAction : Action
    {
        private Ai _ai;

        public LSBattleManager manager
        {
            get
            {
                return LSBattleManager.instance;
            }
        }

        public Ai ai
        {
            get
            {
                // The Ai is looked up once and cached. groupCtrl, iAi and captain are read live
                // through it, so they follow the group bound by Initialize.
                if (_ai == null)
                {
                    _ai = GetComponent<Ai>();
                }
                return _ai;
            }
        }

        public GroupCtrl groupCtrl
        {
            get
            {
                return ai.groupCtrl;
            }
        }

        public IAi iAi
        {
            get
            {
                return groupCtrl.iAi;
            }
        }

        public HeroAgent captain
        {
            get
            {
                return groupCtrl.captain;
            }
        }

    }
}

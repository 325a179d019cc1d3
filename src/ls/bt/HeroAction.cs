/*
 * Base behavior-tree action that gives subclasses their HeroAgent plus shortcuts to its data,
 * group and move.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    public class HeroAction : Action
    {
        private HeroAgent _heroAgent;

        public HeroAgent heroAgent
        {
            get
            {
                // Fetched with GetComponent on first use and then cached; every shortcut property
                // reads through this getter.
                if (_heroAgent == null)
                {
                    _heroAgent = GetComponent<HeroAgent>();
                }
                return _heroAgent;
            }
        }

        public HeroAgent agent { get { return heroAgent; } }
        public HeroData heroData { get { return heroAgent.heroData; } }
        public GroupCtrl groupCtrl { get { return heroAgent.groupCtrl; } }
        public Move move { get { return heroAgent.move; } }
    }
}

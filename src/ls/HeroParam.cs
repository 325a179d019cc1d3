/*
 * Adds hero spawn data to AgentParam. GetPrefabPath picks the unit's prefab by the owning group's
 * skin, so agentCtrl must be a GroupCtrl.
 */
using obneto.game.model;

namespace obneto.game.ls
{
    public class HeroParam : AgentParam
    {
        public IUnit iUnit;
        public int level;
        public HeroBornType bornType;
        public int formationIndex;

        public AssetName GetPrefabPath()
        {
            return iUnit.GetPrefabPath(((GroupCtrl)agentCtrl).iSkin);
        }
    }
}

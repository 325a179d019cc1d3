/*
 * A hero agent that adds itself to the battle UI's box nodes on initialization and removes itself
 * on deactivation, before the base cleanup runs.
 */
namespace obneto.game.ls
{
    /// <summary>
    /// 地图上的宝箱: 可被攻击的英雄, 显示在小地图上
    /// </summary>
    public class BoxAgent : HeroAgent
    {
        /// <summary>
        /// Opts out of contact and of the buff system.
        /// </summary>
        public override bool needContact { get { return false; } }
        public override bool hasBuffSystem { get { return false; } }
        public override AssetName deadPrefabPath { get { return BattleLSScene.xft_baoxiang_dead; } }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LSBattleManager.instance.uiZhandou.AddBoxNode(this);
        }

        protected override void OnDeactivate()
        {
            LSBattleManager.instance.uiZhandou.RemoveBoxNode(this);
            base.OnDeactivate();
        }
    }
}

/*
 * Runs the tutorial battle as one coroutine that waits on game state between steps. Awake switches
 * the manager's guide flags off. Start waits for the controlled group's captain, then for each
 * step shows a hint, enables a feature and waits for the player to use it: move, eat a hun, hit an
 * enemy placed nearby, use the captain skill, die. At the end it sends an End command. Update
 * uploads the guide var once the game finishes. StartExtendGuide shows one-time extra hints
 * remembered in Save.
 */
using System.Collections;
using Lockstep;
using obneto.game.model;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 新手引导战斗: 按步骤打开管理器的开关 (移动, 吃魂, 战斗, 技能, 死亡复活), 结束后提升引导量
    /// </summary>
    public class LSBattleGuide : MonoBehaviour
    {
        /// <summary>
        /// Step names double as localization key prefixes: ShowStep and StartExtendGuide look up
        /// the name followed by a fixed suffix. StartExtendGuide also keys its saved flag by the
        /// numeric value.
        /// </summary>
        public enum GuideType
        {
            移动,
            吃魂,
            战斗,
            技能,
            弹出战斗死亡界面,
            引导结束,
        }

        /// <summary>
        /// Set in Awake and cleared in OnDestroy only while it still points at this object, so an
        /// older guide being destroyed does not wipe a newer one.
        /// </summary>
        public static LSBattleGuide instance;

        public GuideType step;
        /// <summary>
        /// Guards the upload so it happens only once per guide object.
        /// </summary>
        bool _uploaded;

        void Awake()
        {
            // Awake reads LSBattleManager.instance, so the manager must exist before this
            // component wakes.
            instance = this;
            // 开始时只能移动: 不刷魂, 不攻击, 不受伤
            var manager = LSBattleManager.instance;
            manager.guideManagerRunSimulate = false;
            manager.guideCanAttack = false;
            manager.guideSimulateCaptainSkill = false;
            manager.canDamage = false;
            manager.inCtrlCanBeHurt = false;
            manager.inCtrlDamageToOneBlood = false;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        void Update()
        {
            // 引导战斗结束 (引导走完或时间到): 进入主界面引导
            if (!_uploaded && LSBattleManager.instance && LSBattleManager.instance.isGameFinish)
            {
                _uploaded = true;
                UIMainGuide.ActionUploadGuidevar(UIMainGuide.Var_FirstSetname);
            }
        }

        IEnumerator Start()
        {
            var m = LSBattleManager.instance;
            // Polls each frame until the player's group and its captain exist.
            while (m.groupCtrlInCtrl == null || !m.groupCtrlInCtrl.captain)
                yield return null;
            var self = m.groupCtrlInCtrl;
            m.uiZhandou.SetJinengVisible(false);

            ShowStep(GuideType.移动);
            var start = self.captain.Body.Position;
            long moveDist = FixedMath.Create(1);
            // The move step ends once the captain's FastDistance from its starting point reaches
            // moveDist squared.
            while (self.captain.Body.Position.FastDistance(start) < moveDist * moveDist)
                yield return null;

            ShowStep(GuideType.吃魂);
            m.guideManagerRunSimulate = true;
            // 在队长右边放几个魂
            for (int i = 1; i <= 3; i++)
                HunCreator.Create(self.captain.Body.Position, new Vector2d(i * 1.5f, 0f));
            while (self.eatHunCount < 1)
                yield return null;

            ShowStep(GuideType.战斗);
            m.guideCanAttack = true;
            m.canDamage = true;
            m.inCtrlCanBeHurt = true;
            m.inCtrlDamageToOneBlood = true;
            m.AutoSpawn();
            GroupCtrl enemy;
            // After AutoSpawn, FindEnemy is polled each frame until another active group with a
            // captain exists.
            while ((enemy = FindEnemy(m, self)) == null)
                yield return null;
            // 引导敌人站在玩家身边不跑, 等玩家打到它
            enemy.DeactivateAi();
            PlaceNear(m, enemy, self);
            // The step ends when the player kills any hero, when the enemy captain loses health,
            // or when the enemy captain is gone.
            while (self.killHeroCount == 0 && enemy.captain && enemy.captain.heroData.hpFull)
                yield return null;

            ShowStep(GuideType.技能);
            m.uiZhandou.SetJinengVisible(true);
            // Waits first for the skill to be ready, then sets the flag and waits for the skill to
            // go back on cooldown, which marks that the player used it.
            while (!self.captainSkillCDFinish)
                yield return null;
            // 模拟一次放技能杀人: 这次队长技能击杀敌方队长
            m.guideSimulateCaptainSkill = true;
            while (self.captainSkillCDFinish)
                yield return null;
            // The kill is applied only if the flag is still set and the enemy captain still
            // exists. The flag is cleared either way.
            if (m.guideSimulateCaptainSkill && enemy.captain)
                Kill(enemy.captain, self, self.captainSkill);
            m.guideSimulateCaptainSkill = false;
            yield return new WaitForSeconds(2);

            // 敌人反击, 自己阵亡, 弹出死亡界面
            ShowStep(GuideType.弹出战斗死亡界面);
            m.inCtrlDamageToOneBlood = false;
            // The player's captain is killed with the enemy's captain skill named as the source.
            // The loop below waits until the group is active with a captain again.
            if (self.isActive && self.captain)
                Kill(self.captain, enemy, enemy.captainSkill);
            while (!self.isActive || !self.captain)
                yield return null;

            ShowStep(GuideType.引导结束);
            yield return new WaitForSeconds(2);
            // The End command goes out only if the game has not already finished on its own.
            if (!m.isGameFinish)
            {
                var cmd = new Command();
                cmd.uid = self.uid;
                cmd.SetCommand(new CommandGroupOperation { type = CommandGroupOperation.Type.End });
                LSNetwork.instance.SendCommand(cmd);
            }
        }

        void ShowStep(GuideType type)
        {
            step = type;
            LSBattleManager.instance.uiZhandou.ShowMessage(LSData.Local(type + "_提示语"));
        }

        static void Kill(HeroAgent target, GroupCtrl attacker, ISkill skill)
        {
            // The hit carries no flat damage and a percent of FixedMath.One (1.0). When a skill is
            // given, its localized name becomes the attack name.
            var damage = new HeroDamage { attackGroupCtrl = attacker, percent = FixedMath.One };
            if (skill != null)
                damage.attackName = LSData.Local(skill.name);
            target.OnDamage(ref damage);
        }

        static GroupCtrl FindEnemy(LSBattleManager m, GroupCtrl self)
        {
            // Walks the pooled array up to PeakCount and skips free slots through arrayAllocation.
            // The first other active group with a captain is returned.
            for (int i = 0; i < m.groupCtrls.PeakCount; i++)
            {
                if (m.groupCtrls.arrayAllocation[i])
                {
                    var g = m.groupCtrls[i];
                    if (g != self && g.isActive && g.captain)
                        return g;
                }
            }
            return null;
        }

        // 敌人出现在玩家身边
        static void PlaceNear(LSBattleManager m, GroupCtrl enemy, GroupCtrl self)
        {
            var center = self.captain.Body.Position;
            // Tries two units right, left, up and down in that order and uses the first walkable
            // spot. If none is walkable, the enemy stays where it is.
            var dirs = new[] { new Vector2d(2f, 0f), new Vector2d(-2f, 0f), new Vector2d(0f, 2f), new Vector2d(0f, -2f) };
            foreach (var d in dirs)
            {
                var p = center + d;
                if (!m.IsWalkable(p))
                    continue;
                for (int i = 0; i < enemy.heroAgents.PeakCount; i++)
                {
                    if (enemy.heroAgents.arrayAllocation[i])
                        enemy.heroAgents[i].Body.Position = p;
                }
                m.SendCommandPos(enemy, p, CommandPos.Type.Click, true);
                return;
            }
        }

        /// <summary>
        /// 额外的引导提示, 每种只提示一次
        /// </summary>
        public void StartExtendGuide(GuideType type)
        {
            string key = "guide_ext_" + (int)type;
            if (Save.GetBool(key, false))
                return;
            // The flag is written and flushed with SaveNow before the hint shows, so a type that
            // was shown is skipped on every later call.
            Save.SetBool(key, true);
            Save.SaveNow();
            step = type;
            Manager.ShowNewmessage(LSData.Local(type + "_提示语"));
            // 箭头指向第一个阵容的国王
            var guideName = "列表_" + LSBattleManager.instance.groupCtrlInCtrl.lineup.lineups[0].iKingLv.id;
            // The arrow is added under every UIGuideButton whose guideName matches the first
            // lineup's king id with the list prefix.
            foreach (var button in FindObjectsOfType<UIGuideButton>())
            {
                if (button.guideName == guideName)
                    Pools.InstantiateUI(BattleLSScene.ui_yindao_jiantou, button.transform);
            }
        }
    }
}

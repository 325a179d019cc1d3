/*
 * Holds the battle's tunable values as static fields shared by the whole process: start-up counts,
 * movement and regrouping distances, multi-kill times, robot-matching times and debug switches.
 * UpdateLSBattleSetting copies a GClientParameter onto the live fields, so the initializers here
 * are only defaults until it runs. SetDebug instead forces one fixed debug setup. The _Obsolete_
 * values are constants and cannot change at run time. Because every other field is static, a value
 * set for one battle stays in place for the next until something overwrites it.
 */
using msgmodel;

namespace obneto.game {
    public class LSSetting {
        /// <summary>
        /// Not assigned anywhere in this class, so it holds the enum's default until other code
        /// sets it; LSInfluenceManager.ScanEnemy reads it, and AttackCaptainFirst makes that scan
        /// return the first captain it meets.
        /// </summary>
        public static LockCaptainType SettingLockCaptainType;

        /// <summary>
        /// SetDebug sets this back to 1; UpdateLSBattleSetting never touches it.
        /// </summary>
        public static int SettingHeroStartCount = 1; // 战斗中开始时出生青铜佣兵的数量
        public const int _Obsolete_SettingHeroBirthingTime = 8; // 战斗出生复活等待时间，单位秒
        public const int _Obsolete_SettingHeroMax = 20; // 战斗最大的出生的青铜佣兵数量
        public const int _Obsolete_SettingHunMaxCount = 200; // 战斗最大的出生肉的数量
        public const int _Obsolete_SettingScoreAdd = 5; // 战斗胜利一次所加的分数
        public const int _Obsolete_SettingScoreSub = 5; // 战斗失败一次所减的分数
        public const DeadAddScoreType _Obsolete_SettingDeadAddScoreType = DeadAddScoreType.ToHalf; // 战斗击杀对方时分数增加的方式


        public const bool _Obsolete_SettingHeroAloneSpeedInClick = false; // (废弃，使用isAlone)    true => 怪物或皮肤点击后独立移动 false => 常规自走跟随模式
        public const float _Obsolete_SettingHeroSpeedMax = 25f; // (废弃，使用speedMax)  战斗含皮肤最大速度限制，
        public const float _Obsolete_SettingHeroSpeedDecay = 0.01f; // (废弃，使用speedDecay)   战斗中皮肤减速的值
        public const float _Obsolete_SettingHeroBiggerHpRatio = 1f; // (废弃，使用..BigHpMultiplier)
        public const bool _Obsolete_SettingCanPush = false; // (废弃，使用..PushWithoutStand) 战斗中是否可以挤兵
        public const bool _Obsolete_SettingCanMoveAttack = true; // (废弃，使用..isMoveAtk)   战斗中是否可以移动发射（这个模式下队长统一播放攻击动作，佣兵只播移动动作
        public const bool _Obsolete_SettingHasCaptain = true; // (废弃，使用..isGroup)          是否有队长（队长死后这个兵团战斗死完则视为全灭）
        public const int _Obsolete_SettingBattleTime = 480; // (废弃，使用.battleTime)	战斗最大时间  为0则无限制
        public const int _Obsolete_SettingBattleCloseLeftTime = 120; // (废弃，使用..)战斗倒计时开始的剩余时间
        public const bool _Obsolete_SettingLimitHeroType = true; // (废弃，使用..)  战斗中是否限制兵种（可使用的皮肤）
        public const SelectHeroType _Obsolete_SettingCanSelectHeroType = SelectHeroType.True; // (废弃，使用..)  战斗中可选择的皮肤限制类型
        public const int _Obsolete_SettingShowFirstEffectScoreMin = 400; // (废弃，使用..)  至少分数
        public const long _Obsolete_SettingCreateHunWithHeroDead = 32768; // (废弃，使用..)  同时创建死亡肉个数  最低设置为肉数 /2 
        public const int _Obsolete_SettingLeftTimeAllSpeedUp = 60; // (废弃，使用..)  全员加速出现时间（战斗结束前X秒）
        public const int _Obsolete_DebugBornHeroType = -1; // (废弃，使用..)  debug 默认出生兵种类型
        public const bool _Obsolete_DebugHunPostion = false;
        public const int _Obsolete_DebugSkinType = -1;
        public const long _Obsolete_SettingValueAllSpeedUp = 85196; // (废弃，使用..)  全员加速增加属性值
        public const int _Obsolete_DebugCaptainSkill = -1; // (废弃，使用..)
        /// <summary>
        /// ScaleRadio times ScaleRecRadio is 1 (0.2 × 5), so the two undo each other; change them
        /// as a pair.
        /// </summary>
        public const float ScaleRadio = 0.2f; //缩放比例
        public const float ScaleRecRadio = 5f; //缩放后倒数比例
        public const float ScaleFinal = 0.005f; //显示输入后的缩放计算比例
        /// <summary>
        /// Only SetDebug assigns this in this class, and once true it stays true.
        /// </summary>
        public static bool Debug; // debug 标记当前环境为debug环境

        public static bool DebugBornZeroPos = false; //debug出生时位置全设为零

        /// <summary>
        /// SetDebug fills this as alternating pairs, a string id followed by an int, so ids sit at
        /// even indexes and ints at odd ones.
        /// </summary>
        public static object[] DebugBornIUnitIdList = null;

        public static string DebugBornISkinId = null;

        public static string DebugAiId = null;
        /// <summary>
        /// Same layout as DebugBornIUnitIdList: id strings at even indexes, ints at odd ones.
        /// </summary>
        public static object[] DebugKingIdList = null;
        public static string DebugSceneId = null;

        public static bool DebugLog = false;
        public static bool DebugNetwork = false;

        public static uint DebugSeed = 0;

        public static int DebugCaptainSkillCD = -1;

        public static bool DebugHunVisible;
        public static bool DebugAgentVisible;

        /// <summary>
        /// SetDebug raises this to 12, while DebugTeamCount keeps its default of 4.
        /// </summary>
        public static int DebugGroupCount = 1;
        public static int DebugTeamCount = 4;

        public static bool DebugButtonChonglai;
        public static bool DebugButtonFuhuo;

        public static bool DebugOpenMyAi = false;
        public static bool DebugCloseEnemyAi = false;

        public static int BattleVersion = 32;

        /// <summary>
        /// Switches on debug mode and overwrites a fixed set of debug fields plus
        /// SettingHeroStartCount; fields it does not touch, such as DebugSeed or DebugLog, keep
        /// whatever value they already had.
        /// </summary>
        public static void SetDebug()
        {
            Debug = true;
            if (!Debug)
            {
                return;
            }

            DebugOpenMyAi = false;
            DebugCloseEnemyAi = true;
            DebugBornZeroPos = false;

            SettingHeroStartCount = 1;

            DebugGroupCount = 12;
            DebugSceneId = "黄金关卡-火山2";
            DebugBornISkinId = "疯兔军团皮肤";

            // 测试皮肤领主id
            DebugKingIdList = new object[]
            {
                "国王-初始1", 1,
                "国王-初始2", 1,
                "国王-隐形", 1,
                "国王-回复", 1,
                "国王-闪现", 1,
                "国王-飓风", 1, "国王-导弹", 1, "国王-飞斧", 1, "国王-地雷", 1, "国王-暴雪", 1,
                "国王-水泡", 1, "国王-狂暴", 1, "国王-飞钩", 1, "国王-捕兽夹", 1, "国王-猛兽", 1
            };

            // 测试出生者
            DebugBornIUnitIdList = new object[] {"火枪手", 1, "吟游者", 1};
        }

        /// <summary>
        /// Copies battle parameters from the client parameter message onto the static settings. The
        /// first twelve are copied unconditionally, so whatever clientP holds for them replaces the
        /// default. The last three are copied only when their Specified flag is true and otherwise
        /// keep their current value. SettingHeroMoveToChaofengDistance, SettingLockCaptainType and
        /// SettingHeroStartCount are not touched here.
        /// </summary>
        public static void UpdateLSBattleSetting(GClientParameter clientP) {
            // An enum cast does not validate, so a number outside HeroCollideType's members is
            // stored as is.
            SettingHeroCollideType = (HeroCollideType)clientP.heroCollideType;
            SettingHeroSpeedDecay = clientP.heroSpeedDecay;
            SettingHeroSpeedMax = clientP.heroSpeedMax;
            SettingHeroFormationSpeed = clientP.heroFormationSpeed;
            SettingHeroMoveToCaptainDistance = clientP.heroMoveToCaptainDistance;
            SettingHeroMoveToCaptainFinishDistance = clientP.heroMoveToCaptainFinishDistance;
            SettingDoubleKillTime = clientP.doubleKillTime;
            SettingTripleKillTime = clientP.tripleKillTime;
            SettingFourKillTime = clientP.fourKillTime;
            SettingFiveKillTime = clientP.fiveKillTime;
            SettingConvergeHeroCancelDistance = clientP.convergeHeroCancelDistance;
            SettingCaptainConvergeDistance = clientP.captainConvergeDistance;

            if (clientP.minFrameSpecified)
                SettingMinFrame = clientP.minFrame;
            if (clientP.matchRobotTimeSpecified)
                SettingMatchRobotTime = clientP.matchRobotTime;

            if (clientP.matchRobotOffsetTimeSpecified)
                SettingMatchRobotOffsetTime = clientP.matchRobotOffsetTime;
        }
        //战甲相关
		public static HeroCollideType SettingHeroCollideType = HeroCollideType.PushWithoutStand; // 战斗中单位体积类型
		public static long SettingHeroSpeedDecay = 655; // 战斗中减速的值
		public static long SettingHeroSpeedMax = 524288; // 战斗最大速度
		public static long SettingHeroFormationSpeed = 98304;//战斗中兵团移动的速度
		public static long SettingHeroMoveToCaptainDistance = 154618822656; // 兵团开始自动向佣兵移动的距离
		public static long SettingHeroMoveToCaptainFinishDistance = 17179869184; // 兵团自动向佣兵移动结束的距离
        /// <summary>
        /// Has no counterpart in UpdateLSBattleSetting, so this default stays in force unless other
        /// code assigns it.
        /// </summary>
        public static long SettingHeroMoveToChaofengDistance = 4294967296;
        public static int SettingDoubleKillTime = 6;
        public static int SettingTripleKillTime = 10;
        public static int SettingFourKillTime = 14;
        public static int SettingFiveKillTime = 18;
        public static long SettingConvergeHeroCancelDistance = 274877906944; //英雄取消集合距离
        public static long SettingCaptainConvergeDistance = 163840;
        /// <summary>
        /// This and the two robot times are the only settings that keep their current value when
        /// the client parameter leaves them unspecified.
        /// </summary>
        public static int SettingMinFrame = 15;
        public static int SettingMatchRobotTime = 15000; // 0 关闭
        public static int SettingMatchRobotOffsetTime = 5000; // 增加随机机器人进来
    }
}

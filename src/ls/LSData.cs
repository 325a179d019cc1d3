/*
 * Static battle helpers: localized text, team colors, config table access, AI choice and lineup
 * building. Random picks go through RandomRange, so the lsRandom argument decides whether a pick
 * uses the lockstep random source or Unity's. Lineups are built in two stages. The Get king and
 * soldier methods fill parallel id and level lists, then a GetBatGroup method turns those lists
 * into lineupCount BatGroups.
 */
using System.Collections.Generic;
using Lockstep;
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 战斗用的配置数据和帮助方法
    /// </summary>
    public static class LSData
    {
        public const int skillYinyouzheChixujiagongCount = 3;
        /// <summary>
        /// 技能摇杆拉满时的释放距离
        /// </summary>
        public const long skillAimRange = 6 * FixedMath.One;

        /// <summary>
        /// Palette read by index with wraparound; its length is the modulus in every color lookup
        /// below.
        /// </summary>
        static readonly Color[] _colors =
        {
            ConvertColor(0xff4628), ConvertColor(0x3d9cff), ConvertColor(0x4fd34a), ConvertColor(0xffc21f),
            ConvertColor(0xb35cff), ConvertColor(0x22d6c8), ConvertColor(0xff78b4), ConvertColor(0xff8a1f),
            ConvertColor(0x8fa3ff), ConvertColor(0xa7e04c), ConvertColor(0xe0e0e0), ConvertColor(0x9b6b43),
        };

        #region 文本
        /// <summary>
        /// 本地化文本, 没有配置时返回 key
        /// </summary>
        public static string Local(string key)
        {
            // When GetText returns null the key itself comes back, so callers still get text to
            // show.
            return LanguageUtil.GetText(key) ?? key;
        }

        public static string Local(string key, params object[] args)
        {
            // Formatting follows string.Format, so the localized text needs matching {0}-style
            // placeholders.
            return string.Format(Local(key), args);
        }

        public static string GetTip()
        {
            // Unity's int Range excludes its max, so tips 1 to 3 are picked.
            return Local("加载提示_" + UnityEngine.Random.Range(1, 4));
        }

        static string[] _nameList;
        public static string[] nameList
        {
            // The name list is split on commas once and cached for the rest of the run.
            get { return _nameList ?? (_nameList = Local("机器人名字列表").Split(',')); }
        }

        public static string RandomGroupName(bool lsRandom)
        {
            var names = nameList;
            return names[RandomRange(0, names.Length, lsRandom)];
        }

        public static string GetEmojiPrefabPath(IEmoji emoji)
        {
            return "ui/biaoqing/" + emoji.prefab;
        }
        #endregion

        #region 颜色
        public static Color ConvertColor(int rgb)
        {
            // Each 8-bit channel is divided by 255. 0x0080ff gives red 0, green 128/255 ≈ 0.502,
            // blue 1 and alpha 1.
            return new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, 1f);
        }

        public static int GetColorStartIndex(CSReqFight.Type type)
        {
            // The battle type times 3, wrapped to the 12-entry palette: type 5 gives 15 % 12 = 3.
            return (int)type * 3 % _colors.Length;
        }

        public static Color GetColor(int uid)
        {
            // The double modulo keeps the index in range for negative sums. A sum of -1 gives (-1
            // % 12 + 12) % 12 = 11.
            return _colors[((LSBattleManager.colorStartIndex + uid) % _colors.Length + _colors.Length) % _colors.Length];
        }

        public static Color GetTeamColor(int teamId)
        {
            return _colors[(teamId % _colors.Length + _colors.Length) % _colors.Length];
        }

        public static Color GetTeamGroupColor(int teamId, int uid)
        {
            return GetTeamColor(teamId);
        }
        #endregion

        #region 配置表
        static T Item<T>(string id) where T : class
        {
            return ProtoItemManager.getIItem<T>(id);
        }

        static List<T> Group<T>(string name)
        {
            // A missing group gives an empty list, so callers can iterate without a null check.
            return ProtoItemManager.getGroup<List<T>>(name) ?? new List<T>();
        }

        public static List<IUnitSkin> allSkins { get { return Group<IUnitSkin>("IUnitSkins"); } }
        public static List<IBlock> allBlocks { get { return Group<IBlock>("IBlocks"); } }
        public static IUnit captainUnit { get { return Item<IUnit>("队长"); } }
        public static IBlock hunBlock { get { return Item<IBlock>("魂"); } }
        public static IBuff yidongjiasuYaoshui { get { return Item<IBuff>("移动加速药水"); } }

        public static List<IUnit> allBingUnits
        {
            get
            {
                var list = new List<IUnit>();
                foreach (var unit in Group<IUnit>("IUnits"))
                {
                    if (unit.unitTypeEnum == IUnit.UnitType.Bing)
                        list.Add(unit);
                }
                // Sorted by viewSort, then by shortId for ties, so equal viewSort values still get
                // a fixed order.
                list.Sort((a, b) => a.viewSort != b.viewSort ? a.viewSort - b.viewSort : a.shortId - b.shortId);
                return list;
            }
        }

        public static bool HasBuff(int index)
        {
            IBuff iBuff;
            // Indexes of zero or less count as no buff without a lookup.
            return index > 0 && ProtoItemManager.TryGetIItem(index, out iBuff);
        }

        public static IBuff GetIBuffFromIndex(int index)
        {
            return ProtoItemManager.getIItem<IBuff>(index);
        }

        public static int DefaultISkinId()
        {
            return Item<IUnitSkin>("默认皮肤").shortId;
        }

        public static int RandomISkinId(IAi ai, bool lsRandom)
        {
            // An AI's own skin list wins when the drawn entry names a known skin. Otherwise a
            // random skin from all skins is used, or the default skin if there are none.
            if (ai != null && ai.skinList.Count > 0)
            {
                var skin = Item<IUnitSkin>(ai.skinList[RandomRange(0, ai.skinList.Count, lsRandom)]);
                if (skin != null)
                    return skin.shortId;
            }
            var skins = allSkins;
            return skins.Count > 0 ? skins[RandomRange(0, skins.Count, lsRandom)].shortId : DefaultISkinId();
        }

        public static IUnit RandomBingIUnit(out int level)
        {
            var units = allBingUnits;
            level = 1;
            // The level is always 1, and the draw uses LSUtility directly rather than RandomRange.
            return units[LSUtility.GetRandom(units.Count)];
        }
        #endregion

        #region AI
        public static IAi RandomAI(IScene scene, bool lsRandom)
        {
            // Picks a difficulty by weight. With rates 50, 30 and 20, a draw r in [0, 100) gives
            // Easy for 0–49, Normal for 50–79 and Hard for 80–99. If every rate is zero, the type
            // stays Easy.
            int easy = scene.easyAiRate, normal = scene.normalAiRate, hard = scene.hardAiRate;
            AiType type = AiType.Easy;
            int total = easy + normal + hard;
            if (total > 0)
            {
                int r = RandomRange(0, total, lsRandom);
                type = r < easy ? AiType.Easy : (r < easy + normal ? AiType.Normal : AiType.Hard);
            }
            var list = new List<IAi>();
            var any = new List<IAi>();
            foreach (var ai in Group<IAi>("IAis"))
            {
                if (ai.isGuide)
                    continue;
                any.Add(ai);
                if (ai.typeEnum == type)
                    list.Add(ai);
            }
            // Guide AIs are skipped above and never chosen here. If none match the difficulty, any
            // non-guide AI is used.
            if (list.Count == 0)
                list = any;
            return list[RandomRange(0, list.Count, lsRandom)];
        }

        public static int RandomAIId(IScene scene, bool lsRandom)
        {
            // A null scene falls back to the battle's current scene.
            return RandomAI(scene ?? LSBattleManager.iScene, lsRandom).shortId;
        }

        public static IAi RandomAiGuide(bool lsRandom)
        {
            // Only AIs marked isGuide are candidates.
            var list = Group<IAi>("IAis").FindAll(ai => ai.isGuide);
            return list[RandomRange(0, list.Count, lsRandom)];
        }

        static int AiLevel(IAi ai, IScene scene)
        {
            // A missing AI or scene gives level 1.
            if (ai == null || scene == null)
                return 1;
            switch (ai.typeEnum)
            {
                case AiType.Hard:
                    // The max is passed plus one so the configured maximum can be drawn, matching
                    // the exclusive upper bound used by the count-based calls in this class.
                    return LSUtility.RandomRange(scene.hardAiLevelMin, scene.hardAiLevelMax + 1);
                case AiType.Normal:
                    return LSUtility.RandomRange(scene.normalAiLevelMin, scene.normalAiLevelMax + 1);
                default:
                    return LSUtility.RandomRange(scene.easyAiLevelMin, scene.easyAiLevelMax + 1);
            }
        }
        #endregion

        #region 阵容
        static void FillKings(List<int> ids, List<int> lv, IEnumerable<string> kings, int level)
        {
            ids.Clear();
            lv.Clear();
            foreach (var id in kings)
            {
                var king = Item<IKing>(id);
                // Unknown ids and repeats are dropped, so ids stays unique and lv stays the same
                // length, with each level at least 1.
                if (king != null && !ids.Contains(king.shortId))
                {
                    ids.Add(king.shortId);
                    lv.Add(System.Math.Max(1, level));
                }
            }
        }

        static void FillUnits(List<int> ids, List<int> lv, IEnumerable<string> units, int level)
        {
            ids.Clear();
            lv.Clear();
            foreach (var id in units)
            {
                var unit = Item<IUnit>(id);
                if (unit != null && !ids.Contains(unit.shortId))
                {
                    ids.Add(unit.shortId);
                    lv.Add(System.Math.Max(1, level));
                }
            }
        }

        static IEnumerable<string> AllKingIds()
        {
            var list = new List<IKing>(Group<IKing>("IKings"));
            // Kings come in viewSort order, which makes the non-random lineup fill deterministic.
            list.Sort((a, b) => a.viewSort - b.viewSort);
            foreach (var king in list)
                yield return king.id;
        }

        static IEnumerable<string> AllBingIds()
        {
            foreach (var unit in allBingUnits)
                yield return unit.id;
        }

        public static void GetKingListDebug(List<int> ids, List<int> lv, IAi ai, IScene scene)
        {
            // The AI's own king list is used when it has entries; otherwise all kings in view
            // order.
            FillKings(ids, lv, ai != null && ai.kingList.Count > 0 ? ai.kingList : AllKingIds(), AiLevel(ai, scene));
        }

        public static void GetSoldiersDebug(List<int> ids, List<int> lv, IAi ai, IScene scene)
        {
            FillUnits(ids, lv, ai != null && ai.unitList.Count > 0 ? ai.unitList : AllBingIds(), AiLevel(ai, scene));
        }

        public static void GetKingListGuide(List<int> ids, List<int> lv)
        {
            FillKings(ids, lv, AllKingIds(), 1);
        }

        public static void GetSoldiersGuide(List<int> ids, List<int> lv)
        {
            FillUnits(ids, lv, AllBingIds(), 1);
        }

        public static void GetKingListSurvival(List<int> ids, List<int> lv)
        {
            FillKings(ids, lv, AllKingIds(), 1);
        }

        public static void GetSoldiersSurvival(List<int> ids, List<int> lv)
        {
            var scene = LSBattleManager.iScene;
            // Survival uses the scene's selected units when there are any, so iScene must be set.
            FillUnits(ids, lv, scene.selectUnitList.Count > 0 ? scene.selectUnitList : AllBingIds(), 1);
        }

        /// <summary>
        /// 阵容数 (与服务器的出战配置数相同)
        /// </summary>
        public const int lineupCount = 3;

        /// <summary>
        /// lineupCount 个阵容, 每个: 一个国王和 limitUnitTypeCount 个兵种位置
        /// </summary>
        static int FillBatGroup(List<BatGroup> groups, List<int> kings, List<int> soldiers, bool random, bool lsRandom)
        {
            groups.Clear();
            // Soldier slots per lineup come from the scene's limitUnitTypeCount, or 3 when there
            // is no scene or the limit is not positive.
            int max = LSBattleManager.iScene != null && LSBattleManager.iScene.limitUnitTypeCount > 0 ? LSBattleManager.iScene.limitUnitTypeCount : 3;
            for (int n = 0; n < lineupCount; n++)
            {
                var group = new BatGroup();
                // In random mode any king can be picked. Otherwise lineup n takes kings[n %
                // count], so two kings give 0, 1, 0. No kings gives kingId 0.
                group.kingId = kings.Count > 0 ? kings[random ? RandomRange(0, kings.Count, lsRandom) : n % kings.Count] : 0;
                // 先选不同的兵种, 不够时重复
                var pool = new List<int>();
                // pool refills from soldiers whenever it empties, so a lineup repeats a soldier
                // only after using each one. In order mode, max 3 with soldiers A and B gives A,
                // B, A. An empty soldiers list leaves the lineup without soldiers.
                while (group.soldierId.Count < max && soldiers.Count > 0)
                {
                    if (pool.Count == 0)
                        pool.AddRange(soldiers);
                    int i = random ? RandomRange(0, pool.Count, lsRandom) : 0;
                    group.soldierId.Add(pool[i]);
                    pool.RemoveAt(i);
                }
                groups.Add(group);
            }
            return 0;
        }

        public static int GetBatGroupGuide(List<BatGroup> groups, List<int> kings, List<int> soldiers)
        {
            // Guide lineups are built in order with no random draws.
            return FillBatGroup(groups, kings, soldiers, false, false);
        }

        public static int GetBatGroupSurvival(List<BatGroup> groups, List<int> kings, List<int> soldiers, bool lsRandom)
        {
            return FillBatGroup(groups, kings, soldiers, true, lsRandom);
        }

        public static int GetBatGroupDebug(List<BatGroup> groups, List<int> kings, List<int> soldiers, bool lsRandom)
        {
            return FillBatGroup(groups, kings, soldiers, true, lsRandom);
        }
        #endregion

        public static int RandomRange(int min, int max, bool lsRandom)
        {
            // When lsRandom is false the pick comes from Unity's Random, whose int overload
            // excludes max.
            return lsRandom ? LSUtility.RandomRange(min, max) : UnityEngine.Random.Range(min, max);
        }

        public static Vector3 ToVector3_2d(Vector2d v, float z)
        {
            // Converts fixed-point x and y to floats and takes z from the caller.
            return new Vector3(v.x.ToFloat(), v.y.ToFloat(), z);
        }
    }
}

/*
 * Wraps the protobuf User message for the player. Scalar and list properties read and write
 * straight through to user, and nine typed lists can be looked up by uid through caches in _pmap
 * that are built on first use. UpdatePItem, DeletPItem and ClearItemid2Pitem change a list and its
 * cache together, and UpdatePItemFinish re-sorts a list by uid after a batch. Edits made directly
 * through the list properties bypass the caches, so InitPMap must run again to rebuild them.
 */
namespace obneto.game
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using msgmodel;
    using obneto.game.model;
    using obneto.game.tcp.pro;
    using ProtoBuf;

    // 玩家数据: 读写都落到 user 上 (UserManager.UpdateUser 对同一个 User 做 Merge)
    public class UserProfile
    {
        /// <summary>
        /// Type codes for GetPList. They must stay contiguous from Kings_Type to Configs_Type,
        /// because InitPMap loops over that range.
        /// </summary>
        public const uint Kings_Type = 1;
        public const uint Soldiers_Type = 2;
        public const uint UnitSkins_Type = 3;
        public const uint Phizs_Type = 4;
        public const uint Items_Type = 5;
        public const uint Tasks_Type = 6;
        public const uint Friends_Type = 7;
        public const uint Mails_Type = 8;
        public const uint Configs_Type = 9;

        public User user;
        /// <summary>
        /// For each type code, a map from uid to the same objects stored in the matching user list.
        /// It is built on first use and only rebuilt after InitPMap clears it.
        /// </summary>
        private readonly Dictionary<uint, Dictionary<ulong, object>> _pmap = new Dictionary<uint, Dictionary<ulong, object>>();

        public UserProfile(User user)
        {
            this.user = user;
        }

        /// <summary>
        /// Each property reads and writes the matching field of user directly; none of them touch
        /// _pmap.
        /// </summary>
        public ulong player_guid { get { return user.player_guid; } set { user.player_guid = value; } }
        public string name { get { return user.name; } set { user.name = value; } }
        public string header { get { return user.header; } set { user.header = value; } }
        public int sex { get { return user.sex; } set { user.sex = value; } }
        public string description { get { return user.description; } set { user.description = value; } }
        public GMLanguageType lang { get { return user.lang; } set { user.lang = value; } }
        public int ladderId { get { return user.ladderId; } set { user.ladderId = value; } }
        public int ladderStar { get { return user.ladderStar; } set { user.ladderStar = value; } }
        public int GroupLadderId { get { return user.groupLadderId; } set { user.groupLadderId = value; } }
        public int GroupLadderStar { get { return user.groupLadderStar; } set { user.groupLadderStar = value; } }
        public int guideVar { get { return user.guideVar; } set { user.guideVar = value; } }
        public int gold { get { return user.gold; } set { user.gold = value; } }
        public int diamond { get { return user.diamond; } set { user.diamond = value; } }
        public int cup { get { return user.cup; } set { user.cup = value; } }
        public int likesNum { get { return user.likesNum; } set { user.likesNum = value; } }
        public int fansNum { get { return user.fansNum; } set { user.fansNum = value; } }
        public int followsNum { get { return user.followsNum; } set { user.followsNum = value; } }
        public int pvpTimes { get { return user.pvpTimes; } set { user.pvpTimes = value; } }
        public int pvpWins { get { return user.pvpWins; } set { user.pvpWins = value; } }
        public int pvpChampions { get { return user.pvpChampions; } set { user.pvpChampions = value; } }
        public int pvpKilledUsers { get { return user.pvpKilledUsers; } set { user.pvpKilledUsers = value; } }
        public int pvpAccPoints { get { return user.pvpAccPoints; } set { user.pvpAccPoints = value; } }
        public int maxPvpStraightNum { get { return user.maxPvpStraightNum; } set { user.maxPvpStraightNum = value; } }
        public int maxPvpKilledUsers { get { return user.maxPvpKilledUsers; } set { user.maxPvpKilledUsers = value; } }
        public int maxPvpPoints { get { return user.maxPvpPoints; } set { user.maxPvpPoints = value; } }
        public int survivalModeTimes { get { return user.survivalModeTimes; } set { user.survivalModeTimes = value; } }
        public int eatChickenTimes { get { return user.eatChickenTimes; } set { user.eatChickenTimes = value; } }
        public int usualSoldierId { get { return user.usualSoldierId; } set { user.usualSoldierId = value; } }
        public int skinId { get { return user.skinId; } set { user.skinId = value; } }
        public int CurBatConfigIndex { get { return user.curBatConfigIndex; } set { user.curBatConfigIndex = value; } }
        public long boxCDTime { get { return user.boxCDTime; } set { user.boxCDTime = value; } }
        public string position { get { return user.position; } set { user.position = value; } }
        /// <summary>
        /// These return the live user lists, so adding or removing through them leaves _pmap stale.
        /// </summary>
        public List<BatConfig> config { get { return user.config; } }
        public List<King> kings { get { return user.kings; } }
        public List<Soldier> soldiers { get { return user.soldiers; } }
        public List<UnitSkin> unitSkins { get { return user.unitSkins; } }
        public List<Phiz> phizs { get { return user.phizs; } }
        public List<Item> items { get { return user.items; } }
        public List<Task> tasks { get { return user.tasks; } }
        public List<Friend> friends { get { return user.friends; } }
        public List<Mail> mails { get { return user.mails; } }
        public List<HistorySeason> seasons { get { return user.seasons; } }
        public List<HistorySeason> groupSeasons { get { return user.groupSeasons; } }

        private IList GetPList(uint type)
        {
            switch (type)
            {
                case Kings_Type: return user.kings;
                case Soldiers_Type: return user.soldiers;
                case UnitSkins_Type: return user.unitSkins;
                case Phizs_Type: return user.phizs;
                case Items_Type: return user.items;
                case Tasks_Type: return user.tasks;
                case Friends_Type: return user.friends;
                case Mails_Type: return user.mails;
                case Configs_Type: return user.config;
            }
            // Any other code gives null, and GetPMap, ClearItemid2Pitem and UpdatePItem then throw
            // NullReferenceException.
            return null;
        }

        private static ulong GetUid(object pitem)
        {
            // Reads a property named uid by reflection. It must exist and be a ulong, since
            // unboxing to ulong throws for any other type.
            return (ulong) pitem.GetType().GetProperty("uid").GetValue(pitem);
        }

        private Dictionary<ulong, object> GetPMap(uint type)
        {
            Dictionary<ulong, object> map;
            if (!_pmap.TryGetValue(type, out map))
            {
                map = new Dictionary<ulong, object>();
                // A later entry with the same uid overwrites an earlier one in the map.
                foreach (object pitem in GetPList(type))
                {
                    map[GetUid(pitem)] = pitem;
                }
                _pmap[type] = map;
            }
            return map;
        }

        private T GetPItem<T>(uint type, ulong uid) where T : class
        {
            object pitem;
            // The cast throws InvalidCastException if T does not match the list's element type;
            // the typed getters below pair each type code with its class.
            return GetPMap(type).TryGetValue(uid, out pitem) ? (T) pitem : null;
        }

        public void InitPMap()
        {
            _pmap.Clear();
            // Builds all nine caches now, after Clear dropped the old ones.
            for (uint type = Kings_Type; type <= Configs_Type; type++)
            {
                GetPMap(type);
            }
        }

        public void ClearItemid2Pitem(uint type)
        {
            // The list is cleared before GetPMap, so a map that was not yet cached is built from
            // the now empty list.
            GetPList(type).Clear();
            GetPMap(type).Clear();
        }

        public void UpdatePItem(uint type, ulong key, byte[] bytes)
        {
            IList list = GetPList(type);
            // The element type comes from the list's generic argument, for example List<King>
            // gives King, and protobuf-net deserializes the bytes into a new object of that type.
            object pitem = Serializer.NonGeneric.Deserialize(list.GetType().GetGenericArguments()[0], new MemoryStream(bytes));
            Dictionary<ulong, object> map = GetPMap(type);
            object old;
            // An existing key is replaced at its old position, which keeps the list order; a new
            // key is appended, which is what UpdatePItemFinish later sorts. The map is keyed by
            // key, which has to equal the item's uid, or a rebuild from the list will key the item
            // differently.
            if (map.TryGetValue(key, out old))
            {
                list[list.IndexOf(old)] = pitem;
            }
            else
            {
                list.Add(pitem);
            }
            map[key] = pitem;
        }

        // 一批更新结束: 按 uid 排好
        public void UpdatePItemFinish(uint type)
        {
            IList list = GetPList(type);
            // Sorts a copy and writes it back element by element, keeping the same list instance
            // that user and _pmap refer to; uids 7, 3, 5 end as 3, 5, 7.
            var sorted = new List<object>(list.Count);
            foreach (object pitem in list)
            {
                sorted.Add(pitem);
            }
            sorted.Sort((x, y) => GetUid(x).CompareTo(GetUid(y)));
            for (int i = 0; i < sorted.Count; i++)
            {
                list[i] = sorted[i];
            }
        }

        public void DeletPItem(uint type, ulong key)
        {
            Dictionary<ulong, object> map = GetPMap(type);
            object old;
            // Unknown keys are ignored.
            if (map.TryGetValue(key, out old))
            {
                GetPList(type).Remove(old);
                map.Remove(key);
            }
        }

        public King GetPKingsItem(ulong uid) { return GetPItem<King>(Kings_Type, uid); }
        public Soldier GetPSoldiersItem(ulong uid) { return GetPItem<Soldier>(Soldiers_Type, uid); }
        public Friend GetPFriendsItem(ulong uid) { return GetPItem<Friend>(Friends_Type, uid); }
        public Mail GetPMailsItem(ulong uid) { return GetPItem<Mail>(Mails_Type, uid); }
        public Task GetPTasksItem(ulong uid) { return GetPItem<Task>(Tasks_Type, uid); }

        public King GetPKingbyItemid(int itemId)
        {
            // Linear search that returns the first match, or null.
            return kings.Find(k => k.itemId == itemId);
        }

        public Soldier GetPSoldierbyItemid(int itemId)
        {
            return soldiers.Find(s => s.itemId == itemId);
        }

        public Item GetPItembyItemid(int itemId)
        {
            return items.Find(i => i.itemId == itemId);
        }

        public Item GetPItembyItemid(string id)
        {
            IItem iItem = ProtoItemManager.getIItem<IItem>(id);
            // Resolves the config id to its shortId first. Returns null when the config entry is
            // missing or no owned item matches.
            return iItem == null ? null : GetPItembyItemid(iItem.shortId);
        }

        public void GetKingList(List<int> kingList, List<int> kingListLv)
        {
            // Appends to the caller's lists without clearing them, so ids and levels share
            // indexes.
            foreach (King king in kings)
            {
                kingList.Add(king.itemId);
                kingListLv.Add(king.level);
            }
        }

        public void GetSoldiers(List<int> soldierList, List<int> soldierListLv)
        {
            // Same pattern for soldiers: appends parallel id and level entries.
            foreach (Soldier soldier in soldiers)
            {
                soldierList.Add(soldier.itemId);
                soldierListLv.Add(soldier.level);
            }
        }

        // 各套出战配置 -> 阵容; 返回当前配置的下标
        public int GetBatGroup(List<BatGroup> bat_group)
        {
            foreach (BatConfig c in config)
            {
                // Each config becomes one group of its king and three soldiers, in config order.
                var group = new BatGroup { kingId = c.kingid };
                group.soldierId.Add(c.soldier_1_id);
                group.soldierId.Add(c.soldier_2_id);
                group.soldierId.Add(c.soldier_3_id);
                bat_group.Add(group);
            }
            // Clamps CurBatConfigIndex into the list: with 3 groups, 5 gives 2 and -1 gives 0;
            // with none, Min gives -1 and Max lifts it to 0. Count includes any entries already in
            // bat_group before the call.
            return Math.Max(0, Math.Min(CurBatConfigIndex, bat_group.Count - 1));
        }
    }
}

// Stand-in for the game server: store, troops, settings, share, gift codes, chat, follows and likes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using msgmodel;
using obneto.game;
using obneto.game.model;
using obneto.game.tcp.pro;
using ProtoBuf;

namespace Server
{
    public partial class GameServer
    {
        // 礼包码: 每个用户每个码只能用一次
        private static readonly Dictionary<string, Reward> GiftCodes = new Dictionary<string, Reward>
        {
            { "G6GIFT", new Reward { type = RewardType.RewardDiamond, num = 100 } },
            { "WELCOME", new Reward { type = RewardType.RewardGold, num = 1000 } },
        };
        private readonly HashSet<string> _usedGiftCodes = new HashSet<string>();
        private readonly HashSet<string> _likes = new HashSet<string>();
        private readonly Dictionary<ulong, int[]> _shareAwards = new Dictionary<ulong, int[]>();
        private readonly Random _random = new Random();
        private ulong _nextUid = 5000001;

        private void AddUserHandlers()
        {
            On<CSBuy>((s, m) => s.Send(new SCBuy { code = Buy(s, m) }));
            On<CSLevelUpUnit>((s, m) => s.Send(new SCLevelUpUnit { code = LevelUp(s, m) }));
            On<CSOpenBoxlist>((s, m) => OpenBox(s, m));
            On<CSChangeSkin>((s, m) =>
            {
                UnitSkin skin = s.account.user.unitSkins.Find(k => k.uid == m.skinUid);
                if (skin != null)
                {
                    s.account.user.skinId = skin.itemId;
                    PushUser(s, new User { skinId = skin.itemId });
                }
                s.Send(new SCChangeSkin { code = skin != null ? ResponseCode.success : ResponseCode.no_skin });
            });
            On<CSChangePhiz>((s, m) => s.Send(new SCChangePhiz { code = s.account.user.phizs.Exists(p => p.uid == m.phizUid) ? ResponseCode.success : ResponseCode.no_phiz }));
            On<CSShareReward>((s, m) =>
            {
                int[] award = ShareAward(s.account.user.player_guid);
                s.Send(new SCShareReward { todayAward = award[0], allAward = award[1] });
            });
            On<CSPlayerExchangeGift>((s, m) =>
            {
                ResponseCode code = ExchangeGift(s, m.gift_code);
                s.Send(new SCPlayerExchangeGift { code = code, reward = code == ResponseCode.success ? GiftCodes[m.gift_code.Trim().ToUpperInvariant()] : null });
            });
            On<CSUpdateLanguage>((s, m) =>
            {
                s.account.user.lang = m.lang;
                PushUser(s, new User { lang = m.lang });
                s.Send(new SCUpdateLanguage { code = ResultCode.Success });
            });
            On<CSUpdatePlayerInfo>((s, m) => s.Send(new SCUpdatePlayerInfo { code = UpdatePlayerInfo(s, m) }));
            On<CSSendChat>((s, m) => s.Send(new SCChatError { code = SendChat(s, m) }));
            On<CSChatPlayerInfo>((s, m) =>
            {
                Account target = FindAccount(m.target_guid);
                if (target == null)
                {
                    s.Send(new SCChatPlayerInfo { code = ResponseCode.chat_cannot_findplayer });
                    return;
                }
                User u = target.user;
                s.Send(new SCChatPlayerInfo
                {
                    code = ResponseCode.success,
                    from_guid = u.player_guid,
                    name = u.name,
                    header = u.header,
                    ladder_id = u.ladderId,
                    fans = u.fansNum,
                    follows = u.followsNum,
                    position = u.position
                });
            });
            On<CSFollow>((s, m) => s.Send(new SCFollow { code = Follow(s, m.target_guid, true) }));
            On<CSCancleFollow>((s, m) => s.Send(new SCCancleFollow { code = Follow(s, m.target_guid, false) }));
            On<CSSearchUser>((s, m) =>
            {
                Account target = FindAccount(m.target_guid);
                s.Send(target == null
                    ? new SCSearchUser { code = ResponseCode.chat_cannot_findplayer }
                    : new SCSearchUser { code = ResponseCode.success, seatchuser = target.user, like = _likes.Contains(LikeKey(s, m.target_guid)) });
            });
            On<CSLike>((s, m) =>
            {
                Account target = FindAccount(m.target_guid);
                if (target == null)
                {
                    s.Send(new SCLike { code = ResponseCode.chat_cannot_findplayer });
                    return;
                }
                if (!_likes.Add(LikeKey(s, m.target_guid)))
                {
                    s.Send(new SCLike { code = ResponseCode.today_has_like });
                    return;
                }
                target.user.likesNum++;
                PushUserTo(target, new User { likesNum = target.user.likesNum });
                s.Send(new SCLike { code = ResponseCode.success });
            });
        }

        // ---- pushes ----

        private static void PushUser(Session s, User partial)
        {
            s.Send(new DSCUserBase { user = partial });
        }

        private void PushUserTo(Account account, User partial)
        {
            foreach (Session s in Sessions.Where(x => x.account == account))
            {
                PushUser(s, partial);
            }
        }

        private static PItem ToPItem(ulong key, object item)
        {
            var ms = new MemoryStream();
            Serializer.NonGeneric.Serialize(ms, item);
            return new PItem { key = key, bytes = ms.ToArray() };
        }

        private void PushPItem(Account account, uint type, ulong key, object item)
        {
            foreach (Session s in Sessions.Where(x => x.account == account))
            {
                s.Send(new DSCPItems { type = type, items = new List<PItem> { ToPItem(key, item) } });
            }
        }

        private void PushPItemDelete(Account account, uint type, ulong key)
        {
            foreach (Session s in Sessions.Where(x => x.account == account))
            {
                s.Send(new DSCPItemDelete { type = type, key = key });
            }
        }

        // ---- money and chips ----

        private static int ChipCount(User u, string chipItem)
        {
            IItem chip = ProtoItemManager.getIItem<IItem>(chipItem);
            Item item = chip == null ? null : u.items.Find(i => i.itemId == chip.shortId);
            return item == null ? 0 : item.num;
        }

        private void AddChips(Session s, string chipItem, int num)
        {
            IItem chip = ProtoItemManager.getIItem<IItem>(chipItem);
            if (chip != null)
            {
                AddItem(s, chip.shortId, num);
            }
        }

        private void AddItem(Session s, int itemId, int num)
        {
            User u = s.account.user;
            Item item = u.items.Find(i => i.itemId == itemId);
            if (item == null)
            {
                item = new Item { uid = _nextUid++, itemId = itemId, num = 0 };
                u.items.Add(item);
            }
            item.num += num;
            PushPItem(s.account, UserProfile.Items_Type, item.uid, item);
        }

        private void AddMoney(Session s, int gold, int diamond, int cup)
        {
            User u = s.account.user;
            u.gold += gold;
            u.diamond += diamond;
            u.cup += cup;
            PushUser(s, new User { gold = u.gold, diamond = u.diamond, cup = u.cup });
        }

        // 按价格类型付款 (0 金币 1 钻石 2 勋章 3 碎片); 不够时返回对应的码, 不扣
        private ResponseCode Pay(Session s, int type, int coin, int diamond, int medal, string chipItem, int chipNum, ResponseCode noChip, ResponseCode fewChip)
        {
            User u = s.account.user;
            switch (type)
            {
                case 0:
                    if (u.gold < coin) return ResponseCode.not_enough_gold;
                    AddMoney(s, -coin, 0, 0);
                    break;
                case 1:
                    if (u.diamond < diamond) return ResponseCode.not_enough_diamond;
                    AddMoney(s, 0, -diamond, 0);
                    break;
                case 2:
                    if (u.cup < medal) return ResponseCode.not_enough_cup;
                    AddMoney(s, 0, 0, -medal);
                    break;
                default:
                    int have = ChipCount(u, chipItem);
                    if (have == 0 && chipNum > 0) return noChip;
                    if (have < chipNum) return fewChip;
                    AddChips(s, chipItem, -chipNum);
                    break;
            }
            return ResponseCode.success;
        }

        // ---- store and troops ----

        private ResponseCode Buy(Session s, CSBuy m)
        {
            User u = s.account.user;
            switch (m.type)
            {
                case CSBuy.Type.skin:
                {
                    IUnitSkin skin = ProtoItemManager.getIItem<IUnitSkin>(m.buyId);
                    return skin == null ? ResponseCode.buy_type_err : Own(s, u.unitSkins, k => k.itemId == skin.shortId, ResponseCode.buy_num_err,
                        () => Pay(s, skin.type, skin.coin, skin.diamond, skin.medal, skin.chipItem, skin.chipNum, ResponseCode.no_skin_chip, ResponseCode.not_enough_skin_chip),
                        uid => new UnitSkin { uid = uid, itemId = skin.shortId }, UserProfile.UnitSkins_Type);
                }
                case CSBuy.Type.emoji:
                {
                    IEmoji emoji = ProtoItemManager.getIItem<IEmoji>(m.buyId);
                    return emoji == null ? ResponseCode.buy_type_err : Own(s, u.phizs, p => p.itemId == emoji.shortId, ResponseCode.buy_num_err,
                        () => Pay(s, emoji.type, emoji.coin, emoji.diamond, emoji.medal, emoji.chipItem, emoji.chipNum, ResponseCode.no_phiz_chip, ResponseCode.not_enough_phiz_chip),
                        uid => new Phiz { uid = uid, itemId = emoji.shortId }, UserProfile.Phizs_Type);
                }
                case CSBuy.Type.king:
                {
                    IKing king = ProtoItemManager.getIItem<IKing>(m.buyId);
                    return king == null ? ResponseCode.buy_type_err : Own(s, u.kings, k => k.itemId == king.shortId, ResponseCode.has_king,
                        () => Pay(s, 3, 0, 0, 0, king.chipItem, king.chipNum, ResponseCode.no_king_chip, ResponseCode.king_not_enough),
                        uid => new King { uid = uid, itemId = king.shortId, level = 1 }, UserProfile.Kings_Type);
                }
                default:
                {
                    IUnit unit = ProtoItemManager.getIItem<IUnit>(m.buyId);
                    return unit == null ? ResponseCode.buy_type_err : Own(s, u.soldiers, k => k.itemId == unit.shortId, ResponseCode.has_soldier,
                        () => Pay(s, 3, 0, 0, 0, unit.chipItem, unit.chipNum, ResponseCode.no_soldier_chip, ResponseCode.soldier_not_enough),
                        uid => new Soldier { uid = uid, itemId = unit.shortId, level = 1 }, UserProfile.Soldiers_Type);
                }
            }
        }

        // 已有的不再买; 付款后加进列表, 推给客户端
        private ResponseCode Own<T>(Session s, List<T> list, Predicate<T> has, ResponseCode hasCode, Func<ResponseCode> pay, Func<ulong, T> make, uint type)
        {
            if (list.Exists(has)) return hasCode;
            ResponseCode code = pay();
            if (code != ResponseCode.success) return code;
            ulong uid = _nextUid++;
            T owned = make(uid);
            list.Add(owned);
            PushPItem(s.account, type, uid, owned);
            return code;
        }

        // 升级: 扣当前等级的 upgradeChip 碎片和 upgradeCoin 金币
        private ResponseCode LevelUp(Session s, CSLevelUpUnit m)
        {
            User u = s.account.user;
            bool isKing = m.uptype == CSLevelUpUnit.UpType.king;
            King king = isKing ? u.kings.Find(k => k.uid == m.uid) : null;
            Soldier soldier = isKing ? null : u.soldiers.Find(k => k.uid == m.uid);
            if (king == null && soldier == null) return ResponseCode.fail;
            int level = isKing ? king.level : soldier.level;
            int levelMax;
            List<int> chips, coins;
            string chipItem;
            if (isKing)
            {
                IKing ik = ProtoItemManager.getIItem<IKing>(king.itemId);
                levelMax = ik.levelMax; chips = ik.upgradeChip; coins = ik.upgradeCoin; chipItem = ik.chipItem;
            }
            else
            {
                IUnit iu = ProtoItemManager.getIItem<IUnit>(soldier.itemId);
                levelMax = iu.levelMax; chips = iu.upgradeChip; coins = iu.upgradeCoin; chipItem = iu.chipItem;
            }
            if (level >= levelMax || level - 1 >= chips.Count) return isKing ? ResponseCode.king_level_max : ResponseCode.soldier_level_max;
            int needChip = chips[level - 1];
            int needCoin = level - 1 < coins.Count ? coins[level - 1] : 0;
            int have = ChipCount(u, chipItem);
            if (have < needChip) return have == 0 ? (isKing ? ResponseCode.no_king_chip : ResponseCode.no_soldier_chip) : (isKing ? ResponseCode.king_not_enough : ResponseCode.soldier_not_enough);
            if (u.gold < needCoin) return ResponseCode.not_enough_gold;
            AddChips(s, chipItem, -needChip);
            AddMoney(s, -needCoin, 0, 0);
            if (isKing)
            {
                king.level++;
                PushPItem(s.account, UserProfile.Kings_Type, king.uid, king);
            }
            else
            {
                soldier.level++;
                PushPItem(s.account, UserProfile.Soldiers_Type, soldier.uid, soldier);
            }
            return ResponseCode.success;
        }

        // 开宝箱: 扣钻石, 给 coinNum 金币和 chipNum 个随机兵种/队长碎片
        private void OpenBox(Session s, CSOpenBoxlist m)
        {
            User u = s.account.user;
            IBoxList box = ProtoItemManager.getIItem<IBoxList>(m.boxlistId);
            if (box == null || u.diamond < box.diamond)
            {
                s.Send(new SCOpenBoxlist { code = box == null ? ResponseCode.fail : ResponseCode.not_enough_diamond });
                return;
            }
            var rewards = new List<Reward>();
            AddMoney(s, box.coinNum, -box.diamond, 0);
            if (box.coinNum > 0)
            {
                rewards.Add(new Reward { type = RewardType.RewardGold, num = box.coinNum });
            }
            var chipIds = new List<string>();
            foreach (IUnit unit in ProtoItemManager.getGroup<List<IUnit>>("IUnits"))
            {
                if (!unit.isCaptain) chipIds.Add(unit.chipItem);
            }
            foreach (IKing king in ProtoItemManager.getGroup<List<IKing>>("IKings"))
            {
                chipIds.Add(king.chipItem);
            }
            chipIds.RemoveAll(id => ProtoItemManager.getIItem<IItem>(id) == null);
            if (box.chipNum > 0 && chipIds.Count > 0)
            {
                IItem chip = ProtoItemManager.getIItem<IItem>(chipIds[_random.Next(chipIds.Count)]);
                AddItem(s, chip.shortId, box.chipNum);
                rewards.Add(new Reward { type = RewardType.RewardItem, id = chip.shortId, num = box.chipNum });
            }
            var sc = new SCOpenBoxlist { code = ResponseCode.success };
            sc.boxRewardList.AddRange(rewards);
            s.Send(sc);
        }

        // ---- settings and share ----

        private int[] ShareAward(ulong guid)
        {
            int[] award;
            if (!_shareAwards.TryGetValue(guid, out award))
            {
                award = new int[2];
                _shareAwards[guid] = award;
            }
            return award;
        }

        private ResponseCode ExchangeGift(Session s, string code)
        {
            Reward reward;
            if (string.IsNullOrEmpty(code) || !GiftCodes.TryGetValue(code.Trim().ToUpperInvariant(), out reward)) return ResponseCode.gift_code_err;
            if (!_usedGiftCodes.Add(s.account.user.player_guid + "/" + code.Trim().ToUpperInvariant())) return ResponseCode.gift_code_used;
            AddMoney(s, reward.type == RewardType.RewardGold ? reward.num : 0, reward.type == RewardType.RewardDiamond ? reward.num : 0, 0);
            return ResponseCode.success;
        }

        private ResponseCode UpdatePlayerInfo(Session s, CSUpdatePlayerInfo m)
        {
            User u = s.account.user;
            if (string.IsNullOrEmpty(m.name)) return ResponseCode.fail;
            if (m.name.Length > 12) return ResponseCode.name_too_long;
            if (m.description != null && m.description.Length > 60) return ResponseCode.description_too_long;
            if (_accounts.Values.Any(a => a.user != u && a.user.name == m.name)) return ResponseCode.repeated_name;
            u.name = m.name;
            u.header = m.header;
            u.sex = m.sex;
            u.description = m.description ?? string.Empty;
            PushUser(s, new User { name = u.name, header = u.header, sex = u.sex, description = u.description });
            return ResponseCode.success;
        }

        // ---- chat ----

        private ResponseCode SendChat(Session s, CSSendChat m)
        {
            User u = s.account.user;
            string text = m.chat_content == null ? string.Empty : m.chat_content.Trim();
            if (text.Length == 0) return ResponseCode.chat_send_data_error;
            if (text.Length > 100) return ResponseCode.chat_send_data_tolong;
            if (m.channel_id == ChatChannel.chat_broadcast)
            {
                GClientParameter param = ReadJson<GClientParameter>(Path.Combine(AppContext.BaseDirectory, "data", "client_parameter.json"));
                ILadder need = ProtoItemManager.getIItem<ILadder>(param.chatWorldLadder);
                ILadder mine = ProtoItemManager.getIItem<ILadder>(u.ladderId);
                if (need != null && (mine == null || mine.level < need.level)) return ResponseCode.chat_ladderid_error;
                if (u.diamond < param.chatAllCost) return ResponseCode.chat_money_not_enough;
                AddMoney(s, 0, -param.chatAllCost, 0);
            }
            var content = new ChatContent
            {
                from_guid = u.player_guid,
                name = u.name,
                header = u.header,
                sex = u.sex,
                ladder_id = u.ladderId,
                send_time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                chat_content = text
            };
            foreach (Session other in Sessions.ToList())
            {
                if (other.account == null) continue;
                if (m.channel_id == ChatChannel.chat_friend && other.account != s.account && !u.friends.Exists(f => f.uid == other.account.user.player_guid)) continue;
                other.Send(new DSCChat { channel_id = m.channel_id, content = content });
            }
            return ResponseCode.success;
        }

        // ---- follows and likes ----

        // follow: 我 -> 对方 单向关注 Stranger (对方已关注我则互相关注 FollowFans); 对方那边我是 Fans
        private ResponseCode Follow(Session s, ulong targetGuid, bool follow)
        {
            Account target = FindAccount(targetGuid);
            User me = s.account.user;
            if (target == null || target.user == me) return ResponseCode.chat_cannot_findplayer;
            Friend mine = me.friends.Find(f => f.uid == targetGuid);
            bool following = mine != null && (mine.stats == Friend.FriendStat.Stranger || mine.stats == Friend.FriendStat.FollowFans);
            if (following == follow) return ResponseCode.success;
            Friend theirs = target.user.friends.Find(f => f.uid == me.player_guid);
            if (follow)
            {
                mine = SetFriend(s.account, mine, target.user, mine == null ? Friend.FriendStat.Stranger : Friend.FriendStat.FollowFans);
                SetFriend(target, theirs, me, theirs == null ? Friend.FriendStat.Fans : Friend.FriendStat.FollowFans);
                me.followsNum++;
                target.user.fansNum++;
            }
            else
            {
                SetFriend(s.account, mine, target.user, mine.stats == Friend.FriendStat.FollowFans ? Friend.FriendStat.Fans : (Friend.FriendStat?) null);
                SetFriend(target, theirs, me, theirs != null && theirs.stats == Friend.FriendStat.FollowFans ? Friend.FriendStat.Stranger : (Friend.FriendStat?) null);
                me.followsNum--;
                target.user.fansNum--;
            }
            PushUserTo(s.account, new User { followsNum = me.followsNum, fansNum = me.fansNum });
            PushUserTo(target, new User { followsNum = target.user.followsNum, fansNum = target.user.fansNum });
            return ResponseCode.success;
        }

        // stat null: 删掉这条
        private Friend SetFriend(Account owner, Friend entry, User other, Friend.FriendStat? stat)
        {
            if (stat == null)
            {
                if (entry != null)
                {
                    owner.user.friends.Remove(entry);
                    PushPItemDelete(owner, UserProfile.Friends_Type, entry.uid);
                }
                return null;
            }
            if (entry == null)
            {
                entry = new Friend { uid = other.player_guid, name = other.name };
                owner.user.friends.Add(entry);
            }
            entry.stats = stat.Value;
            PushPItem(owner, UserProfile.Friends_Type, entry.uid, entry);
            return entry;
        }

        private static string LikeKey(Session s, ulong target)
        {
            return s.account.user.player_guid + ">" + target + "@" + DateTime.Now.ToString("yyyyMMdd");
        }
    }
}

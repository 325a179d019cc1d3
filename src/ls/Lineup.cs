using System.Collections.Generic;
using msgmodel;
using obneto.game.tcp.pro;
using obneto.game.model;

namespace obneto.game.ls {
    /// <summary>
    /// Unit paired with its level. Sorting puts higher levels first, then ascending viewSort.
    /// </summary>
    public class IUnitLv : ISmallIconName, System.IComparable<IUnitLv> {
        public readonly IUnit iUnit;
        public readonly int level;

        public IUnitLv(IUnit iUnit, int level) {
            this.iUnit = iUnit;
            this.level = level;
        }

        public string id {
            get {
                return iUnit.id;
            }
        }
        public string levelStr {
            get {
                return level.ToString();
            }
        }

        public string smallIcon {
            get {
                return iUnit.smallIcon;
            }
        }

        public int CompareTo(IUnitLv other) {
            if (level != other.level) {
                // Negated so that levels sort descending. For example, 5 against 3 gives -2, so
                // level 5 comes first.
                return -(level - other.level);
            }
            return iUnit.viewSort - other.iUnit.viewSort;
        }

        public  AssetName GetAssetName(IUnitSkin skin) {
            return iUnit.GetPrefabPath(skin);
        }
    }



    public class IKingLv : ISmallIconName, System.IComparable<IKingLv> {
        public readonly IKing iKing;
        public readonly int level;

        public IKingLv(IKing iKing, int level) {
            this.iKing = iKing;
            this.level = level;
        }

        public string levelStr {
            get {
                return level.ToString();
            }
        }

        public string smallIcon {
            get {
                return iKing.smallIcon;
            }
        }
        public string id {
            get {
                return iKing.id;
            }
        }

        public int CompareTo(IKingLv other) {
            if (level != other.level) {
                return -(level - other.level);
            }
            return iKing.viewSort - other.iKing.viewSort;
        }

        /// <summary>
        /// Kings ignore the skin and always use their single prefab path.
        /// </summary>
        public AssetName GetAssetName(IUnitSkin skin) {
            return iKing.prefabPath;
        }
    }

    /// <summary>
    /// 阵容
    /// </summary>
    public class Lineup {
        public IKingLv iKingLv;
        public List<IUnitLv> iUnitsLv;
    }

    /// <summary>
    /// Holds the lineups from CommandGroupCreate, the level lookup for each king and unit, and the
    /// cached current lineup.
    /// </summary>
    public class GroupLineup {
      Dictionary<IKing, IKingLv> _iKingLvDict;
      Dictionary<IUnit, IUnitLv> _iUnitLvDict;

        List<Lineup> _lineups;
        int _lineupIndex;

        Lineup _linupCur;
        IKingLv _kingCur;
        List<IUnitLv> _unitsCur;

        List<IUnitLv> _iUnitLvListSort;
        List<IKingLv> _iKingLvListSort;

        public GroupLineup(CommandGroupCreate param) {
            // Ids that are unknown or have no matching level entry are logged and skipped. A
            // duplicate id keeps the last level.
            _iKingLvDict = CollectKing(param.kingList, param.kingListLv);
            _iUnitLvDict = CollectUnit(param.soldierList, param.soldierListLv);
            var lineup_lists = param.bat_group;

            int max = lineup_lists.Count;
            _lineups = new List<Lineup>(max);
            for (int i = 0; i < max; i++) {
                var batGroup = lineup_lists[i];
                var item = new Lineup();
                _lineups.Add(item);
                var iKing = ProtoItemManager.getIItem<IKing>(batGroup.kingId);
                // The king or a unit can be null when its id was not collected above.
                item.iKingLv = GetIKingLv(iKing);

                int unitMax = batGroup.soldierId.Count;
                item.iUnitsLv = new List<IUnitLv>(unitMax);
                for (int j = 0; j < unitMax; j++) {
                    var iUnit = ProtoItemManager.getIItem<IUnit>(batGroup.soldierId[j]);
                    item.iUnitsLv.Add(GetIUnitLv(iUnit));
                }
            }

            // Must be a valid index into bat_group, because Refresh indexes _lineups directly.
            _lineupIndex = param.curGroupIndex;
            Refresh();
        }

        public int lineupIndex {
            get {
                return _lineupIndex;
            }
        }

        public List<Lineup> lineups {
            get {
                return _lineups;
            }
        }

        IKingLv GetIKingLv(IKing iKing) {
            IKingLv iKingLv;
            if (iKing != null && _iKingLvDict.TryGetValue(iKing, out iKingLv)) {
                return iKingLv;
            }
            return null;
        }

        IUnitLv GetIUnitLv(IUnit iUnit) {
            IUnitLv iUnitLv;
            if (iUnit != null && _iUnitLvDict.TryGetValue(iUnit, out iUnitLv)) {
                return iUnitLv;
            }
            return null;
        }

        Dictionary<IUnit, IUnitLv> CollectUnit(List<int> list, List<int> level) {
            int max = list.Count;
            var dic = new Dictionary<IUnit, IUnitLv>(max);
            for (int i = 0; i < max; i++) {
                var iUnit = ProtoItemManager.getIItem<IUnit>(list[i]);
                if (iUnit != null && i < level.Count) {
                    dic[iUnit] = new IUnitLv(iUnit, level[i]);
                } else {
                    Debugger.LogError("CommandGroupCreate param error. unit index = " + i + ", max = " + level.Count);
                }
            }
            return dic;
        }
        Dictionary<IKing, IKingLv> CollectKing(List<int> list, List<int> level) {
            int max = list.Count;
            var dic = new Dictionary<IKing, IKingLv>(max);
            for (int i = 0; i < max; i++) {
                var iKing = ProtoItemManager.getIItem<IKing>(list[i]);
                if (iKing != null && i < level.Count) {
                    dic[iKing] = new IKingLv(iKing, level[i]);
                } else {
                    Debugger.LogError("CommandGroupCreate param error. king index = " + i + ", max = " + level.Count);
                }
            }
            return dic;
        }

        /// <summary>
        /// 随机选择阵容
        /// </summary>
        public void Random() {
            // Refresh must follow any change of _lineupIndex so that kingCur and unitsCur match
            // it.
            _lineupIndex = LSData.RandomRange(0, _lineups.Count, true);
            Refresh();
        }

        public void SetCommand(CommandGroupOperation value) {
            var curGroup = _lineups[_lineupIndex];
            if (value.idSpecified) {
                var iKing = ProtoItemManager.getIItem<IKing>(value.id);
                curGroup.iKingLv = GetIKingLv(iKing);
            }
            // Only as many slots as both lists share are replaced, so the lineup length never
            // changes. An unknown id leaves that slot null.
            if (value.listInt.Count > 0) {
                var source = value.listInt;
                var curList = curGroup.iUnitsLv;
                for (int i = 0; i < source.Count && i < curList.Count; i++) {
                    var unit = ProtoItemManager.getIItem<IUnit>(source[i]);
                    curList[i] = GetIUnitLv(unit);
                }
            }
            Refresh();
        }

        /// <summary>
        /// Caches the current lineup. It must be called after _lineupIndex or a lineup's king
        /// reference changes.
        /// </summary>
        void Refresh() {
            _linupCur = _lineups[_lineupIndex];
            _kingCur = _linupCur.iKingLv;
            _unitsCur = _linupCur.iUnitsLv;
        }

        public int kingLevel {
            get {
                return _kingCur.level;
            }
        }
        public IKingLv kingCur {
            get {
                return _kingCur;
            }
        }
        public List<IUnitLv> unitsCur {
            get {
                return _unitsCur;
            }
        }

        /// <summary>
        /// Built once and then cached. The level dictionaries are only assigned in the constructor,
        /// so the cache stays valid.
        /// </summary>
        public List<IUnitLv> iUnitLvListSort {
            get {
                if (_iUnitLvListSort == null) {
                    _iUnitLvListSort = new List<IUnitLv>(_iUnitLvDict.Count);
                    var enumerator = _iUnitLvDict.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        _iUnitLvListSort.Add(enumerator.Current.Value);
                    }
                    _iUnitLvListSort.Sort();
                }
                return _iUnitLvListSort;
            }
        }

        public List<IKingLv> iKingLvListSort {
            get {
                if (_iKingLvListSort == null) {
                    _iKingLvListSort = new List<IKingLv>(_iKingLvDict.Count);
                    var enumerator = _iKingLvDict.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        _iKingLvListSort.Add(enumerator.Current.Value);
                    }
                    _iKingLvListSort.Sort();
                }
                return _iKingLvListSort;
            }
        }

        /// <summary>
        /// Returns true only on an actual change, so callers can skip redundant UI updates.
        /// </summary>
        public bool SetLineupSelectChange(int index) {
            if (_lineupIndex != index) {
                _lineupIndex = index;
                Refresh();
                return true;
            }
            return false;
        }

        public bool SetLineupKingChagne(int lineupIndex, IKingLv kinglv) {
            if (_lineups[lineupIndex].iKingLv != kinglv) {
                _lineups[lineupIndex].iKingLv = kinglv;
                return true;
            }
            return false;
        }

        public bool SetLineupUnitChange(int lineupIndex, int unitIndex, IUnitLv unitlv) {
            // Compares references, which works because each unit maps to a single IUnitLv
            // instance.
            if (_lineups[lineupIndex].iUnitsLv[unitIndex] != unitlv) {
                _lineups[lineupIndex].iUnitsLv[unitIndex] = unitlv;
                return true;
            }
            return false;
        }

        /// <summary>
        /// At king level 1, or with a zero upgrade, cur is returned unchanged. Otherwise the
        /// upgrade is applied kingLevel - 1 times' worth through FixedMath.
        /// </summary>
        public long GetUpgrade(long cur, long upgrade) {
            if (kingLevel > 1 && upgrade != 0) {
                return Lockstep.FixedMath.Add(cur, Lockstep.FixedMath.Mul(upgrade, kingLevel - 1));
            }
            return cur;
        }
    }
}

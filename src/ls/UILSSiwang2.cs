/*
 * Builds a panel where group src picks one of its lineups, edits that lineup's king and unit
 * slots, and then calls SendRevive. ViewDidLoad reads src.lineup, creates a SpawnPool on
 * uisiwangPool and fills the king and unit pick lists from the group's sorted level lists. It then
 * wires the slot, tab and fuhuo buttons. The state lives in the GroupLineup: _lineupIndex reads it
 * on every access, and each edit goes through a SetLineup wrapper. When the GroupLineup reports a
 * change and a user profile exists, the wrapper also calls UIUnitsSelect.SendServerInBattle.
 * _curSelectIndex picks the unit slot that the next unit pick fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Lockstep;

namespace obneto.game.ls
{
    public class UILSSiwang2 : UICtrl<UILSSiwang2Info>
    {
        public GroupCtrl src;
        public string attackerName;

        /// <summary>
        /// Cached from src in ViewDidLoad; the panel reads it and edits it directly.
        /// </summary>
        private GroupLineup _groupLineup;
        private List<Lineup> _lineups;
        /// <summary>
        /// Read from the GroupLineup on every access, so a tab change made there is seen at once.
        /// </summary>
        private int _lineupIndex
        {
            get
            {
                return _groupLineup.lineupIndex;
            }
        }

        /// <summary>
        /// OnIUnitClick writes the pick into this slot and then moves it forward.
        /// </summary>
        private int _curSelectIndex;
        private PathologicalGames.SpawnPool _pool;

        public static UILSSiwang2 Create()
        {
            return Create<UILSSiwang2>(BattleLSScene.ui_siwang2);
        }

        public override void ViewDidLoad()
        {
            _groupLineup = src.lineup;
            _lineups = _groupLineup.lineups;

            // This pool supplies the models that setHeroPrefab places under kingPos and
            // unitPosList.
            _pool = _info.uisiwangPool.AddComponent<PathologicalGames.SpawnPool>();

            _info.labelName.text = attackerName;
            var gridName = _info.gridName;
            gridName.RepositionEnable();

            _info.labelFen.text = src.scoreMax.ToString();
            var gridFen = _info.gridFen;
            gridFen.RepositionEnable();

            List<IKingLv> kingLvList = _groupLineup.iKingLvListSort;
            List<IUnitLv> unitLvList = _groupLineup.iUnitLvListSort;

            FillList(_info.kingGrid, _info.kingPrefab, kingLvList, OnIKingClick);
            FillList(_info.unitGrid, _info.unitPrefab, unitLvList, OnIUnitClick);

            var unitButtonList = _info.unitButtonList;
            for (int i = 0; i < unitButtonList.Length; i++)
            {
                // Each closure captures its own copy of i; onPress also fires on release, so only
                // the press (true) selects the slot.
                var clickIndex = i;
                UIEventListener.Get(unitButtonList[i],true).onPress = (go, select)=>
                    {
                        if (select)
                        {
                            OnSelectChange(clickIndex);
                        }
                    };
            }
            UIEventListener.Get(_info.buttonFuhuo, true).onClick = OnFuhuoClick;

            for (int i = 0; i < _info.tabButtons.Length; i++)
            {
                var clickIndex = i;
                UIEventListener.Get(_info.tabButtons[clickIndex], true).onPress = (go, select) =>
                    {
                        if (select)
                        {
                            OnTabClick(clickIndex,false);
                        }
                    };
            }

            // Starts on slot 0. Passing init as true makes OnTabClick redraw and colour the tabs
            // even if SetLineupSelectChange reports no change.
            OnSelectChange(0);
            OnTabClick(_lineupIndex,true);

            // In guide mode a coroutine waits for the opening animation to finish before starting
            // the guide step.
            if (LSBattleManager.curType == LSBattleType.Guide)
            {
                StartCoroutine(DoGuide());
            }
        }

        IEnumerator DoGuide()
        {
            // Polls once per frame until anim stops playing.
            while (_info.anim.isPlaying)
            {
                yield return null;
            }
            LSBattleGuide.instance.StartExtendGuide(LSBattleGuide.GuideType.弹出战斗死亡界面);
        }

        //上阵列表
        void FillList<T>(UIGrid grid, UILSSiwang2Unit prefab, List<T> iUnits, Action<object> callback) where T:ISmallIconName
        {
            
            // The first entry reuses the prefab itself, and later entries are copies placed under
            // the same parent: three items give the prefab plus two copies. An empty list only
            // hides the prefab.
            if (iUnits.Count == 0)
            {
                prefab.gameObject.SetActive(false);
                return;
            }
            // The format is localized once and reused for every entry's levelStr.
            var levelFormat = LSData.Local("等级 {0}");
            for (int i = 0; i < iUnits.Count; i++)
            {
                var iUnit = iUnits[i];
                UILSSiwang2Unit unit;
                if (i == 0)
                {
                    unit = prefab;
                }
                else
                {
                    var copy = Pools.InstantiateUI(prefab.transform);
                    copy.ResetParent(prefab.transform.parent);
                    unit = copy.GetComponent<UILSSiwang2Unit>();
                }
                unit.level.text = string.Format(levelFormat, iUnit.levelStr);
                unit.icon.spriteName = iUnit.smallIcon;
                // The click callback receives this item, and the handlers cast it back to IKingLv
                // or IUnitLv.
                unit.userData = iUnit;
                unit.SetCallback(callback);
                if (LSBattleManager.curType == LSBattleType.Guide)
                {
                    // The guide name is the fixed prefix followed by the item id.
                    unit.guideButton.guideName = "列表_" + iUnit.id;
                }
            }
            grid.Reposition();
        }

        void OnSelectChange(int i)
        {
            _curSelectIndex = i;
            // Moves the highlight onto the slot sprite in world space; i must be a valid index
            // into unitSpriteList.
            _info.unitSpriteSelect.transform.position = _info.unitSpriteList[i].transform.position;
        }

        void OnFuhuoClick(GameObject go)
        {
            // The revive uses the lineup at the current index, passing false together with that
            // lineup's king and units.
            var lineup = _lineups[_lineupIndex];
            LSBattleManager.instance.SendRevive(src, false, lineup.iKingLv, lineup.iUnitsLv);
            Hide();
        }

        void OnIKingClick(object obj)
        {
            // A failed cast or refresh is logged rather than thrown out of the click handler.
            try
            {
                IKingLv kingLv = (IKingLv)obj;
				bool changed = SetLineupKingChange(_lineupIndex, kingLv);
                if (changed)
                {
                    RefreshKing();
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        void OnIUnitClick(object obj)
        {
            try
            {
                IUnitLv unitLv = (IUnitLv)obj;
                bool changed = SetLineupUnitChange(_lineupIndex, _curSelectIndex, unitLv);
                if (changed)
                {
                    RefreshUnit(_curSelectIndex);
                }
                // The slot advances even when nothing changed, and it wraps: with 3 slots, a pick
                // in slot 2 moves the selection to 0.
                _curSelectIndex = (_curSelectIndex + 1) % (_info.unitSpriteList.Length);
                OnSelectChange(_curSelectIndex);
            }
            catch(Exception ex)
            {
                Debug.LogException(ex);
            }

        }

        /// <summary>
        /// Switches the active lineup. After a change or on init, it redraws everything and gives
        /// tab i the selected colours. tabLabels is indexed inside the tabBgs loop, so it needs at
        /// least as many entries.
        /// </summary>
        void OnTabClick(int i,bool init)
        {
            try
            {
                bool changed = SetLineupSelectChange(i);
                if (changed || init)
                {
                    RefreshAll();
                    var tabBgs = _info.tabBgs;
                    var tabLabels = _info.tabLabels;
                    for (int j = 0; j < tabBgs.Length; j++)
                    {
                        if (i==j)
                        {
                            tabBgs[j].color = _info.tabBgSelectColor;
                            tabLabels[j].color = _info.tabLabelSelectColor;
                        }
                        else
                        {
                            tabBgs[j].color = _info.tabBgUnselectColor;
                            tabLabels[j].color = _info.tabLabelUnselectColor;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        void RefreshAll()
        {
            RefreshKing();
            // Every unit slot is redrawn from the lineup at the current index.
            for (int i = 0; i < _info.unitSpriteList.Length; i++)
            {
                RefreshUnit(i);
            }
        }

        void RefreshKing()
        {
            var iKingLv = _groupLineup.lineups[_lineupIndex].iKingLv;
            _info.kingSprite.spriteName = iKingLv.smallIcon;
            setHeroPrefab(_info.kingPos, iKingLv);
        }

        void RefreshUnit(int index)
        {
            // index selects the lineup's unit along with the matching slot sprite and position.
            var iUnitLvs = _groupLineup.lineups[_lineupIndex].iUnitsLv;
            _info.unitSpriteList[index].spriteName = iUnitLvs[index].smallIcon;
            setHeroPrefab(_info.unitPosList[index], iUnitLvs[index]);
        }

        /// <summary>
        /// Keeps one model under parent by despawning its first child. It then spawns the asset the
        /// item gives for src.iSkin and, if one comes back, parents it and colours it with src's
        /// colour.
        /// </summary>
        void setHeroPrefab(Transform parent, ISmallIconName unit)
        {
            //清楚之前的skin
            if (parent.childCount > 0)
            {
                Pools.Despawn(_pool, parent.GetChild(0));
            }

            var pair = unit.GetAssetName(src.iSkin);
            var tran = Pools.Spawn(_pool, pair);
            if (tran)
            {
                tran.ResetParent(parent);    // 需要置零以便取得局部坐标
                var heroFields = tran.GetComponent<HeroFields>();
                heroFields.colorInUI = src.GetColor();
            }
        }

        /// <summary>
        /// The three wrappers share one pattern: apply the edit to the GroupLineup, then call
        /// SendServerInBattle only when it changed and a user profile exists.
        /// </summary>
        bool SetLineupSelectChange(int index)
        {
            bool changed = _groupLineup.SetLineupSelectChange(index);
            if (changed && UserManager.GetUserProfile() != null)
            {
                UIUnitsSelect.SendServerInBattle(index, null, null);
            }
            return changed;
        }

        bool SetLineupKingChange(int lineupIndex, IKingLv kinglv)
        {
            bool changed = _groupLineup.SetLineupKingChagne(lineupIndex, kinglv);
            if (changed && UserManager.GetUserProfile() != null)
            {
                // Slot number 0 is sent for the king.
                UIUnitsSelect.SendServerInBattle(_groupLineup.lineupIndex, 0, kinglv.iKing.shortId);
            }
            return changed;
        }

        bool SetLineupUnitChange(int lineupIndex, int unitIndex, IUnitLv unitlv)
        {
            bool changed = _groupLineup.SetLineupUnitChange(lineupIndex, unitIndex, unitlv);
            if (changed && UserManager.GetUserProfile() != null)
            {
                // Unit slots are sent one past the king's 0, so unit slot 2 goes out as 3.
                UIUnitsSelect.SendServerInBattle(_groupLineup.lineupIndex, unitIndex + 1, unitlv.iUnit.shortId);
            }
            return changed;
        }

    }

}

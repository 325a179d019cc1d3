/*
 * Shows the player's soldier types and kings in two tabbed scroll lists, with one tab visible at a
 * time. UpdateCenter is the single entry point. It does nothing when the requested tab is already
 * drawn unless forced; otherwise it toggles the two scroll roots and rebuilds the chosen list.
 * Each rebuild sorts the definitions, takes one row per entry from a dictionary cache keyed by
 * short id, fills in chip progress, level and rank-lock text, and wires a click that opens a
 * preview. Previews receive UpdateForce, which redraws the current tab. InitButtons must run
 * before the first UpdateCenter, because UpdateCenter drives the tag control it creates.
 */
using obneto.game.ls;
using obneto.game.model;
using obneto.game.tcp.pro;
using msgmodel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    public class UISoldierInfo : MainView
    {

        /// <summary>
        /// 子界面类型-1
        /// </summary>
        private const int Type_Def = -1;
        /// <summary>
        /// 子界面类型-兵种
        /// </summary>
        private const int Type_Soldier = 0;
        /// <summary>
        /// 子界面类型-国王
        /// </summary>
        private const int Type_King = 1;

        /// <summary>
        /// Root objects of the two lists, found once in MVFinishInit; UpdateCenter activates at
        /// most one of them.
        /// </summary>
        private GameObject SoldierscrollGo;

        private GameObject KingscrollGo;

        private UITag uiLefttag;

        /// <summary>
        /// Rows cloned from the templates, keyed by the definition's short id, so a row is reused
        /// across redraws instead of being instantiated again; soldier and king rows share this one
        /// dictionary.
        /// </summary>
        private Dictionary<int, Transform> _cachedScrollviewItems;

        /// <summary>
        /// Tab currently drawn; Type_Def matches no tab, so the next UpdateCenter call always
        /// rebuilds.
        /// </summary>
        private int _selectType = Type_Def;
        #region 生命周期

        public override void MVFinishInit()
        {
            base.MVFinishInit();
            // The cache and both scroll roots must exist before InitButtons and UpdateCenter,
            // which use them.
            _cachedScrollviewItems = new Dictionary<int, Transform>();
            SoldierscrollGo = Find("center/anim_center/scrollviewbingzhong").gameObject;
            KingscrollGo = Find("center/anim_center/scrollviewguowang").gameObject;
            InitButtons();
            UpdateCenter(Type_Soldier);
        }
        public override void DoMVShow()
        {
            base.DoMVShow();
            // Forcing resets the remembered tab, so every show rebuilds the soldier list with
            // fresh counts even when that tab was already drawn.
            UpdateCenter(Type_Soldier, true);
        }

        #endregion

        private void InitButtons()
        {
            List<GameObject> btns = new List<GameObject>();
            btns.Add(Find("center/anim_center/lefttag/tag_bingzhong").gameObject);
            btns.Add(Find("center/anim_center/lefttag/tag_guowang").gameObject);
            // Tag index 0 is the soldier tag and 1 the king tag, matching Type_Soldier and
            // Type_King, so the callback can pass the clicked index straight to UpdateCenter.
            uiLefttag = UITag.CreatTag(btns, new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), null, null, 0, (selectIndex) =>
            {
                UpdateCenter(selectIndex);
            });
        }

        /// <summary>
        /// Switches to tab index and rebuilds its list. A call for the tab already drawn returns
        /// early unless fuceUpdate is true. For an index other than 0 or 1, both roots are hidden
        /// and no list is built. isClearcacheGo is passed down so that cached rows are destroyed
        /// and recreated rather than reused.
        /// </summary>
        private void UpdateCenter(int index, bool fuceUpdate = false, bool isClearcacheGo = false)
        {
            if (fuceUpdate)
            {
                _selectType = Type_Def;
            }
            if (index == _selectType)
            {
                return;
            }
            // Setting the selection here keeps the highlighted tag in step when the switch comes
            // from code rather than from a click.
            uiLefttag.SetSelectIndex(index);
            _selectType = index;

            SoldierscrollGo.SetActive(index == Type_Soldier);
            KingscrollGo.SetActive(index == Type_King);

            if (index == Type_Soldier)
            {
                UpdateSoldierScrollview(isClearcacheGo);
            }
            if (index == Type_King)
            {
                UpdateKingScrollview(isClearcacheGo);
            }
        }

        #region 国王子界面
        /// <summary>
        /// Builds one row per king definition in sorted order. A king is owned when the user has a
        /// King record for its short id. lv stays 0 for kings the user does not own, and that 0
        /// later selects the rank-lock text.
        /// </summary>
        private void UpdateKingScrollview(bool isClearold = false)
        {

            List<IKing> kings = ProtoItemManager.getGroup<List<IKing>>("IKings");
            // Sorts the list in place with kingsSort before rows are taken, so rows are placed in
            // the grid in that order.
            kings.Sort(kingsSort);
            int kingsCount = kings.Count;

            UIGrid kingsGrid = KingscrollGo.transform.Find("scrollview/grid").GetComponent<UIGrid>();
            Transform kingTemplate = KingscrollGo.transform.Find("scrollview/grid/item");
            for (int i = 0; i < kingsCount; i++)
            {
                Transform item = null;
                IKing ikingBase = null;
                IItem iItem = null;
                //已获得该国王定义模板-技能碎片碎片数量、国王定义模板-生成所需碎片数量、国王定义模板-生成下一等级所需碎片数量
                int pSoldierChipNum = 0, lvChipNumCurrent = 0, pSoldierMaxChipNum = 0;
                //国王定义模板-升级所需碎片最大等级数、人物组件-国王等级、用户所属-国王数据-技能第一位等级、国王定义模板-技能费用第一位
                int soldierMaxLvl = 0, lv = 0;
                string state = string.Empty;
                string lv_text = string.Empty;
                if (i < kings.Count)
                {
                    ikingBase = kings[i];
                    soldierMaxLvl = ikingBase.levelMax;
                    iItem = ProtoItemManager.getIItem<IItem>(ikingBase.chipItem);
                    Item pItem = user.GetPItembyItemid(ikingBase.chipItem);
                    if (pItem != null)
                    {
                        pSoldierChipNum = pItem.num;
                    }
                    King pking = user.GetPKingbyItemid(ikingBase.shortId);
                    if (pking != null)
                    {
                        // Level 0 is logged as bad data and the record is raised to 1, so
                        // upgradeChip[lv - 1] below cannot read index -1.
                        if (pking.level == 0)
                        {
                            Debug.LogError("pKing level ==0");
                            pking.level = 1;
                        }
                        lv = pking.level;
                        // upgradeChip holds the chips needed at each level, starting at level 1.
                        // With three entries, level 2 reads upgradeChip[1] and shows something
                        // like 4/10; level 4 shows the max-level text and leaves lvChipNumCurrent
                        // at 0.
                        if (lv <= ikingBase.upgradeChip.Count)
                        {
                            lvChipNumCurrent = ikingBase.upgradeChip[lv - 1];
                            state = string.Format("{0}/{1}", pSoldierChipNum, lvChipNumCurrent);

                        }
                        else
                        {
                            state = LanguageUtil.GetText("最高等级");
                        }
                    }
                    else
                    {
                        // For an unowned king, the target is the chip count needed to obtain it at
                        // all.
                        lvChipNumCurrent = ikingBase.chipNum;
                        state = string.Format("{0}/{1}", pSoldierChipNum, lvChipNumCurrent);
                    }
                    // Reuses the cached row for this short id when one exists; otherwise a new row
                    // is cloned from the template.
                    item = GetCachedScrollviewTran(ikingBase.shortId, kingTemplate, kingsGrid, isClearold);
                    IUMainGuideLocker.AddLocker(item.gameObject, ikingBase.id);
                    Transform soldierTransfrom = item.Find("soldier");
                    lv_text = lv > 0 ? String.Format("{0}{1}", LanguageUtil.GetText("等级"), lv) : String.Empty;
                    soldierTransfrom.Find("shuliang").GetComponent<UILabel>().text = state;
                    soldierTransfrom.Find("shuliang_icon").GetComponent<UISprite>().spriteName = iItem.smallIcon;
                    GameObject bukeshengji = soldierTransfrom.Find("bukeshengji").gameObject;
                    GameObject keshengji = soldierTransfrom.Find("keshengji").gameObject;
                    GameObject manji = soldierTransfrom.Find("manji").gameObject;
                    Transform bar = null;
                    // The badge shown depends on level against levelMax and on chips against the
                    // current target. With levelMax 5: level 5 with a target of 0 shows manji;
                    // level 3 with 4 of 10 chips shows bukeshengji; level 3 with 12 of 10 chips
                    // shows keshengji. bar takes the tiao child of the active badge.
                    manji.SetActive((lv == soldierMaxLvl) && !(pSoldierChipNum < lvChipNumCurrent));
                    bukeshengji.SetActive((lv <= soldierMaxLvl) && (pSoldierChipNum < lvChipNumCurrent));
                    keshengji.SetActive((lv < soldierMaxLvl) && !(pSoldierChipNum < lvChipNumCurrent));
                    if (manji.activeSelf)
                    {
                        bar = manji.transform.Find("tiao");
                    }
                    if (bukeshengji.activeSelf)
                    {
                        bar = bukeshengji.transform.Find("tiao");
                    }
                    if (keshengji.activeSelf)
                    {
                        bar = keshengji.transform.Find("tiao");
                    }
                    // A target of 0, as at max level, gives a full bar; otherwise 6 of 10 chips
                    // gives 0.6.
                    float fillAmount = lvChipNumCurrent > 0 ? (float)(pSoldierChipNum) / lvChipNumCurrent : 1.0f;
                    bar.GetComponent<UISprite>().fillAmount = fillAmount;

                    // Gray is set on or off on every pass because a reused row may have been
                    // grayed on an earlier pass.
                    bool isgray = false;
                    if (pking == null)
                    {
                        isgray = true;
                    }
                    foreach (var texture in item.GetComponentsInChildren<UITexture>())
                    {
                        XLUIEffectTools.SetGray(texture, isgray);
                    }
                }

                // Rows cloned after the template has been hidden start inactive, so each filled
                // row is activated here.
                item.gameObject.SetActive(true);

                Transform panel = item.Find("soldier");
                // The bracketed hex codes and [-] are NGUI label color tags, giving the name and
                // the level text separate colors.
                string livestate = string.Format("[724D4DFF]{0}[-] [E5511BFF]{1}[-]", LanguageUtil.GetText(ikingBase.nickName), lv_text);
                // lv is 0 only for kings the user does not own. If the user's ladder rank is below
                // the rank that opens the chip item, the name line is replaced by a hint naming
                // the required rank.
                if (lv == 0)
                {
                    ILadder ladder_need = ProtoItemManager.getIItem<ILadder>(iItem.openLadder);
                    ILadder ladderlv = ProtoItemManager.getIItem<ILadder>(user.ladderId);
                    if (ladderlv.level < ladder_need.level)
                    {
                        livestate = string.Format("[724D4DFF]{0}[-]", LanguageUtil.GetFormatText("段位激活_提示语", LanguageUtil.GetText(ladder_need.name)));
                    }
                }
                panel.Find("namelevel").GetComponent<UILabel>().text = livestate;

                //王 icon
                if (panel.Find("guowang_icon").GetComponent<UITexture>().mainTexture == null)
                {
                    // The icon is loaded only while the texture is empty, so a reused row keeps
                    // its icon and no new load starts.
                    FileUtil.SetTextureAysncIcon(panel.Find("guowang_icon").GetComponent<UITexture>(), ikingBase.icon);
                }

                //绑定预览按钮回调
                UIDataCachedStr.Get(item.gameObject).cacheS = ikingBase.id;
                // ButtonKingPerview reads back the id stored just above to know which king was
                // clicked.
                UIEventListener.Get(item.gameObject, true).onClick = ButtonKingPerview;

            }
            // The template lives inside the grid, so it is hidden before Reposition lays out the
            // visible rows.
            kingTemplate.gameObject.SetActive(false);
            kingsGrid.Reposition();

        }
        #endregion

        #region 兵种子界面
        /// <summary>
        /// Follows the same flow as UpdateKingScrollview, but for soldier units from
        /// LSData.allBingUnits, matched against the user's Soldier records.
        /// </summary>
        private void UpdateSoldierScrollview(bool isClearold = false)
        {

            List<IUnit> units = LSData.allBingUnits;
            // Sorts in place with soldiersSort, so rows are placed in that order.
            units.Sort(soldiersSort);
            int count = units.Count;

            UIGrid grid = SoldierscrollGo.transform.Find("scrollview/grid").GetComponent<UIGrid>();
            Transform ItemTemplate = SoldierscrollGo.transform.Find("scrollview/grid/item");

            for (int i = 0; i < count; i++)
            {

                Transform item = null;
                IUnit ibase = null;
                IItem iItem = null;
                //已获得该兵种定义模板-技能碎片碎片数量、兵种定义模板-生成所需碎片数量、兵种定义模板-生成下一等级所需碎片数量
                int pSoldierChipNum = 0, lvChipNumCurrent = 0, pSoldierMaxChipNum = 0;
                //兵种定义模板-升级所需碎片最大等级数、人物组件-兵种等级、用户所属-兵种数据-技能第一位等级、兵种定义模板-技能费用第一位
                int soldierMaxLvl = 0, lv = 0;
                string state = string.Empty;
                string lv_text = string.Empty;
                if (i < units.Count)
                {
                    ibase = units[i];
                    soldierMaxLvl = ibase.levelMax;
                    iItem = ProtoItemManager.getIItem<IItem>(ibase.chipItem);
                    Item pItem = user.GetPItembyItemid(ibase.chipItem);
                    if (pItem != null)
                    {
                        pSoldierChipNum = pItem.num;
                    }
                    Soldier psoldier = user.GetPSoldierbyItemid(ibase.shortId);
                    if (psoldier != null)
                    {
                        // Applies the same level-0 correction as for kings, keeping the
                        // upgradeChip index at 0 or above.
                        if (psoldier.level == 0)
                        {
                            Debug.LogError("psodlier level ==0");
                            psoldier.level = 1;
                        }
                        lv = psoldier.level;
                        // Uses the same level-to-index rule as for kings: level 1 reads
                        // upgradeChip[0], and a level past the list's end shows the max-level text
                        // with a target of 0.
                        if (lv <= ibase.upgradeChip.Count)
                        {
                            lvChipNumCurrent = ibase.upgradeChip[lv - 1];
                            state = string.Format("{0}/{1}", pSoldierChipNum, lvChipNumCurrent);

                        }
                        else
                        {
                            state = LanguageUtil.GetText("最高等级");
                        }
                    }
                    else
                    {
                        lvChipNumCurrent = ibase.chipNum;
                        state = string.Format("{0}/{1}", pSoldierChipNum, lvChipNumCurrent);

                    }

                    item = GetCachedScrollviewTran(ibase.shortId, ItemTemplate, grid, isClearold);
                    IUMainGuideLocker.AddLocker(item.gameObject, ibase.id);
                    Transform soldierTransfrom = item.Find("soldier");
                    lv_text = lv > 0 ? String.Format("{0}{1}", LanguageUtil.GetText("等级"), lv) : String.Empty;
                    soldierTransfrom.Find("shuliang").GetComponent<UILabel>().text = state;
                    soldierTransfrom.Find("shuliang_icon").GetComponent<UISprite>().spriteName = iItem.smallIcon;
                    GameObject bukeshengji = soldierTransfrom.Find("bukeshengji").gameObject;
                    GameObject keshengji = soldierTransfrom.Find("keshengji").gameObject;
                    GameObject manji = soldierTransfrom.Find("manji").gameObject;
                    Transform bar = null;
                    // Badge, progress bar and gray rules are the same as in the king list.
                    manji.SetActive((lv == soldierMaxLvl) && !(pSoldierChipNum < lvChipNumCurrent));
                    bukeshengji.SetActive((lv <= soldierMaxLvl) && (pSoldierChipNum < lvChipNumCurrent));
                    keshengji.SetActive((lv < soldierMaxLvl) && !(pSoldierChipNum < lvChipNumCurrent));
                    if (manji.activeSelf)
                    {
                        bar = manji.transform.Find("tiao");
                    }
                    if (bukeshengji.activeSelf)
                    {
                        bar = bukeshengji.transform.Find("tiao");
                    }
                    if (keshengji.activeSelf)
                    {
                        bar = keshengji.transform.Find("tiao");
                    }
                    float fillAmount = lvChipNumCurrent > 0 ? (float)(pSoldierChipNum) / lvChipNumCurrent : 1.0f;
                    bar.GetComponent<UISprite>().fillAmount = fillAmount;

                    bool isgray = false;
                    if (psoldier == null)
                    {
                        isgray = true;
                    }
                    foreach (var texture in item.GetComponentsInChildren<UITexture>())
                    {
                        XLUIEffectTools.SetGray(texture, isgray);
                    }
                }
                else
                {
                    //如果本身没有数据，则放默认的空数据在内
                    item = GetCachedScrollviewTran(0 - i, ItemTemplate, grid, isClearold);
                }

                item.gameObject.SetActive(true);

                Transform panel = item.Find("soldier");
                string icon = string.Format("bingzhong_{0}", ibase.num);
                string livestate = string.Format("[724D4DFF]{0}[-] [E5511BFF]{1}[-]", LanguageUtil.GetText(ibase.name), lv_text);
                // The rank-lock hint applies only to units the user does not own, as for kings.
                if (lv == 0)
                {
                    ILadder ladder_need = ProtoItemManager.getIItem<ILadder>(iItem.openLadder);
                    ILadder ladderlv = ProtoItemManager.getIItem<ILadder>(user.ladderId);
                    if (ladderlv.level < ladder_need.level)
                    {
                        livestate = string.Format("[724D4DFF]{0}[-]", LanguageUtil.GetFormatText("段位激活_提示语", LanguageUtil.GetText(ladder_need.name)));
                    }
                }
                panel.Find("namelevel").GetComponent<UILabel>().text = livestate;

                //兵种icon
                if (panel.Find("icon").GetComponent<UITexture>().mainTexture == null)
                {
                    // The icon is loaded only while empty, as for king icons.
                    FileUtil.SetTextureAysncIcon(panel.Find("icon").GetComponent<UITexture>(), ibase.icon);
                }

                //绑定预览按钮回调
                UIDataCachedStr.Get(item.gameObject).cacheS = ibase.id;
                // ButtonSoldierPerview reads back the id stored just above.
                UIEventListener.Get(item.gameObject, true).onClick = ButtonSoldierPerview;

            }
            // The template is hidden before layout for the same reason as in the king list.
            ItemTemplate.gameObject.SetActive(false);
            grid.Reposition();
        }
        #endregion

        /// <summary>
        /// Compares kings by viewSort lowered by 1000 per owned level, and lower scores sort first.
        /// Example: an owned level-2 king with viewSort 5 scores -1995 and sorts ahead of an
        /// unowned king with viewSort 3.
        /// </summary>
        private int kingsSort(IKing x, IKing y)
        {
            int x_viewSort = x.viewSort;
            int y_viewSort = y.viewSort;

            King pking_x = user.GetPKingbyItemid(x.shortId);
            if (pking_x != null)
            {
                x_viewSort -= 1000 * pking_x.level;
            }
            King pking_y = user.GetPKingbyItemid(y.shortId);
            if (pking_y != null)
            {
                y_viewSort -= 1000 * pking_y.level;
            }
            return x_viewSort - y_viewSort;

        }

        /// <summary>
        /// Uses the same scoring as kingsSort, with the user's Soldier levels.
        /// </summary>
        private int soldiersSort(IUnit x, IUnit y)
        {
            int x_viewSort = x.viewSort;
            int y_viewSort = y.viewSort;
            Soldier psoldier_x = user.GetPSoldierbyItemid(x.shortId);
            if (psoldier_x != null)
            {
                x_viewSort -= 1000 * psoldier_x.level;
            }
            Soldier psoldier_y = user.GetPSoldierbyItemid(y.shortId);
            if (psoldier_y != null)
            {
                y_viewSort -= 1000 * psoldier_y.level;
            }
            return x_viewSort - y_viewSort;
        }

        //重新更新兵种界面
        private void UpdateForce()
        {
            // Passed to the preview windows. Forcing makes the current tab redraw even though it
            // is already selected, so changed counts and levels show.
            UpdateCenter(_selectType, true);
        }

        /// <summary>
        /// Click handler for soldier rows. For a unit the user lacks whose opening rank is above
        /// the user's rank, it only shows a hint; otherwise it opens the preview with UpdateForce
        /// as its callback.
        /// </summary>
        private void ButtonSoldierPerview(GameObject go)
        {
            string bingzhongId = go.GetComponent<UIDataCachedStr>().cacheS;
            IUnit ibase = ProtoItemManager.getIItem<IUnit>(bingzhongId);
            IItem iItem = ProtoItemManager.getIItem<IItem>(ibase.chipItem);
            ILadder ladder_need = ProtoItemManager.getIItem<ILadder>(iItem.openLadder);
            ILadder ladder = ProtoItemManager.getIItem<ILadder>(user.ladderId);
            Soldier psoldier = user.GetPSoldierbyItemid(ibase.shortId);
            //未获得兵种，可获得兵种需求段位
            if (psoldier == null && ladder.level < ladder_need.level)
            {
                Manager.ShowNewmessage(LanguageUtil.GetFormatText("可收集_提示语", LanguageUtil.GetText(ladder_need.name)));
                return;
            }
            UISoldierPerview.Create(bingzhongId, UpdateForce, true, null).Show();
        }
        /// <summary>
        /// King counterpart of ButtonSoldierPerview, with the same rank check before the preview
        /// opens.
        /// </summary>
        private void ButtonKingPerview(GameObject go)
        {
            string kingid = go.GetComponent<UIDataCachedStr>().cacheS;
            IKing ibase = ProtoItemManager.getIItem<IKing>(kingid);
            IItem iItem = ProtoItemManager.getIItem<IItem>(ibase.chipItem);
            ILadder ladder_need = ProtoItemManager.getIItem<ILadder>(iItem.openLadder);
            ILadder ladder = ProtoItemManager.getIItem<ILadder>(user.ladderId);
            King pking = user.GetPKingbyItemid(ibase.shortId);
            //未获得兵种，可获得兵种需求段位
            if (pking == null && ladder.level < ladder_need.level)
            {
                Manager.ShowNewmessage(LanguageUtil.GetFormatText("可收集_提示语", LanguageUtil.GetText(ladder_need.name)));
                return;
            }
            UIKingPerview.Create(kingid, UpdateForce, true, null).Show();

        }

        /// <summary>
        /// Returns the row for key, cloning the template under the grid when none is cached. With
        /// isClear, a cached row is destroyed and removed first, then a new one is made; without
        /// it, a cached row is returned directly. Add is reached only after the key has been
        /// removed or was never present, so it never meets a duplicate.
        /// </summary>
        private Transform GetCachedScrollviewTran(int key, Transform item, UIGrid grid, bool isClear)
        {
            if (isClear)
            {
                if (_cachedScrollviewItems.ContainsKey(key))
                {
                    Transform cachedItem = _cachedScrollviewItems[key];
                    // The row is detached before Destroy because Destroy takes effect only at the
                    // end of the frame, and the row would otherwise stay in the grid until then.
                    cachedItem.parent = null;
                    UnityEngine.GameObject.Destroy(cachedItem.gameObject);
                    _cachedScrollviewItems.Remove(key);

                }
            }
            else
            {

                //有则显示
                if (_cachedScrollviewItems.ContainsKey(key))
                {
                    Transform cachedItem = _cachedScrollviewItems[key];
                    // Detaching and reattaching makes the row the grid's last child, so rows end
                    // up in the order this method is called.
                    cachedItem.parent = null;
                    cachedItem.parent = grid.transform;
                    return cachedItem;
                }
            }

            //无则创建
            Transform newItem = Pools.InstantiateUI(item, grid.transform);
            // New rows are recorded under key so later redraws reuse them.
            _cachedScrollviewItems.Add(key, newItem);
            return newItem;
        }


    }
}

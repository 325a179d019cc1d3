/*
 * Builds the preview panel for one soldier type and sends its buy or level-up request. Create
 * picks one of two prefabs and stores the item id, the button flag, an optional model prefab and
 * the success callback. ViewDidLoad reads the unit record and the player's profile to work out
 * level, chip and coin costs. It then fills the bar, stat rows and cost labels, shows one state of
 * the action buttons unless buttons are turned off, and places a model of the soldier. The buy and
 * level-up handlers read the value stored on the clicked button and send the request; on a success
 * code they hide the panel, play an animation and run the callback.
 */
using UnityEngine;
using System;
using System.IO;
using Lockstep;
using obneto.game.tcp;
using obneto.game.tcp.pro;
using obneto.game.ls;
using obneto.game.model;
using msgmodel;

namespace obneto.game
{
    public class UISoldierPerview : UIStore.UIPerview
    {
        string itemIdS;
        bool isShowButn;
        GameObject skinGo;
        public static UISoldierPerview Create(string id, System.Action callback, bool ishowbutn = true, GameObject skinGo = null)
        {
            UISoldierPerview ctrl = null;
            // ishowbutn picks the prefab: true loads the bingzhong layout and false the peibing
            // layout. The same flag later hides every action button at the end of ViewDidLoad.
            if (ishowbutn)
            {
                ctrl = UICtrl.Create<UISoldierPerview>("ui/bingzhong/ui_bingzhong_yulan");
            }
            else 
            {
                ctrl = UICtrl.Create<UISoldierPerview>("ui/peibing/ui_peibing_bingzhong_yulan");
            }
            ctrl.skinGo = skinGo;
            ctrl.itemIdS = id;
            ctrl.isShowButn = ishowbutn;
            ctrl.touchSideRemoveSelf = true;
            // Both request handlers run this after a success code.
            ctrl._successCallback = callback;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            IUnit iunit = ProtoItemManager.getIItem<IUnit>(itemIdS);
            Transform ban = Find("anim/ban");
            ban.Find("gongfangleixing/gongjileixing").GetComponent<UISprite>().spriteName = GetAtkDefIcon(iunit.weaponType, true);
            ban.Find("gongfangleixing/fangyuleixing").GetComponent<UISprite>().spriteName = GetAtkDefIcon(iunit.armorType, false);

            bool isshowButn = false;//是否显示合成或升级
            UserProfile userprofile = UserManager.GetUserProfile();
            Soldier psoldier = userprofile.GetPSoldierbyItemid(iunit.shortId);
            IItem chipItem = ProtoItemManager.getIItem<IItem>(iunit.chipItem);
            Item chipPItem = userprofile.GetPItembyItemid(chipItem.shortId);
            // Level 0 stands for a soldier the player does not own yet; owned soldiers use their
            // stored level.
            int level = psoldier != null ? psoldier.level : 0;
            int currentChipNum = 0;//拥有的碎片数量
            int chipNum = 0;//升级所需碎片
            // The upgrade cost arrays are indexed by level - 1, so a level-2 soldier with levelMax
            // 5 reads upgradeCoin[1]. At max level, or when the soldier is not owned, the cost
            // starts at 0; the unowned case is overwritten just below.
            int coinNum = psoldier != null && psoldier.level < iunit.levelMax ? iunit.upgradeCoin[level - 1] : 0;//升级所需金币

            if (chipPItem != null)
            {
                currentChipNum = chipPItem.num;
            }
            // An unowned soldier is bought rather than upgraded, so the base coin and chip prices
            // apply.
            if (psoldier == null)
            {
                coinNum = iunit.coin;
                chipNum = iunit.chipNum;
                if (currentChipNum >= chipNum && userprofile.gold >= iunit.coin)
                {
                    isshowButn = true;
                }
            }
            else
            {
                // This uses the same level - 1 indexing as upgradeCoin. At max level both costs
                // are 0, so the affordability test passes, but the max-level branches below do not
                // read isshowButn.
                chipNum = level < iunit.levelMax ? iunit.upgradeChip[level - 1] : 0;
                if (currentChipNum >= chipNum && userprofile.gold >= coinNum)
                {
                    isshowButn = true;
                }
            }


            string cnameS = LanguageUtil.GetText(iunit.name);
            ban.Find("jieshao").GetComponent<UILabel>().text = LanguageUtil.GetText(iunit.description);

            Transform meiman = ban.Find("tiao/meiman");
            Transform manji = ban.Find("tiao/manji");
            Transform keshengji = ban.Find("tiao/keshengji");
            Transform curent = null;
            // There are three bar variants: meiman when chips are short, keshengji when they cover
            // the cost and manji at max level. curent keeps the one shown so its labels are filled
            // once below.
            if (level < iunit.levelMax)
            {
                manji.gameObject.SetActive(false);
                meiman.gameObject.SetActive(currentChipNum < chipNum);
                keshengji.gameObject.SetActive(currentChipNum >= chipNum);
                if (currentChipNum < chipNum)
                {
                    curent = meiman;
                }
                else
                {
                    curent = keshengji;
                }
            }
            else
            {
                meiman.gameObject.SetActive(false);
                keshengji.gameObject.SetActive(false);
                manji.gameObject.SetActive(true);
                curent = manji;
            }
            curent.Find("shuliang").GetComponent<UILabel>().text = level < iunit.levelMax ? string.Format("{0}/{1}", currentChipNum, chipNum) : LanguageUtil.GetText("最高等级");
            // For example, 30 of 50 chips prints 30/50 and fills 0.6 of the bar; at max level the
            // label shows the max-level text and the bar is full.
            curent.Find("tiao").GetComponent<UISprite>().fillAmount = level < iunit.levelMax ? (float)currentChipNum / (float)chipNum : 1;
            curent.Find("shuliang_icon").GetComponent<UISprite>().spriteName = chipItem.smallIcon;

            string levelstr = string.Empty;
            if (psoldier != null)
            {
                levelstr = string.Format("{0} {1}", LanguageUtil.GetText("等级"), psoldier.level);
            }

            // The bracketed hex codes are NGUI color tags closed by [-], giving name and level
            // separate colors; levelstr stays empty for an unowned soldier.
            ban.Find("namelevel").GetComponent<UILabel>().text = string.Format("[724D4DFF]{0}[-]  [E5511BFF]{1}[-]", cnameS, levelstr);

            Transform shuxinggrid = ban.Find("shuxing/grid");
            Transform notshengji = shuxinggrid.Find("shengming/bushengji");
            Transform shengji = shuxinggrid.Find("shengming/shengji");

            Transform notshengjia = shuxinggrid.Find("shanghai/bushengji");
            Transform shengjia = shuxinggrid.Find("shanghai/shengji");

            // The upgrade rows appear only for an owned soldier below max whose next level is
            // affordable. They show current HP and attack plus the gain: GetLevelHp(2) of 100 and
            // GetLevelHp(3) of 120 show 100 and +20.
            if (psoldier != null && isshowButn && psoldier.level < iunit.levelMax)
            {
                notshengji.gameObject.SetActive(false);
                shengji.gameObject.SetActive(true);
                notshengjia.gameObject.SetActive(false);
                shengjia.gameObject.SetActive(true);

                shengji.Find("shuxing_shu").GetComponent<UILabel>().text = iunit.GetLevelHp(psoldier.level) + string.Empty;
                shengjia.Find("shuxing_shu").GetComponent<UILabel>().text = iunit.GetLevelAtk(psoldier.level) + string.Empty;
                shengji.Find("jia_shu").GetComponent<UILabel>().text = string.Format("+{0}", iunit.GetLevelHp(psoldier.level + 1) - iunit.GetLevelHp(psoldier.level));
                shengjia.Find("jia_shu").GetComponent<UILabel>().text = string.Format("+{0}", iunit.GetLevelAtk(psoldier.level + 1) - iunit.GetLevelAtk(psoldier.level));
            }
            else 
            {
                notshengji.gameObject.SetActive(true);
                shengji.gameObject.SetActive(false);
                notshengjia.gameObject.SetActive(true);
                shengjia.gameObject.SetActive(false);

                if (psoldier != null)
                {
                    notshengji.Find("shuxing_shu").GetComponent<UILabel>().text = iunit.GetLevelHp(psoldier.level) + string.Empty;
                    notshengjia.Find("shuxing_shu").GetComponent<UILabel>().text = iunit.GetLevelAtk(psoldier.level) + string.Empty;
                }
                else 
                {
                    // Unowned soldiers fall back to the base hp and attack values.
                    notshengji.Find("shuxing_shu").GetComponent<UILabel>().text = iunit.hp + string.Empty;
                    notshengjia.Find("shuxing_shu").GetComponent<UILabel>().text = iunit.attack + string.Empty;
                }
            }
            // moveSpeed, attackSpeed and attackRange are Lockstep values converted to float and
            // rounded to three decimals. Speed also passes through NumberUtil.GetSpeedS, and
            // attack speed gets the localized seconds suffix.
            shuxinggrid.Find("sudu/shuxing_shu").GetComponent<UILabel>().text = NumberUtil.GetSpeedS(Math.Round(iunit.moveSpeed.ToFloat(), 3)) + string.Empty;
            shuxinggrid.Find("gongsu/shuxing_shu").GetComponent<UILabel>().text = Math.Round(iunit.attackSpeed.ToFloat(), 3) + LanguageUtil.GetText("秒");
            shuxinggrid.Find("shecheng/shuxing_shu").GetComponent<UILabel>().text = Math.Round(iunit.attackRange.ToFloat(), 3) + string.Empty;
            shuxinggrid.Find("mubiao/shuxing_shu").GetComponent<UILabel>().text = LanguageUtil.GetText(iunit.target);

            UIEventListener.Get(ban.Find("an_quxiao").gameObject, true).onClick = ButtonCloseClick;
            UIEventListener.Get(ban.Find("gongfangleixing/atkdefinfobut").gameObject, true).onClick = ButtonAtkdefTipClick;

            GameObject buyObj = ban.Find("anniu_hecheng").gameObject;
            GameObject upGradeObj = ban.Find("anniu_shengji").gameObject;
            GameObject buyNoNoObj = ban.Find("anniu_bukehecheng").gameObject;
            GameObject upGradeNoObj = ban.Find("anniu_bukeshengji").gameObject;
            GameObject maxObj = ban.Find("anniu_manji").gameObject;

            // All four cost labels get the same coinNum, which is the base price when unowned, the
            // next upgrade price below max, and 0 at max.
            buyObj.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text = coinNum + string.Empty;
            upGradeObj.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text = coinNum + string.Empty;
            buyNoNoObj.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text = coinNum + string.Empty;
            upGradeNoObj.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text = coinNum + string.Empty;
            // Every button is hidden first so that only the one picked below becomes visible,
            // whatever state the prefab had.
            upGradeObj.SetActive(false);
            upGradeNoObj.SetActive(false);
            buyObj.SetActive(false);
            maxObj.SetActive(false);
            buyNoNoObj.SetActive(false);

            // An unowned soldier shows buy or its disabled twin, one below max shows upgrade or
            // its disabled twin, and max shows the max button. isshowButn picks within each pair.
            if (psoldier == null)
            {
                buyObj.SetActive(isshowButn);
                buyNoNoObj.SetActive(!isshowButn);
            }
            else if (psoldier.level < iunit.levelMax)
            {
                upGradeObj.SetActive(isshowButn);
                upGradeNoObj.SetActive(!isshowButn);
            }
            else
            {
                maxObj.SetActive(true);
            }

            //按钮绑定数据
            if (buyObj.activeSelf)
            {
                // The id is stored on the button itself so ButtonBuyClick reads it back from the
                // clicked object. Handlers are bound only for a button active at this point.
                UIDataCachedStr.Get(buyObj).cacheS = iunit.id;
                UIEventListener.Get(buyObj, true).onClick = ButtonBuyClick;
            }
            if (upGradeObj.activeSelf)
            {
                // This is reached only for an owned soldier, so psoldier is set. The uid is stored
                // as text and parsed back to ulong in ButtonLevelupClick.
                UIDataCachedStr.Get(upGradeObj).cacheS = psoldier.uid + string.Empty;
                UIEventListener.Get(upGradeObj, true).onClick = ButtonLevelupClick;
            }

            //皮肤
            IUnitSkin iskin = ProtoItemManager.getIItem<IUnitSkin>("默认皮肤");
            // The prefab path always comes from the default skin key; a skinGo passed to Create
            // replaces the loaded prefab.
            AssetName prefabpath = iunit.GetPrefabPath(iskin);
            GameObject pregGo = null;
            if (skinGo != null)
            {
                pregGo = skinGo;
            }
            else
            {
                pregGo = Pools.Load(prefabpath) as GameObject;
            }
            Transform heroobj = ban.Find("bingzhong");
            // The parent is scaled by 160 on every axis, so the model copy placed at its origin is
            // drawn at 160 times its own size.
            heroobj.localScale = new Vector3(160, 160, 160);
            Transform skinTran = Pools.InstantiateUI(pregGo.transform, heroobj);
            // Layer 5 is Unity's built-in UI layer; SetChildLayer applies it to the copy's
            // children as well.
            NGUITools.SetChildLayer(skinTran, 5);
            skinTran.localPosition = new Vector3(0, 0, 0);
            // Actorcolor comes from the base class, and HeroFields keeps the converted color for
            // this UI copy.
            skinTran.gameObject.GetComponent<HeroFields>().colorInUI = LSData.ConvertColor(Actorcolor);

            //碎片边框变黑白
            if (psoldier == null)
            {
                // Each sprite gets its own new Material built from the panel's material sprite, so
                // the silhouette change never touches the shared material or the other sprites.
                UISprite[] sprites = skinTran.GetComponent<HeroFields>().sprites;
                Material mat = Find("material").GetComponent<UISprite>().material;
                Color32 spriteColor = Color.red;
                bool iscolor = false;
                for (int i = 0; i < sprites.Length; i++)
                {
                    Material tempMat = new Material(mat);
                    UISprite sprite = sprites[i];
                    if (!iscolor)
                    {
                        // The tint is read from the first sprite only, with alpha set to 200 of
                        // 255. It is then applied to every sprite, so the whole silhouette shares
                        // one color.
                        spriteColor = sprite.color;
                        spriteColor.a = 200;
                        iscolor = true;
                    }
                    XLUIEffectTools.SetSpriteSilhouette(sprite, tempMat);
                    sprite.color = spriteColor;
                    sprite.gameObject.SetActive(true);
                }
            }

            //如果不显示合成按钮
            if (!isShowButn)
            {
                // This runs after the handlers were bound, so in the button-less layout handlers
                // may be set while all five buttons stay hidden.
                buyObj.SetActive(false);
                upGradeObj.SetActive(false);
                buyNoNoObj.SetActive(false);
                upGradeNoObj.SetActive(false);
                maxObj.SetActive(false);
            }
        }

        //获取攻防图片类型
        public static string GetAtkDefIcon(int type, bool isAtk)
        {
            // Types 0 to 4 map to sprite names: weapon icons when isAtk is true and armor icons
            // otherwise. Any other value returns an empty string. UISoldierTip uses the same 0 to
            // 4 numbering for its texts.
            string icon = string.Empty;
            if (isAtk)
            {
                switch (type)
                {
                    case 0:
                        icon = "gl_tb_putong";
                        break;
                    case 1:
                        icon = "gl_tb_chuanci";
                        break;
                    case 2:
                        icon = "gl_tb_mofa";
                        break;
                    case 3:
                        icon = "gl_tb_baopo";
                        break;
                    case 4:
                        icon = "gl_tb_yingxiong";
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case 0:
                        icon = "fl_tb_wujia";
                        break;
                    case 1:
                        icon = "fl_tb_qingjia";
                        break;
                    case 2:
                        icon = "fl_tb_zhongjia";
                        break;
                    case 3:
                        icon = "fl_tb_baopojia";
                        break;
                    case 4:
                        icon = "fl_tb_yingxiongjia";
                        break;
                }
            }
            return icon;
        }

        //显示攻防Tip内容
        void ButtonAtkdefTipClick(GameObject go)
        {
            // The unit is looked up again by itemIdS, and the tip is aligned to the clicked
            // button.
            IUnit unit = ProtoItemManager.getIItem<IUnit>(itemIdS);
            UISoldierTip.Create(unit, go).Show();
        }

        //购买
        void ButtonBuyClick(GameObject go)
        {
            string id = go.GetComponent<UIDataCachedStr>().cacheS;
            IUnit iunit = ProtoItemManager.getIItem<IUnit>(id);
            // Requests one soldier of this unit with the ShoppingAssemble money type. The panel's
            // own gold and chip check only chose which button showed; the server's code decides
            // the result.
            GTCPMessage.CreatMsg(new CSBuy()
            {
                player_guid = UserManager.GetUserProfile().player_guid,
                num = 1,
                moneyType = ShoppingType.ShoppingAssemble,
                type = CSBuy.Type.Soldier,
                buyId = iunit.shortId,
            },
            new SCBuy(),
            true,
            (scMsg) =>
            {
                SCBuy m2c = (SCBuy)scMsg.GetSCProtoB();
                string mes;
                if (ResponseCodeUtil.ResponseCodeMes(scMsg, m2c.code, out mes))
                {
                    Pools.SpawnSound("music/ui_shengji", false, null);
                    // On success the panel hides before the animation shows, and the callback runs
                    // last.
                    Hide();
                    UISoldierAnim.Create(iunit,UnityAnimType.Composite).Show();
                    if (_successCallback != null)
                    {
                        _successCallback();
                    }
                }
                else
                {
                    Manager.ShowNewmessage(mes);
                }
            }).SendMessage();
        }

        //升级
        void ButtonLevelupClick(GameObject go)
        {
            // ulong.Parse throws on text that is not a number; this value was written from
            // psoldier.uid in ViewDidLoad.
            ulong soldieruid = ulong.Parse(go.GetComponent<UIDataCachedStr>().cacheS);
            GTCPMessage.CreatMsg(new CSLevelUpUnit()
            {
                player_guid = UserManager.GetUserProfile().player_guid,
                uptype = CSLevelUpUnit.UpType.Soldier,
                uid=soldieruid,
            },
            new SCLevelUpUnit(),
            true,
            (scMsg) =>
            {
                SCLevelUpUnit m2c = (SCLevelUpUnit)scMsg.GetSCProtoB();
                string mes;
                if (ResponseCodeUtil.ResponseCodeMes(scMsg, m2c.code, out mes))
                {
                    Hide();
                    Pools.SpawnSound("music/ui_shengji", false, null);
                    UserProfile userp = UserManager.GetUserProfile();
                    // After the server answers, the soldier is looked up again by uid, and its
                    // itemId picks the unit shown in the level-up animation.
                    Soldier psoldier = userp.GetPSoldiersItem(soldieruid);
                    IUnit passet = ProtoItemManager.getIItem<IUnit>(psoldier.itemId);
                    UISoldierAnim.Create(passet,UnityAnimType.LevelUp).Show();

                    if (_successCallback != null)
                    {
                        _successCallback();
                    }
                }
                else
                {
                    Manager.ShowNewmessage(mes);
                }
            }).SendMessage();
        }
    }
}

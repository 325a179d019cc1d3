/*
 * Shows a tip describing a unit's weapon and armor types beside a given object. Create stores the
 * unit and that object. ViewDidLoad fills the shared description tables on first use, moves the
 * label beside the object and prints both descriptions.
 */
using System.Collections.Generic;
using obneto.game.model;
using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    public class UISoldierTip : UICtrl 
    {
        /// <summary>
        /// These tables are shared by all tips and keyed by the same 0 to 4 type numbers that
        /// GetAtkDefIcon uses.
        /// </summary>
        public static Dictionary<int, string> AtkTypeDes;
        public static Dictionary<int, string> ArmorTypeDes;
        IUnit iunit;
        GameObject alignGo;//对齐Go

        public static UISoldierTip Create(IUnit unit, GameObject alignGo)
        {
            UISoldierTip ctrl = UICtrl.Create<UISoldierTip>("ui/bingzhong/ui_bingzhong_tip");
            ctrl.touchSideRemoveSelf = true;
            ctrl.iunit = unit;
            ctrl.alignGo = alignGo;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            CheckStaticDes();    
            Transform tip = Find("anim/tip_txt");
            // The label goes right of the object by half its width plus 8, and at its top edge
            // minus 10. An object at (100, 50) sized 40 by 30 puts it at (128, 55).
            tip.localPosition = new Vector2(alignGo.transform.localPosition.x + alignGo.transform.GetComponent<UIWidget>().width / 2 + 8, alignGo.transform.localPosition.y+alignGo.transform.GetComponent<UIWidget>().height/2-10);
            // Both types must be keys 0 to 4, or the lookup throws KeyNotFoundException.
            tip.GetComponent<UILabel>().text = string.Format("{0}\r\n \r\n{1}",AtkTypeDes[iunit.weaponType],ArmorTypeDes[iunit.armorType]);
            tip.gameObject.SetActive(true);
        }
        void CheckStaticDes()
        {
            // Only AtkTypeDes is tested because both tables are created together here. Texts are
            // fetched once and reused by every later tip.
            if (AtkTypeDes == null)
            {
                AtkTypeDes = new Dictionary<int, string>();
                ArmorTypeDes = new Dictionary<int, string>();
                string desc = LanguageUtil.GetText("普通攻击类型介绍");
                AtkTypeDes.Add(0, desc);
                desc = LanguageUtil.GetText("穿刺攻击类型介绍");
                AtkTypeDes.Add(1, desc);
                desc = LanguageUtil.GetText("魔法攻击类型介绍");
                AtkTypeDes.Add(2, desc);
                desc = LanguageUtil.GetText("攻城攻击类型介绍");
                AtkTypeDes.Add(3, desc);
                desc = LanguageUtil.GetText("神圣攻击类型介绍");
                AtkTypeDes.Add(4, desc);
                desc = LanguageUtil.GetText("无甲类型介绍");
                ArmorTypeDes.Add(0, desc);
                desc = LanguageUtil.GetText("轻甲类型介绍");
                ArmorTypeDes.Add(1, desc);
                desc = LanguageUtil.GetText("重甲类型介绍");
                ArmorTypeDes.Add(2, desc);
                desc = LanguageUtil.GetText("机械甲类型介绍");
                ArmorTypeDes.Add(3, desc);
                desc = LanguageUtil.GetText("神圣甲类型介绍");
                ArmorTypeDes.Add(4, desc);
            }
        }
    }
}

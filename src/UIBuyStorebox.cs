/*
 * Shows a purchase popup for one box list and sends the purchase to the server. Create stores the
 * IBoxList, and ViewDidLoad then reads it to fill the title, diamond price, coin and chip counts
 * and to reveal the box picture for its color. The buy button checks the player's diamonds
 * locally, then sends CSOpenBoxlist; on a success code it plays the reward animation and hides the
 * popup. BoxUtil maps a BoxColor to the child object name that both this popup and UIBoxIcon look
 * up.
 */
using obneto.game;
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;
using msgmodel;

namespace obneto.game
{
    public class UIBuyStorebox : UICtrl
    {
        IBoxList iboxlist;
        public static UIBuyStorebox Create(IBoxList boxlist)
        {
            UIBuyStorebox ctrl = UICtrl.Create<UIBuyStorebox>("ui/store/ui_tanchu_baoxianggoumai");
            ctrl.touchSideRemoveSelf = true;
            ctrl.iboxlist = boxlist;
            return ctrl;
        }
        public override void ViewDidLoad()
        {


            Transform pannel = Find("anim/pannel");
            pannel.Find("biaoti").GetComponent<UILabel>().text = LanguageUtil.GetText("购买") + LanguageUtil.GetText(iboxlist.name);
            pannel.Find("an_goumai/shu").GetComponent<UILabel>().text = iboxlist.diamond + string.Empty;

            pannel.Find("ziyuan/jinbi_txt").GetComponent<UILabel>().text = iboxlist.coinNum + string.Empty;
            pannel.Find("ziyuan/ka_txt").GetComponent<UILabel>().text = iboxlist.chipNum + string.Empty;


            BoxColor color = (BoxColor)iboxlist.color;
            // Only the child named for this color is activated; the other box pictures keep
            // whatever state the prefab gave them.
            pannel.Find("bx/" + BoxUtil.GetBoxGoName(color)).gameObject.SetActive(true);
            UIEventListener.Get(pannel.Find("an_goumai").gameObject, true).onClick = ButtonBuyboxClick;
            UIEventListener.Get(pannel.Find("an_quxiao").gameObject, true).onClick = ButtonCloseClick;
        }

        void ButtonCloseClick(GameObject go)
        {
            Hide();
        }

        void ButtonBuyboxClick(GameObject go)
        {
            UserProfile up = UserManager.GetUserProfile();
            // This is only a local check: with a price of 100 and 80 diamonds the message appears
            // and no request is sent. The server still answers with its own code.
            if(iboxlist.diamond > up.diamond){
                Manager.ShowNewmessage(LanguageUtil.GetText("没有足够的钻石"));
                return;
            }
            GTCPMessage.CreatMsg(new CSOpenBoxlist()
            {
                player_guid = up.player_guid,
                boxlistId = iboxlist.shortId
            },
            new SCOpenBoxlist(),
            true,
            (scMsg) =>
            {
                SCOpenBoxlist m2c = (SCOpenBoxlist)scMsg.GetSCProtoB();
                string mes;
                // ResponseCodeMes decides success from the response code and fills mes with the
                // text shown on failure.
                if (ResponseCodeUtil.ResponseCodeMes(scMsg, m2c.code, out mes))
                {
                    Pools.SpawnSound("music/ui_kaixiang", false, null);
                    UIOpenboxAnim.Create(m2c.boxRewardList, (BoxColor)iboxlist.color).Show();
                    Hide();
                }
                else
                {
                    Manager.ShowNewmessage(mes);
                }
            }).SendMessage();
        }
    }

    public static class BoxUtil
    {
        public static string GetBoxGoName(this BoxColor color)
        {
            // Colors with no case fall through to default and keep this starting value, so they
            // get the Silver picture.
            string goName = "yin_bx";
            switch (color)
            {
                case BoxColor.Silver:
                    goName = "yin_bx";
                    break;
                case BoxColor.Gold:
                    goName = "jin_bx";
                    break;
                case BoxColor.Purple:
                    goName = "zi_bx";
                    break;
                case BoxColor.Red:
                    goName = "hong_bx";
                    break;
                default:
                    break;
            }
            return goName;

        }
    }
}

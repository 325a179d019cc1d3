/*
 * Shows a panel where the player types a gift code and redeems it. The use button reads the text
 * input and rejects an empty value with a localized message. Otherwise it sends an exchange
 * request tagged with the current player's guid. A successful reply hides this panel and opens a
 * reward popup listing the one reward returned, while a failed reply shows the text produced from
 * the response code.
 */
using UnityEngine;
using msgmodel;
using obneto.game.tcp.pro;

namespace obneto.game
{
    /// <summary>
    /// 礼包码领取界面
    /// </summary>
    public class UIGiftCodeUse : UICtrl
    {
        Transform center;
        public UIGiftCodeUse()
        {

        }


        public static UIGiftCodeUse Create()
        {
            UIGiftCodeUse ctrl = UICtrl.Create<UIGiftCodeUse>("ui/setting/ui_tanchu_duihuanma");
            ctrl.touchSideRemoveSelf = true;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            // The input and both buttons are looked up under this node, so it has to be set here
            // before any click handler runs.
            center = Find("anim/pannel");
            UIEventListener.Get(center.Find("an_quxiao").gameObject).onClick = ButtonCloseClick;
            UIEventListener.Get(center.Find("anniu_shiyong").gameObject).onClick = ButtonUseClick;
        }


        void ButtonCloseClick(GameObject go)
        {
            this.Hide();
        }

        void ButtonUseClick(GameObject go)
        {
            Transform input = center.Find("input");
            string giftcode = input.GetComponent<UIInput>().value;
            // Only null or "" is rejected, so a code made only of spaces is still sent.
            if (string.IsNullOrEmpty(giftcode))
            {
                Manager.ShowNewmessage(LanguageUtil.GetText("内容不能为空"));
            }else
            {
                GTCPMessage.CreatMsg(new CSPlayerExchangeGift()
                {
                    player_guid = UserManager.GetUserProfile().player_guid,
                    gift_code = giftcode,
                }, new SCPlayerExchangeGift(), true, (GTCPMessage scMsg) =>
                {
                    string showMes;
                    SCPlayerExchangeGift rev = (SCPlayerExchangeGift)scMsg.GetSCProtoB();
                    // The branch follows the helper's bool result, and showMes is displayed only
                    // when that result is false.
                    if (ResponseCodeUtil.ResponseCodeMes(scMsg, rev.code, out showMes))
                    {
                        // Passing null works because the close handler never reads its argument.
                        ButtonCloseClick(null);
                        UIReward uiReward = UIReward.Create();
                        // The reply carries a single reward, so it is wrapped in a one-element
                        // list for the popup.
                        uiReward.InsertData(0, 0, 0, null, new System.Collections.Generic.List<Reward> { rev.reward });
                        uiReward.Show();
                    }else
                    {
                        Manager.ShowNewmessage(showMes);
                    }
                }).SendMessage();
            }
        }
    }
}

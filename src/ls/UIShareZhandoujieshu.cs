/*
 * Battle-result share panel. The caller assigns curLadder, result and iScene. ViewDidLoad writes
 * the localized rank and map names and the reward block. Capture shows the panel, opens the share
 * menu for the current user, then hides it.
 */
using UnityEngine;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace obneto.game.ls
{
    // 战斗结算炫耀：填好分享画面（段位、地图、奖励），交给分享 SDK，然后关闭
    public class UIShareZhandoujieshu : UICtrl
    {
        public ILadder curLadder;
        public LSJiangli result;
        public IScene iScene;

        public static UIShareZhandoujieshu Create()
        {
            var ctrl = UICtrl.Create<UIShareZhandoujieshu>(BattleLSScene.share_ui_zhandoujieshu);
            ctrl.swallowTouch = false;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            // A null ladder or scene leaves its label empty instead of throwing.
            Find<UILabel>("anim/duanwei").text = curLadder != null ? LanguageUtil.GetText(curLadder.name) : string.Empty;
            Find<UILabel>("anim/ditu").text = iScene != null ? LanguageUtil.GetText(iScene.name) : string.Empty;
            if (result != null)
                UILSZhandoujieshu.ShowReward(result, Find<UILSZhandoujieshuJiangliInfo>("anim/jiangli"), this);
        }

        public void Capture()
        {
            // Show and Hide wrap the SDK call. With no user profile, the panel is only shown and
            // hidden.
            Show();
            var user = UserManager.GetUserProfile();
            if (user != null)
            {
                IUShareSDK.GetInstace.ShowShareMenuOnWebpage(Const.ServerId, user.name, user.player_guid,
                    LanguageUtil.GetText("分享链接正文"), LanguageUtil.GetText("分享链接标题"));
            }
            Hide();
        }
    }
}

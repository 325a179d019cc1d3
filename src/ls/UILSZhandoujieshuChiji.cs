/*
 * Shows the survival-mode result screen. StartRequest sends the request and opens the screen with
 * the reply, or leaves the battle on a null reply. The result must be assigned before Show,
 * because ViewDidLoad reads it. It fills rank, kills and score with a colored change, and reuses
 * UILSZhandoujieshu's static reward display and box animation. The back button leaves the battle
 * after any box animation.
 */
using UnityEngine;
using ProtoBuf;
using obneto.game.ctrl.main;
using obneto.game.tcp.pro;
using obneto.game.model;
using msgmodel;

namespace obneto.game.ls
{
    public                      class  UILSZhandoujieshuChiji : UICtrl<UILSZhandoujieshuChijiInfo>
    {
        public static void           StartRequest(CSSurvivalModeBatResult request)
        {
            LSMessage.Send<SCSurvivalModeBatResult>(request, (SCSurvivalModeBatResult result) =>
            {
                if (result != null)
                {
                    Pools.SpawnMusic(BattleLSScene.music_gameover);
                    UILSZhandoujieshuChiji ctrl = UILSZhandoujieshuChiji.Create();
                    ctrl.result = result;
                    ctrl.Show();
                }
                else
                {
                    LSBattleManager.Leave(false);
                }
            });
        }
        public static UILSZhandoujieshuChiji Create()
        {
            return UICtrl.Create<UILSZhandoujieshuChiji>(BattleLSScene.ui_zhandoujieshu_chiji);
        }

        public SCSurvivalModeBatResult result { get; set; }
        public override void ViewDidLoad()
        {
            UILSZhanliyilanNinde.SetBei(_info.spriteBei, result.nRankIndex);
            _info.labelMingci.text = LSData.Local("第   {0}   名", result.nRankIndex);
            _info.miediLabel.text = result.killPlayer.ToString();
            // The change is shown green with a plus when zero or positive, and red otherwise. A
            // negative number already carries its minus sign, as in 1200([ff0000]-15[-]). The
            // brackets are NGUI color tags.
            if (result.chickenScoreAdd >= 0)
            {
                _info.labelFenshu.text = string.Format("{0}([00ff00]+{1}[-])", result.chickenScore, result.chickenScoreAdd);
            }
            else
            {
                _info.labelFenshu.text = string.Format("{0}([ff0000]{1}[-])", result.chickenScore, result.chickenScoreAdd);
            }

            // Rank 1 gets the winning line; any other rank gets the other line.
            _info.desLabel.text = (result.nRankIndex == 1) ? LSData.Local("大吉大利，晚上吃鸡！") : LSData.Local("祝下次好运！");

            UILSZhandoujieshu.ShowReward(result, _info.jiangliInfo, this);

            UIEventListener.Get(_info.buttonFanhui).onClick = (GameObject a) =>
            {
                // If the box animation starts, this screen hides and leaving happens once the
                // animation ends. Otherwise Leave runs immediately and the screen is not hidden
                // here.
                bool hasIllustration = UILSZhandoujieshu.ShowBaoxiangdonghua(result, (c) =>
                {
                    LSBattleManager.Leave(false);
                });
                if (hasIllustration)
                {
                    Hide();
                }
            };

            UIEventListener.Get(_info.buttonXuanyao).onClick = (GameObject a) =>
            {
                UIShareZhandoujieshu share = UIShareZhandoujieshu.Create();
                UserProfile profile = UserManager.GetUserProfile();
                if (profile != null)
                {
                    // The share view takes the ladder from the profile rather than the result.
                    // Without a profile, curLadder is not set.
                    share.curLadder = ProtoItemManager.getIItem<ILadder>(profile.ladderId);
                }
                share.result = result;
                share.iScene = LSBattleManager.iScene;
                share.Capture();
            };
        }
    }
}

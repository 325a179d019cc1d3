/*
 * Builds and shows the end-of-battle result screen. StartRquest collects each group's stats from
 * LSBattleManager into a CSBattleResult. For guide or train battles, or with no profile, it builds
 * the SCBattleResult locally and uses FillHonor for honors. Otherwise it sends the request and
 * opens the screen from the server reply. SetResult must come before Show, because ViewDidLoad and
 * DoAnim read the stored result and uid. Pressing continue chains the box animation, the ladder
 * animation and a stats panel.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using obneto.game.model;
using obneto.game.ctrl.main;
using System.Collections;
using System;
using obneto.game.tcp.pro;
using msgmodel;
using obneto.game.tcp;

namespace obneto.game.ls
{
    public class UILSZhandoujieshu :UICtrl<UILSZhandoujieshuInfo>
    {
        //战斗结束数据
        SCBattleResult _result;
        /// <summary>
        /// Uid of the group this client controls, matched against result.groups and sBatInfo
        /// entries to pick the player's own rank and honors.
        /// </summary>
        int _groupCtrlInCtrlUid;
        //是否有点击显示下一个
        bool _hasShow;

        /// <summary>
        /// Builds a fake full-box result for uid 1 with five honors of count 1000. Because it adds
        /// no groups, ViewDidLoad finds no match and shows rank -1 with "-" scores when not in team
        /// mode.
        /// </summary>
        public static void Test()
        {
            SCBattleResult result = new SCBattleResult();
            result.rewardType = RewardType.RewardFullBox;
            result.rewardCount = 1000;
            result.highScoreCode = SCBattleResult.HighScore.False;
            int playerId = 1;
            SCBattleResult.PlayerBatInfo playerBat = new SCBattleResult.PlayerBatInfo();
            playerBat.uid =playerId;
            result.sBatInfo.Add(playerBat);
            playerBat.honorRewardData.Add(new SCBattleResult.HonorReward { 
                shortId = ProtoItemManager.getIItem<IBattleHonor>("战斗荣誉-第一滴血").shortId,
                count = 1000
            });
            playerBat.honorRewardData.Add(new SCBattleResult.HonorReward
            {
                shortId = ProtoItemManager.getIItem<IBattleHonor>("战斗荣誉-积分最高").shortId,
                count = 1000
            });
            playerBat.honorRewardData.Add(new SCBattleResult.HonorReward
            {
                shortId = ProtoItemManager.getIItem<IBattleHonor>("战斗荣誉-杀小兵最多").shortId,
                count = 1000
            });
            playerBat.honorRewardData.Add(new SCBattleResult.HonorReward
            {
                shortId = ProtoItemManager.getIItem<IBattleHonor>("战斗荣誉-杀玩家最多").shortId,
                count = 1000
            });
            playerBat.honorRewardData.Add(new SCBattleResult.HonorReward
            {
                shortId = ProtoItemManager.getIItem<IBattleHonor>("战斗荣誉-吃豆最多").shortId,
                count = 1000
            });


            var ctrl = Create();
            ctrl.SetResult(result, playerId);
            ctrl.Show();
        }

        /// <summary>
        /// Finds the player's group by uid and adds nothing if it is absent. For each stat, the
        /// flag stays true only if no other group strictly exceeds the player, so ties still earn
        /// the honor. For example, with scores 50, 50 and 30, both groups at 50 get the score
        /// honor. First blood and nonzero wusha or chaoshen counts add their honors directly.
        /// </summary>
        public static void FillHonor(List<CSBattleResult.Group> groups, SCBattleResult.PlayerBatInfo result, int playerId)
        {
            CSBattleResult.Group playerGroup = null;
            for (int i = 0; i < groups.Count; i++) {
                CSBattleResult.Group group = groups[i];
                if (group.uid == playerId) {
                    playerGroup = group;
                    break;
                }
            }
            if (playerGroup == null) {
                return;
            }
            // All flags start true, so a player who is the only group in the list gets every
            // stat-based honor.
            bool firstScore = true;
            bool firstKill = true;
            bool firstKillHero = true;
            bool firstBedamaged = true;
            bool firstDamage = true;
            bool firstHunCount = true;
            for (int i = 0; i < groups.Count; i++)
            {
                CSBattleResult.Group group = groups[i];
                // Skips by reference rather than uid, so only the entry found above is excluded
                // from the comparison.
                if(group == playerGroup) {
                    continue;
                }

                // Once a flag turns false it is never set back, and later groups cannot restore
                // it.
                if (firstScore && group.scoreCur > playerGroup.scoreCur) {
                    firstScore = false;
                }
                if (firstKill && group.killCount > playerGroup.killCount) {
                    firstKill = false;
                }
                if (firstKillHero && group.killHeroCount > playerGroup.killHeroCount) {
                    firstKillHero = false;
                }
                if (firstBedamaged && group.beDamagedValue > playerGroup.beDamagedValue) {
                    firstBedamaged = false;
                }
                if (firstDamage && group.damageValue > playerGroup.damageValue) {
                    firstDamage = false;
                }
                if (firstHunCount && group.eatHunCount > playerGroup.eatHunCount) {
                    firstHunCount = false;
                }
            }
            
            if (firstScore) {
                AddHonor(result, "战斗荣誉-积分最高");
            }
            if (firstKill) {
                AddHonor(result, "战斗荣誉-杀玩家最多");
            }
            if (firstKillHero) {
                AddHonor(result, "战斗荣誉-杀小兵最多");
            }
            if (firstBedamaged) {
                AddHonor(result, "战斗荣誉-承受伤害最多");
            }
            if (firstDamage) {
                AddHonor(result, "战斗荣誉-造成伤害最多");
            }
            if (firstHunCount) {
                AddHonor(result, "战斗荣誉-吃豆最多");
            }
            if (playerGroup.isFirstBlood == CSBattleResult.Group.FirstBlood.True) {
                AddHonor(result, "战斗荣誉-第一滴血");
            }
            if (playerGroup.wushaCount > 0) {
                AddHonor(result, "战斗荣誉-拿过五杀");
            }
            if (playerGroup.chaoshenCount > 0) {
                AddHonor(result, "战斗荣誉-拿过超神");
            }
        }

        /// <summary>
        /// Ids unknown to ProtoItemManager are skipped without error. Honors added here carry a
        /// count of 0.
        /// </summary>
        static void AddHonor(SCBattleResult.PlayerBatInfo result,string id)
        {
            var honor = ProtoItemManager.getIItem<IBattleHonor>(id);
            if (honor != null) {
                result.honorRewardData.Add(new SCBattleResult.HonorReward {
                    shortId = honor.shortId, 
                    count = 0
                });
            }
        }

        /// <summary>
        /// Gathers results from the live battle. The loop index becomes each group's index in
        /// groupCtrlsSorts order, and ViewDidLoad later turns a group's list position into its
        /// rank.
        /// </summary>
        public static void StartRquest()
        {
            LSBattleManager battle = LSBattleManager.instance;
            // Copies the sorted list, so the loop works on a snapshot rather than the manager's
            // list.
            List<GroupCtrl> playerGroups = new List<GroupCtrl>(battle.groupCtrlsSorts);
            GroupCtrl player = battle.groupCtrlInCtrl;
            LSBattleType curType = LSBattleManager.curType;
            UserProfile profile = UserManager.GetUserProfile();
            CSBattleResult request = new CSBattleResult();
            List<CSBattleResult.Group> groups = request.groups;
            for (int i = 0; i < playerGroups.Count; i++)
            {
                GroupCtrl item = playerGroups[i];
                CSBattleResult.Group g = new CSBattleResult.Group
                {
                    uid = item.uid,
                    index = i,
                    scoreCur = item.scoreCur,
                    scoreMax = item.scoreMax,
                    beKillCount = item.beKillCount,
                    killCount = item.killCount,
                    name = item.name,
                    killHeroCount = item.killHeroCount,
                    wushaCount = item.wushaCount,
                    chaoshenCount = item.chaoshenCount,
                    damageValue = item.damageValue,
                    beDamagedValue = item.beDamagedValue,
                    eatHunCount = item.eatHunCount,
                    isFirstBlood = item.isFirstBlood ? CSBattleResult.Group.FirstBlood.True : CSBattleResult.Group.FirstBlood.False,
                };
                // teamIndex is only set for groups on a team; others keep the field's default.
                if(item.team != null) {
                    g.teamIndex = item.team.num;
                }
                groups.Add(g);
            }
            // These cases skip the network: the screen is built at once from locally computed
            // data.
            if (LSBattleManager.curType == LSBattleType.Guide || LSBattleManager.curType == LSBattleType.Train || profile == null) {
                Pools.SpawnMusic(BattleLSScene.music_gameover);
                SCBattleResult result = new SCBattleResult();
                result.groups.AddRange(groups);
                // Guide battles always get a box reward holding the box's openItem at its
                // openItemMin count, and they are flagged as a new high score.
                if (LSBattleManager.curType == LSBattleType.Guide) {
                    result.highScoreCode =SCBattleResult.HighScore.True;
                    result.rewardType = RewardType.RewardBox;
                    IBox iBox = ProtoItemManager.getIItem<IBox>("新手引导_宝箱");
                    IItem iItem = ProtoItemManager.getIItem<IItem>(iBox.openItem);
                    result.rewardShortId = iBox.shortId;
                    result.boxReward = new BatBoxReward();
                    result.boxReward.boxRewardList.Add(new Reward
                    {
                        type = RewardType.RewardItem,
                        num = iBox.openItemMin,
                        id = iItem.shortId
                    });
                }
                else {
                    result.rewardType = RewardType.RewardEmpty;
                }
                
                // Honors are computed for every group against the full list, so each uid gets its
                // own sBatInfo entry.
                for (int i = 0; i < groups.Count; i++)
                {
                    var item = groups[i];

                    SCBattleResult.PlayerBatInfo info = new SCBattleResult.PlayerBatInfo();
                    info.uid = item.uid;
                    FillHonor(groups, info, info.uid);
                    result.sBatInfo.Add(info);
                }

                UILSZhandoujieshu ctrl = UILSZhandoujieshu.Create();
                ctrl.SetResult(result, LSBattleManager.instance.groupCtrlInCtrl.uid);
                ctrl.Show();
            }
            else {
               

                // Single battles are reported as local; all other types are reported as online
                // with the current room id.
                if (curType == LSBattleType.Single)
                {
                    request.networkType = NetworkType.Local;
                }
                else
                {
                    request.roomId = LSBattleManager.curParam.roomId;
                    request.networkType = NetworkType.Online;
                }

                if (profile != null)
                {
                    request.player_guid = profile.player_guid;
                }
                request.scene_id = LSBattleManager.iScene.shortId;
                request.uid = LSBattleManager.curParam.ctrlUid;
                // The hash is taken once all groups are filled and before unitAdds is attached.
                // The same value is logged, stored on the request and later passed to
                // PushDebugData with the reply.
                int hash = request.GetGroupsHashCode();
                request.hash = hash;
                Debugger.Log("battle hash: " + request.hash);

                request.unitAdds = new CSBattleResult.UnitAddArray();
                // Each eatHun pair of the controlled group becomes one UnitAdd, with the key as
                // shortId and the value as count.
                foreach (var kv in player.eatHun)
                {
                    request.unitAdds.array.Add(new CSBattleResult.UnitAdd
                    {
                        shortId = kv.Key,
                        count = kv.Value
                    });
                }
                LSMessage.Send<SCBattleResult>(request, (SCBattleResult result) =>
                {
                    // A null reply means no result can be shown, so the battle is left instead.
                    if (result != null)
                    {
                        Pools.SpawnMusic(BattleLSScene.music_gameover);
                        UILSZhandoujieshu ctrl = UILSZhandoujieshu.Create();
                        ctrl.SetResult(result, LSBattleManager.instance.groupCtrlInCtrl.uid);
                        ctrl.Show();

                        // The screen is already shown, so a failure in PushDebugData is only
                        // logged and cannot stop it.
                        try
                        {
                            BattleCheck.PushDebugData(request, result, hash, player);
                        }
                        catch (Exception e)
                        {
                            Debugger.Log("BattleCheck.PushDebugData error. e = " + e);
                        }
                    }
                    else
                    {
                        LSBattleManager.Leave(false);
                    }
                });
            }
        }

        public static UILSZhandoujieshu Create()
        {

            return UICtrl.Create<UILSZhandoujieshu>(BattleLSScene.ui_zhandoujieshu);

        }

        public void SetResult(SCBattleResult result, int uid)
        {
            _result = result;
            _groupCtrlInCtrlUid = uid;
        }


        /// <summary>
        /// Computes the rank bei as the 1-based list position of the controlled group, or -1 if it
        /// is absent. Team mode replaces that with teamIndex + 1. For example, if the controlled
        /// group sits at index 2, the label reads rank 3.
        /// </summary>
        public override void ViewDidLoad()
        {
            _info.anim.Play();
            _info.transUnit.gameObject.SetActive(false);

            int bei = -1;
            CSBattleResult.Group group = null;
            int groupCtrlInCtrlUid = _groupCtrlInCtrlUid;
            // A null group list counts as empty, which leads to bei -1 and "-" scores.
            List<CSBattleResult.Group> groups = _result.groups != null ? _result.groups : new List<CSBattleResult.Group>();
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i].uid == groupCtrlInCtrlUid)
                {
                    bei = i + 1;
                    group = _result.groups[i];
                    break;
                }
            }

            if (LSBattleManager.fightType == CSReqFight.Type.TeamMode) {
                bei = group.teamIndex + 1;
            }


            UILSZhanliyilanNinde.SetBei(_info.spriteBei, bei);

            _info.labelMingci.text = LSData.Local("第   {0}   名", bei);
            // The score labels are optional on the prefab, so each one is null-checked before use.
            if(bei== -1)
            {
                if (_info.labelFenshu)
                    _info.labelFenshu.text = "-";
                if (_info.labelZuigao)
                    _info.labelZuigao.text = "-";
            }
            else
            {
                if (_info.labelFenshu)
                    _info.labelFenshu.text = group.scoreCur.ToString();
                if (_info.labelZuigao)
                    _info.labelZuigao.text = group.scoreMax.ToString();
            }

            if (_result.highScoreCode == SCBattleResult.HighScore.True) {
                _info.goXingao.SetActive(true);
            }
            else {
                _info.goXingao.SetActive(false);
            }

            // Continue starts the follow-up screen chain. Share captures a view of this result and
            // its current ladder.
            UIEventListener.Get(_info.buttonJixu).onClick = ShowNext;

            UIEventListener.Get(_info.buttonXuanyao).onClick = (GameObject a) =>
            {
                UIShareZhandoujieshu share = UIShareZhandoujieshu.Create();
                share.curLadder = ProtoItemManager.getIItem<ILadder>(_result.curLadderShortId);
                share.result = _result;
                share.iScene = LSBattleManager.iScene;
                share.Capture();
            };

            // The reward and honor icons are shown in a coroutine so the icons can appear one at a
            // time.
            StartCoroutine(DoAnim());
        }
        //显示战斗结算奖励
        public static void ShowReward(LSJiangli result, UILSZhandoujieshuJiangliInfo info, MonoBehaviour root)
        {
            // Hides all four reward blocks first, so only the block matching rewardType becomes
            // visible. Unhandled types leave all four hidden.
            info.huode.gameObject.SetActive(false);
            info.maxTime.SetActive(false);
            info.maxTxt.SetActive(false);
            info.baoxiang.gameObject.SetActive(false);
            switch (result.rewardType)
            {
                case RewardType.RewardBox://宝箱
                    IBox box = ProtoItemManager.getIItem<IBox>(result.rewardShortId);
                    // The box color is used as an index into baoxiangList. Colors outside the
                    // array show no box.
                    if (box != null && box.color >= 0 && box.color < info.baoxiangList.Length)
                    {
                        info.baoxiang.gameObject.SetActive(true);
                        info.baoxiangList[box.color].SetActive(true);
                    }
                    break;
                case RewardType.RewardFullBox://宝箱满
                    info.maxTime.SetActive(true);
                    // Without a profile, the countdown starts from a fixed value instead of the
                    // last box cooldown.
                    if (UserManager.GetUserProfile() != null)
                    {
                        info.maxTimeTime.SetRestTimeAnim(UIFightMode.getLastboxCDTime(), root);
                    }
                    else
                    {
                        info.maxTimeTime.SetRestTimeAnim(3700, root);
                    }

                    break;
                case RewardType.RewardGold://金币结算
                case RewardType.RewardDiamond://钻石结算
                case RewardType.RewardCup://荣誉点结算
                case RewardType.RewardItem:
                    info.huode.gameObject.SetActive(true);
                    // Gold, diamond and cup use fixed icons. An item uses its own icon when found;
                    // otherwise the sprite keeps its previous name.
                    if (result.rewardType == RewardType.RewardGold)
                    {
                        info.huodeSprite.spriteName = "zy_jinbi";
                    }
                    else if (result.rewardType == RewardType.RewardDiamond)
                    {
                        info.huodeSprite.spriteName = "zy_zuanshi";
                    }
                    else if (result.rewardType == RewardType.RewardCup)
                    {
                        info.huodeSprite.spriteName = "zy_xunzhang";
                    }
                    else if (result.rewardType == RewardType.RewardItem)
                    {
                        IItem item = ProtoItemManager.getIItem<IItem>(result.rewardShortId);
                        if (item != null)
                        {
                            info.huodeSprite.spriteName = item.icon;
                        }
                    }

                    info.huodeCount.SetNum("+{0:#}", result.rewardCount);
                    info.huode.Reposition();
                    break;
                case RewardType.RewardFullGold://达到满金币上线结算
                    info.maxTxt.SetActive(true);
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Finds the controlled player's honor list and builds one hidden icon for each honor
        /// ProtoItemManager knows. After animTimeWait, it reveals the icons one by one,
        /// animTimeHonorIcon apart, with a sound. The reveal loop shows child i of the template's
        /// parent, relying on the icons being that parent's first children in creation order.
        /// </summary>
        IEnumerator DoAnim()
        {
            //显示奖励
            ShowReward(_result, _info.jiangliInfo, this);
            //显示荣誉勋章
            List<SCBattleResult.HonorReward> myrewards = null;
            for (int i = 0; i < _result.sBatInfo.Count; i++)
            {
                if(_result.sBatInfo[i].uid== _groupCtrlInCtrlUid)
                {
                    myrewards = _result.sBatInfo[i].honorRewardData;
                    break;
                }
            }
            int count = myrewards.Count;
            List<SCBattleResult.HonorReward> rewards = new List<SCBattleResult.HonorReward>(count);
            for (int i = 0; i < count; i++)
            {
                SCBattleResult.HonorReward reward = myrewards[i];
                IBattleHonor iHonor = ProtoItemManager.getIItem<IBattleHonor>(reward.shortId);
                if (iHonor != null)
                {
                    rewards.Add(reward);
                    // The first valid honor reuses the transUnit template and later ones are
                    // copies under the same parent. Unknown honors are skipped and take no slot.
                    Transform item = rewards.Count == 1 ? _info.transUnit : Pools.InstantiateUI(_info.transUnit, _info.transUnit.parent);
                    item.gameObject.SetActive(false);
                    Transform transIcon = item.Find("icon");
                    transIcon.GetComponent<UISprite>().spriteName = iHonor.icon;
                    // The tip is visible only while the icon is held. The lambda captures iHonor
                    // and transIcon declared inside the loop, so each icon shows its own
                    // description.
                    UIEventListener.Get(transIcon.gameObject, true).onPress = (go, isPress) =>
                     {
                         ShowTip(isPress, _info.tipWidget, LSData.Local(iHonor.description), transIcon.transform, _info.tipText);
                     };
                }
            }
            _info.gridChengjiu.Reposition();

            yield return new WaitForSeconds(_info.animTimeWait);
            float labeTime = _info.animTimeLabel;
            WaitForSeconds wait = new WaitForSeconds(_info.animTimeHonorIcon);

            for (int i = 0; i < rewards.Count; i++)
            {
                _info.transUnit.parent.GetChild(i).gameObject.SetActive(true);
                Pools.SpawnSound(BattleLSScene.sound_zd_rongyu);
                yield return wait;
            }
            yield break;
        }

        /// <summary>
        /// _hasShow makes the chain start only once; later clicks do nothing. The screen hides
        /// right away while the chained callbacks run later.
        /// </summary>
        void ShowNext(GameObject go)
        {
            if (_hasShow)
            {
            }
            else
            {
                ShowBaoxiangdonghua(_result, (a)=> {
                    ShowDuanweishengji(() => {
                        ShowZhanliyilan();
                    });
                });

                Hide();

                _hasShow = true;
            }
        }

        /// <summary>
        /// Plays the box-opening animation only with a profile, a box reward that resolves, and a
        /// non-empty reward list. In that case it calls nextAction after the animation hides and
        /// returns true. Otherwise it calls nextAction at once and returns false, which lets
        /// callers decide whether to hide.
        /// </summary>
        public static bool ShowBaoxiangdonghua(LSJiangli jiangli, Action<LSJiangli> nextAction)
        {
            IBox iBox = jiangli.rewardType == RewardType.RewardBox ?
                ProtoItemManager.getIItem<IBox>(jiangli.rewardShortId) : null;
            if (UserManager.GetUserProfile() != null && iBox != null && jiangli.boxRewardList.Count > 0)
            {
                UIOpenboxAnim ctrl = UIOpenboxAnim.Create(jiangli.boxRewardList, (BoxColor)iBox.color);
                ctrl.onAnimHideFinish = () =>
                {
                    nextAction(jiangli);
                };
                ctrl.Show();
                return true;
            }
            else
            {
                nextAction(jiangli);
                return false;
            }
        }

        void ShowDuanweishengji(Action nextAction)
        {
            Debugger.Log(string.Format("star: {0} => {1}, ladder: {2} => {3}",
              _result.lastStar, _result.curStar, _result.lastLadderShortId, _result.curLadderShortId));
            ProtoItemManager.TryGetIItem<ILadder>(_result.lastLadderShortId, out ILadder lastLadder);
            ProtoItemManager.TryGetIItem<ILadder>(_result.curLadderShortId, out ILadder curLadder);

            UILSDuanweishengji duanwei = UILSDuanweishengji.Create(_result.lastStar,
                _result.curStar, lastLadder, curLadder);
            // Create may return null. The chain then continues straight to the stats panel.
            if (duanwei != null)
            {
                duanwei.onAnimHideFinish = nextAction;
                duanwei.Show();
            }
            else
            {
                nextAction();
            }
        }

        void ShowZhanliyilan()
        {
            // Team mode gets the team stats panel; every other fight type gets the individual one.
            if (LSBattleManager.fightType == CSReqFight.Type.TeamMode)
            {
                UILSZhanliyilanTuanzhan ctrl = UILSZhanliyilanTuanzhan.Create();
                ctrl.result = _result;
                ctrl.Show();
            }
            else
            {
                UILSZhanliyilanNinde ctrl = UILSZhanliyilanNinde.Create();
                ctrl.result = _result;
                ctrl.Show();
            }
        }

        /// <summary>
        /// Converts the target's world position into the tip's parent space and clamps x so the
        /// centered tip stays 20 units inside each half-screen edge. It then raises the tip by its
        /// height plus 20. For example, with screenWidthHalf 640, width 200 and pos.x -600, the
        /// left check gives x = -640 + 20 + 100 = -520.
        /// </summary>
        public static void ShowTip(bool isPress, UIWidget tipWidget, string description, Transform transPos, UILabel tipText)
        {
            tipWidget.gameObject.SetActive(isPress);
            if (isPress)
            {
                tipText.text = description;
                int offset = tipWidget.width / 2;
                Vector3 pos = transPos.TransformPoint(Vector3.zero);
                pos = tipWidget.transform.parent.InverseTransformPoint(pos);
                if (pos.x - offset < -UI.screenWidthHalf)
                {
                    pos.x = -UI.screenWidthHalf + 20 + offset;
                }
                // If the tip is wider than the screen, both checks apply and this right-edge clamp
                // wins because it runs second.
                if (pos.x + offset > UI.screenWidthHalf)
                {
                    pos.x = UI.screenWidthHalf - 20 - offset;
                }
                pos.y = pos.y + tipWidget.height + 20;
                tipWidget.transform.localPosition = pos;
            }
        }
    }
}

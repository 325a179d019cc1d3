/*
 * Shows another player's profile on three pages: basic info with like and follow buttons, battle
 * statistics with per-season ladder history, and a task list. ViewDidLoad wires the tab bars and
 * buttons, fills every page from the UserProfile built in Create, shows the first page, and
 * requests a location that is written in when it arrives. Like and follow replies change the
 * profile's counters locally and call UpdateCallback, which redraws the counts and button states.
 * Season history rows are built only on the first UpdateBattlerecordSessionScroll call; later
 * calls just switch which list is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using msgmodel;
using System;
using obneto.game.tcp.pro;

namespace obneto.game
{
	public class UIPlayerInfo : UICtrl
	{
		/// <summary>
		/// The last page index applied through UpdateCenter. It starts at -1 so the first tab event
		/// always takes effect.
		/// </summary>
		private int _lastType = -1;
		public UserProfile user;
		/// <summary>
		/// Page indices read by UpdateActiveStat: 0 shows xinxi, 1 shows zhanji and 2 shows
		/// chengjiu.
		/// </summary>
		const int Type_Info=0;
		const int Type_Task=1;
		const int Type_Battleinfo=2;
		const int Type_Photo=3;
	
		private GameObject xinxi;
		private GameObject zhanji;
		private GameObject chengjiu;

		UITag uiToptag;
		UITag battleSessiontag;

		/// <summary>
		/// Whether the local player has already liked this profile. It chooses the like button
		/// sprite and is set true after a like reply.
		/// </summary>
		public bool hasLike;

		private static Dictionary<string, string> bundleNamesDic = null;

		public UIPlayerInfo ()
		{
		}

		/// <summary>
		/// Wraps the given User in a UserProfile, which every page and button callback reads
		/// through ui.user.
		/// </summary>
		public static UIPlayerInfo Create (User user, bool hasLike)
		{
			var ui = UICtrl.Create<UIPlayerInfo> ("ui/friend/ui_haoyouxinxi");
			ui.user = new UserProfile(user);
			ui.hasLike = hasLike;
			return ui;
		}

		public override void ViewDidLoad ()
		{
			xinxi = Find ("center/anim_center/xinxi").gameObject;
			zhanji = Find ("center/anim_center/zhanji").gameObject;
			chengjiu = Find ("center/anim_center/chengjiu").gameObject;

			InitButtons ();
			InitInfos ();
			// Starts on the info page. UpdateActiveStat is called directly, so _lastType stays -1.
			UpdateActiveStat (Type_Info);

			new GPSManager().GetGPS(this.user,
				            (string locationS)=>{
								// The Unity bool test skips the update when this view was
								// destroyed before the location callback fires.
								if (this)
				                {
                                    xinxi.transform.Find("dingwei/txt").GetComponent<UILabel>().text = locationS;
								}
			                });
		}

        private void InitInfos()
        {
            UpdateInfoLable();
            UpdateBattleLable();
            UpdateTaskLable();
        }

		private void InitButtons ()
		{
			var tabList = new List<GameObject> ();
			tabList.Add (this.Find ("center/anim_center/toptag/anniu_xinxi").gameObject);
			tabList.Add (this.Find ("center/anim_center/toptag/anniu_zhanji").gameObject);
			tabList.Add (this.Find ("center/anim_center/toptag/anniu_chengjiu").gameObject);
			
			uiToptag = UITag.CreatTag (tabList, 
										new Color32 (210, 210, 210, 255),
										new Color32 (84, 20, 28, 155),
										new Color32 (255, 255, 255, 60),
										new Color32 (254, 207, 28, 255),
										null,
										null,
										0,
										selectIndex => {
											UpdateCenter (selectIndex);
										});
            tabList = new List<GameObject>();
            tabList.Add(zhanji.transform.Find("tag_zhanji/anniu_saiji_geren").gameObject);
            tabList.Add(zhanji.transform.Find("tag_zhanji/anniu_saiji_tuandui").gameObject);

            // The selected index goes to UpdateBattlerecordSessionScroll, where 0 shows the
            // individual season list and 1 shows the team list.
            battleSessiontag = UITag.CreatTag(tabList,
                                        new Color32(210, 210, 210, 79),
                                        new Color32(210, 210, 210, 255),
                                        new Color32(229, 203, 187, 40),
                                        new Color32(229, 203, 187, 100),
                                        null,
                                        null,
                                        0,
                                        selectIndex =>
                                        {
                                            UpdateBattlerecordSessionScroll(selectIndex);
                                        });

			// The like, unfollow and follow buttons all target this profile's player_guid. Each
			// success handler edits the local counters and then redraws through UpdateCallback
			// instead of reloading the profile.
			ButtonMsgSub.InitBMSButton (xinxi.transform.Find ("anniu_zan").gameObject,
			                         user.player_guid, 
									SCRequest.LIKE,
			                         (ProtoBuf.IExtensible scPB) => {
										SCLike lk = (SCLike)scPB;
										user.likesNum ++;
										hasLike = true;
										UpdateCallback(this.user.user);
			                         },
			                         null);
			ButtonMsgSub.InitBMSButton (xinxi.transform.Find ("anniu_yiguanzhu").gameObject,
			                         user.player_guid, 
									SCRequest.UN_FOLLOW,
			                         (ProtoBuf.IExtensible scPB) => {
					// Unfollow lowers the fan count by one. Which follow button is shown is
					// decided in UpdateCallback from the local player's profile, not from this
					// counter.
					user.fansNum--;
					UpdateCallback(this.user.user);
			                         },
			                         null);

			ButtonMsgSub.InitBMSButton (xinxi.transform.Find ("anniu_guanzhu").gameObject,
			                         user.player_guid, 
									SCRequest.FOLLOW,
			                         (ProtoBuf.IExtensible scPB) => {
					user.fansNum++;
					UpdateCallback(this.user.user);
			                         },
			                         null);
			
			UIEventListener.Get(this.Find ("topLeft/topLeft/an_fanhui").gameObject).onClick = ButtonCloseClick;
		}
		
		private void UpdateCenter (int type)
		{
			// Repeated clicks on the current tab are ignored.
			if (_lastType != type) {
				UpdateActiveStat(type);
				_lastType = type;
			}
		}
		
		private void UpdateActiveStat (int type)
		{
			this.xinxi.SetActive (type == Type_Info);
			this.zhanji.SetActive (type == Type_Task);
			this.chengjiu.SetActive (type == Type_Battleinfo);
		}
		
		private void UpdateLocationText(string text)
		{
			// Empty or null text leaves the existing location label unchanged.
			if (!string.IsNullOrEmpty (text)) {
				xinxi.transform.Find ("dingwei/txt").GetComponent<UILabel> ().text = text;
			}
		}
		
		private void UpdateTaskLable()
		{
			var tasks = user.tasks;
			var grid = chengjiu.transform.Find("scrollview/scrollview/grid").GetComponent<UIGrid>();
			var temp = grid.transform.Find("item");
			
			// Only tasks with a requireTask get a row. That row shows the required task's name,
			// icon and level rather than the task's own.
			for (var i = 0; i < tasks.Count; i++) {
				var task = tasks[i];
				var itask = ProtoItemManager.getIItem<obneto.game.model.ITask>(task.itemId);
				if (string.IsNullOrEmpty(itask.requireTask)) {
					continue;
				}
				var itaskFather = ProtoItemManager.getIItem<obneto.game.model.ITask>(itask.requireTask);
				var child =  Pools.InstantiateUI(temp, grid.transform);
				child.gameObject.SetActive(true);
				child.Find("name").GetComponent<UILabel>().text = LanguageUtil.GetText(itaskFather.name);
				child.Find("icon").GetComponent<UISprite>().spriteName = itaskFather.icon;
				
				// Stars are numbered from 1, so a level of 3 turns on star1 to star3. The star
				// grid is then repositioned.
				for(var j = 1; j <= itaskFather.level; j++)
				{
					child.Find("star/star"+j).gameObject.SetActive(true);
				}
				child.Find("star").GetComponent<UIGrid>().Reposition();
			}
			// The template row is hidden after cloning so it never shows as a task.
			temp.gameObject.SetActive(false);
			grid.Reposition();
		}
		
		private void UpdateBattleLable()
		{
			var t = zhanji.transform;
			var ladder = ProtoItemManager.getIItem<obneto.game.model.ILadder>(user.ladderId);
			LadderInfoLogic.InitLadderLabel(t.Find("duanweitext/duanwei").gameObject, ladder, LadderInfoLogic.Show_Level, 0);
			// Integer division truncates the percentage: 2 wins of 3 matches gives 200 / 3 = 66. A
			// player with no matches gets 0 instead of a division by zero.
			var winRate = user.pvpTimes == 0 ? 0 : (user.pvpWins * 100 / user.pvpTimes);
			t.Find("duizhantext/duizhannum").GetComponent<UILabel>().text = string.Format("{0}({1}:{2}%)", user.pvpTimes, LanguageUtil.GetText("胜率"), winRate);
			t.Find("guanjuntext/guanjunnum").GetComponent<UILabel>().text = string.Format("{0}", user.pvpChampions);
			t.Find("zongmieditext/zongmiedinum").GetComponent<UILabel>().text = string.Format("{0}", user.pvpKilledUsers);
			t.Find("zongbinglitext/zongbinglinum").GetComponent<UILabel>().text = string.Format("{0}", user.pvpAccPoints);
			
			ladder = ProtoItemManager.getIItem<obneto.game.model.ILadder>(user.GroupLadderId);
			LadderInfoLogic.InitLadderLabel(t.Find("teamduanweitext/teamduanwei").gameObject, ladder, LadderInfoLogic.Show_Level, 0);
			var unit = ProtoItemManager.getIItem<obneto.game.model.IUnit>(user.usualSoldierId);
			// A missing usual soldier falls back to a fixed localized placeholder text.
			if (unit != null)
			{
				t.Find("zuiaibingtext/zuiaibingzhong").GetComponent<UILabel>().text = string.Format("{0}", LanguageUtil.GetText(unit.name));
			}
			else
			{
				t.Find("zuiaibingtext/zuiaibingzhong").GetComponent<UILabel>().text = string.Format("{0}", LanguageUtil.GetText("无"));
			}
			
			t.Find("lianguantext/lianguannum").GetComponent<UILabel>().text = string.Format("{0}", user.maxPvpStraightNum);
			t.Find("zuigaomieditext/zuigaomiedinum").GetComponent<UILabel>().text = string.Format("{0}", user.maxPvpKilledUsers);
			t.Find("zuigaobinglitext/zuigaobinglinum").GetComponent<UILabel>().text = string.Format("{0}", user.maxPvpPoints);
			
			t.Find("taoshachangcitext/zongbinglinum").GetComponent<UILabel>().text = string.Format("{0}", user.survivalModeTimes);
			t.Find("chijichangcitext/zuigaobinglinum").GetComponent<UILabel>().text = string.Format("{0}", user.eatChickenTimes);
            // Builds both season lists on this first call and shows the individual list (index 0).
            UpdateBattlerecordSessionScroll(0);
		}

        /// <summary>
        /// Roots of the individual and team season lists. Both stay null until the first
        /// UpdateBattlerecordSessionScroll call fills them.
        /// </summary>
        Transform battleAloneRecordSessionScroll;
        Transform battleTeamRecordSessionScroll;
        private void UpdateBattlerecordSessionScroll(int index)
        {
            var t = zhanji.transform;
            // The lists are filled only once. Later tab switches skip this block and only toggle
            // visibility, so profile changes after the first build are not shown here.
            if (battleTeamRecordSessionScroll == null ||
                battleAloneRecordSessionScroll == null)
            {
           
                // 个人
                battleAloneRecordSessionScroll = t.Find("scrollview_geren");
                var aloneSessionGrid = battleAloneRecordSessionScroll.Find("scrollview/grid").GetComponent<UIGrid>();
                var aloneSessionTemp = battleAloneRecordSessionScroll.Find("scrollview/grid/item");
                var seasons = user.seasons;
                // 排序
                seasons.Sort((x, y) =>
                {
                    // Negating CompareTo sorts by descending uid, newest season first: uids 1, 3,
                    // 2 come out as 3, 2, 1. The sort reorders user.seasons itself.
                    return -x.uid.CompareTo(y.uid);
                });
                for (var i = 0; i < seasons.Count; i++)
                {
                    var child = Pools.InstantiateUI(aloneSessionTemp, aloneSessionGrid.transform);
                    var historyseason = seasons[i];
                    var ladder = ProtoItemManager.getIItem<obneto.game.model.ILadder>(historyseason.ladderId);
                    // Each row shows the ladder name and level with the season's star count,
                    // titled with a localized season format filled from uid.
                    LadderInfoLogic.InitLadderLabel(child.gameObject, ladder,
                        LadderInfoLogic.Show_Name_And_Level, historyseason.ladderStar, null, LanguageUtil.GetFormatText("第{0}赛季", historyseason.uid + string.Empty));

                    child.gameObject.SetActive(true);
                }
                aloneSessionTemp.gameObject.SetActive(false);
                aloneSessionGrid.Reposition();
                // Resets the scroll view after repositioning so its position matches the new grid
                // contents.
                battleAloneRecordSessionScroll.Find("scrollview").gameObject.GetComponent<UIScrollView>().ResetPosition();

                // 战队
                battleTeamRecordSessionScroll = t.Find("scrollview_tuanzhan");
                
                var teamSessionGrid = battleTeamRecordSessionScroll.Find("scrollview/grid").GetComponent<UIGrid>();
                var teamSessionTemp = battleTeamRecordSessionScroll.Find("scrollview/grid/item");
                var teamSeasons = user.groupSeasons;
                // 排序
                teamSeasons.Sort((x, y) =>
                {
                    return -x.uid.CompareTo(y.uid);
                });
                for (var i = 0; i < teamSeasons.Count; i++)
                {
                    var child = Pools.InstantiateUI(teamSessionTemp, teamSessionGrid.transform);
                    var historyseason = teamSeasons[i];
					var ladder = ProtoItemManager.getIItem<obneto.game.model.ILadder>(historyseason.ladderId);
                    LadderInfoLogic.InitLadderLabel(child.gameObject, ladder,
                        LadderInfoLogic.Show_Name_And_Level, historyseason.ladderStar, null, LanguageUtil.GetFormatText("第{0}赛季", historyseason.uid + string.Empty));
                    child.gameObject.SetActive(true);
                }
                teamSessionTemp.gameObject.SetActive(false);
                teamSessionGrid.Reposition();
                battleTeamRecordSessionScroll.Find("scrollview").gameObject.GetComponent<UIScrollView>().ResetPosition();
            }
            // Any index other than 0 or 1 hides both lists.
            battleTeamRecordSessionScroll.gameObject.SetActive(index == 1);
            battleAloneRecordSessionScroll.gameObject.SetActive(index == 0);
        }

        private void UpdateInfoLable()
        {
            var t = xinxi.transform;
			t.Find("touxiang").GetComponent<UISprite>().spriteName = this.user.header;
			t.Find ("touxiang/xingbie").GetComponent<UISprite> ().spriteName = UISelfInfoEdit.GetSexIcon (this.user.sex);
			t.Find ("name").GetComponent<UILabel> ().text = this.user.name;
			// Counts and follow/like buttons are drawn by UpdateCallback, so the same code also
			// refreshes them after button replies.
			this.UpdateCallback();
			t.Find ("jieshao").GetComponent<UILabel> ().text = this.user.description;
			var ladder = ProtoItemManager.getIItem<obneto.game.model.ILadder>(user.ladderId);
			// The individual and team ladders are both drawn with level and stars, using
			// ladderStar and GroupLadderStar respectively.
			LadderInfoLogic.InitLadderLabel(t.Find("duanwei/ziyou/duanwei").gameObject, ladder, LadderInfoLogic.Show_Level_Star, user.ladderStar);
			ladder = ProtoItemManager.getIItem<obneto.game.model.ILadder>(user.GroupLadderId);
			LadderInfoLogic.InitLadderLabel(t.Find("duanwei/tuanzhan/duanwei").gameObject, ladder, LadderInfoLogic.Show_Level_Star, user.GroupLadderStar);
		}
		
		/// <summary>
		/// Redraws likes, follows and fans from this.user. Exactly one of the two follow buttons is
		/// shown, chosen by whether the local player's profile follows player_guid.
		/// </summary>
		private void UpdateCallback(User u = null)
		{
			var t = xinxi.transform;
			t.Find ("zanshu").GetComponent<UILabel> ().text = this.user.likesNum + string.Empty;
			t.Find ("guanzhu/shu").GetComponent<UILabel> ().text = this.user.followsNum + string.Empty;
			t.Find ("fensi/shu").GetComponent<UILabel> ().text = this.user.fansNum + string.Empty;

			var selfProfile = UserManager.GetUserProfile();

			var isFollow = UIFriend.HasFollow(selfProfile, this.user.player_guid);
			t.Find ("anniu_yiguanzhu").gameObject.SetActive (isFollow);
			t.Find ("anniu_guanzhu").gameObject.SetActive (!isFollow);
			var likeButton = t.Find ("anniu_zan").gameObject;
			if (this.hasLike) {
				likeButton.GetComponent<UISprite> ().spriteName = "tb_zan";
			} else {
				likeButton.GetComponent<UISprite> ().spriteName = "tb_zan_ban";
			}
		}
		
		void ButtonCloseClick (GameObject go)
		{
			this.Hide ();
		}
	}
}

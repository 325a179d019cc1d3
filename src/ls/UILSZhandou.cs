/*
 * Runs the in-battle HUD for lockstep fights. ViewDidLoad subscribes to LSBattleManager group
 * events, sizes the minimap and builds the panel that fits the fight type. Score and live-count
 * labels then refresh when groups are added, removed, killed or change score. LateUpdate redraws
 * minimap dots and the edge arrows that point at the leading group or at teammates. Between
 * StartTick and StopTick, Update redraws the timer and ping icon at most twice a second. Kill
 * banners, tips, overlays and team shouts run as coroutines or pooled objects, and most of them
 * are skipped while SetVisible(false) is in effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using Lockstep;
using obneto.game.model;

namespace obneto.game.ls
{
	public class UILSZhandou : UICtrl<UILSZhandouCom>
	{
		public static UILSZhandou Create(){
			return UICtrl.Create<UILSZhandou>(BattleLSScene.ui_zhandou);
		}
		/// <summary>
		/// Caches the scene, UI and logic objects from Manager. This has to happen before
		/// ViewDidLoad, which reads _scene.camera.
		/// </summary>
		public override void OnCtor(string path)
		{
			base.OnCtor (path);
			base.name = "ui_zhandou";
			this.swallowTouch = false;
			_scene = Manager.GetScene<BattleLSScene>();
			_ui = Manager.GetUI<BattleLSUI>();
			_logic = Manager.GetLogic<BattleLSLogic>();
		}

		#region 内部变量

		private BattleLSScene _scene;
		private BattleLSUI _ui;
		private BattleLSLogic _logic;
		/// <summary>
		/// Minimap pixels per battle-map unit. For example, a map_bg 512 pixels wide over a map 256
		/// units wide gives 2, so a group at pos2d (10,5) is drawn at (20,10).
		/// </summary>
		private float _mapDistanceScale;

		private Transform _mapNode;
		/// <summary>
		/// Holds one MapNode per group. LateUpdate creates them lazily and OnGroupRemove despawns
		/// them.
		/// </summary>
		private Dictionary<GroupCtrl, MapNode> _cacheGroups = new Dictionary<GroupCtrl, MapNode>();

		private UILabel _labelTime;
		/// <summary>
		/// Starts at -1 so that the first UpdateTime call always differs from it and draws the
		/// label.
		/// </summary>
		private int _lastLeftTime = -1;
		private System.Text.StringBuilder _sb = new System.Text.StringBuilder(5);

		List<GameObject> _heroTypeSeqBg;
		List<UISprite> _heroTypeSeqSprite;
		private Transform _bingzhong;
		private Transform _jiantou;
		/// <summary>
		/// The half extents and half diagonal of tipWidget give UpdateJiantou the rectangle whose
		/// border the arrows slide along.
		/// </summary>
		private float _jiantouWidgetWidthHalf;
		private float _jiantouWidgetHeightHalf;
		private float _jiantouWidgetDistance;

		private Animation _peibingAnim;
		private UILabel _peibingLabel;

		private List<ScoreNode> _scoreNodes = new List<ScoreNode>();
		private Transform _biaoqingChuxian;
		private Transform _biaoqing;
		private List<GameObject> _biaoqingList;
		public const int BiaoqingCount = 4;

		private LSCameraFollow _cameraFollow;

		private LSBattleManager _manager;
		private UILSZhenxing _zhenxing;
		private GameObject _zhenxingGo;
		private UILabel _nodeLiveLabel;
		private GameObject _lastWifi;

		/// <summary>
		/// Remembers the last position of the controlled group, so arrows still have an origin
		/// after groupCtrlInCtrl becomes null.
		/// </summary>
		private Vector3 _lastCtrlPos;

		private bool _updateTime;

		/// <summary>
		/// Keeps the running kill-banner coroutine so that a newer banner can stop it.
		/// </summary>
		private IEnumerator _DoShowKillMsg;
		private KillMsgShow _killMsg;
		private UILSMessageCom _msgCom;
		private WaitForSeconds _killMsgsWait = new WaitForSeconds(3);
		/// <summary>
		/// The realtime value after which Update may call UpdateTime again.
		/// </summary>
		private float _updateTimeNext;
		#endregion

		public UILSZhenxing zhenxing{ get { return _zhenxing; }}

		#region MonoBehaviour
		/// <summary>
		/// ViewDidLoad ends with UpdateScore, UpdateLiveCount and InitHanhua, so the panels show
		/// groups that already exist before any event arrives.
		/// </summary>
		public override void ViewDidLoad(){
			_manager = LSBattleManager.instance;
			_manager.onGroupAdd += OnGroupAdd;
			_manager.onGroupRemove += OnGroupRemove;
			_manager.onGroupScoreChange += OnGroupScoreChange;
			_manager.onGroupBeKill += OnGroupBeKill;

			_cameraFollow = _scene.camera.GetComponent<LSCameraFollow>();

			// Debug buttons appear only in the BATTLELS scene when their setting is on. The
			// chonglai button reloads in Normal and Replay battles and leaves in every other
			// battle type.
			if(LSSetting.Debug || LSSetting.DebugButtonChonglai || LSSetting.DebugButtonFuhuo)
			{
				if(Manager.curType == SceneType.BATTLELS)
				{
					if(LSSetting.Debug || LSSetting.DebugButtonChonglai)
					{
						Find("rightTop/chonglai").gameObject.SetActive(true);
						if(LSBattleManager.curType == LSBattleType.Normal || LSBattleManager.curType == LSBattleType.Replay)
						{
							Find("rightTop/chonglai").GetChild(0).GetComponent<UILabel>().text = "重来";
							UIEventListener.Get(Find("rightTop/chonglai").gameObject).onClick = obj => 
							{
								LSBattleManager.Reload();
							};
						}
						else
						{
							Find("rightTop/chonglai").GetChild(0).GetComponent<UILabel>().text = "离开";
							UIEventListener.Get(Find("rightTop/chonglai").gameObject).onClick = obj => 
							{
								LSBattleManager.Leave(true);
							};
						}
					}

					if(LSSetting.Debug || LSSetting.DebugButtonFuhuo)
					{
						Find("rightTop/fuhuo").gameObject.SetActive(true);
						UIEventListener.Get(Find("rightTop/fuhuo").gameObject).onClick = obj => 
						{
							var manager = LSBattleManager.instance;
							manager.SendRevive(manager.groupCtrlInCtrl, false);
						};
					}

					if(LSSetting.Debug)
					{
						Find("rightTop/huifang").gameObject.SetActive(true);
						UIEventListener.Get(Find("rightTop/huifang").gameObject).onClick = obj => 
						{
							LSBattleManager.Replay();
						};
					}
				}
			}

			if(Const.IsReview)
			{
				Find("rightTop/tuichu").gameObject.SetActive(true);
				UIEventListener.Get(Find("rightTop/tuichu").gameObject).onClick = obj => 
				{
					LSBattleManager.Leave(true);
				};
			}

			_mapNode = _info.map_node;
			// MakePixelPerfect sizes the widget from the loaded sprite, so the width read on the
			// next line is the texture's own width, and the scale is derived from it.
			Async.SetIconSync(_info.map_bg, "bg_map/" + LSBattleManager.iScene.mapView);
			_info.map_bg.MakePixelPerfect();
			var mapWidth = _info.map_bg.width;
			var lsMapWidth = FixedMath.ToFloat(LSBattleManager.iScene.mapWidth);
			_mapDistanceScale = mapWidth / lsMapWidth;
			var type = LSBattleManager.fightType;
			// Both panels are hidden first, then one is enabled per fight type. Survival gets the
			// live counter and sets _nodeLiveLabel, which UpdateLiveCount needs. Team gets the
			// team panel. Every other type gets the score panel and fills _scoreNodes, which the
			// solo branch of UpdateScore reads.
			LSUtility.SetActiveIfNot(_info.nodeScorePanel, false);
			LSUtility.SetActiveIfNot(_info.nodeLiveCount, false);
			if(type == msgmodel.CSReqFight.Type.SurvivalMode)
			{
				LSUtility.SetActiveIfNot(_info.nodeLiveCount, true);
				_nodeLiveLabel = _info.nodeLiveLabel;
			}
			else if(type == msgmodel.CSReqFight.Type.TeamMode)
			{
				LSUtility.SetActiveIfNot(_info.nodeTeamPanel, true);
			}
			else
			{
				LSUtility.SetActiveIfNot(_info.nodeScorePanel, true);

				for(int i =0;i< _info.nodeScorePanelNode.Length;i++)
				{
					_scoreNodes.Add(_info.nodeScorePanelNode[i]);
				}
			}

			_labelTime = Find<UILabel>("top/time");
			_labelTime.gameObject.SetActive(false);

			_heroTypeSeqBg = new List<GameObject>();
			_heroTypeSeqSprite = new List<UISprite>();
			_bingzhong = Find("bottom/bingzhong");
			_bingzhong.gameObject.SetActive(false);

			UIWidget widget = _info.tipWidget;
			_jiantouWidgetWidthHalf = widget.width * 0.5f;
			_jiantouWidgetHeightHalf = widget.height * 0.5f;
			// For example, a 200×100 widget gives half sizes 100 and 50 and a distance of √12500 ≈
			// 111.8.
			_jiantouWidgetDistance = Mathf.Sqrt(_jiantouWidgetHeightHalf * _jiantouWidgetHeightHalf + _jiantouWidgetWidthHalf * _jiantouWidgetWidthHalf);
			// Only SoloMode gets the leader arrow. In other modes _jiantou stays null and
			// LateUpdate skips it.
			if(LSBattleManager.fightType == msgmodel.CSReqFight.Type.SoloMode)
			{
				_jiantou = _info.tipGuowang;
				_jiantou.gameObject.SetActive(false);
			}

			Transform biaoqing = Find("bottomRight/biaoqing");
			biaoqing.gameObject.SetActive(false);

			_biaoqing = biaoqing;
			UIEventListener.Get(biaoqing.Find("button").gameObject).onClick = OnBiaoqingOpenClick;
			_biaoqingChuxian = biaoqing.Find("bq_chuxian");
			_biaoqingList = new List<GameObject>();
			// The buttons named bq_0 to bq_3 are stored in order, and their list position is the
			// index that SendEmoji later receives.
			for(var i =0;i<BiaoqingCount;i++)
			{
				GameObject go = _biaoqingChuxian.Find("bq_" + i).gameObject;
				UIEventListener.Get(go.gameObject).onClick = OnBiaoqingButtonClick;
				_biaoqingList.Add(go);
			}

			_peibingAnim = Find<Animation> ("peibing");
			_peibingLabel = _peibingAnim.transform.Find ("time (1)").GetComponent<UILabel> ();

			UILSZhenxingInfo zhenxingInfo = Find<UILSZhenxingInfo>("bottomRight/zhenxing");
			// UILSZhenxing is added at runtime to the touch object, and the whole block stays
			// hidden until SetZhenxingVisible(true) is called.
			UILSZhenxing zhenxing = zhenxingInfo.touch.AddComponent<UILSZhenxing> ();
			zhenxing.Init(this, zhenxingInfo);
			this._zhenxing = zhenxing;
			this._zhenxingGo = zhenxingInfo.gameObject;
			this._zhenxingGo.SetActive(false);


			// Guide battles hide every wifi icon. Otherwise goWifi[0] starts shown and is recorded
			// as _lastWifi, so UpdateTime can swap it out later.
			if(LSBattleManager.curType == LSBattleType.Guide)
			{
				for(var i =0;i<_info.goWifi.Length;i++)
				{
					LSUtility.SetActiveIfNot(_info.goWifi[i], false);
				}
			}
			else
			{
				for(var i =0;i<_info.goWifi.Length;i++)
				{
					if(i == 0)
					{
						_lastWifi = _info.goWifi[i];
						LSUtility.SetActiveIfNot(_lastWifi, true);
					}
					else
					{
						LSUtility.SetActiveIfNot(_info.goWifi[i], false);
					}
				}
			}

			UpdateScore();
			UpdateLiveCount();
			InitHanhua();
		}

		public void SetZhenxing(FormationType type)
		{
			_zhenxing.SetType(type);
		}

		public void SetOperateUIVisble(bool value)
		{
			SetZhenxingVisible(value);
			SetBiaoqingVisible(value);
		}

		public void SetZhenxingVisible(bool value)
		{
			// Unity's object-to-bool test is false for null or destroyed objects, so calls made
			// before ViewDidLoad do nothing.
			if(_zhenxingGo)
			{
				LSUtility.SetActiveIfNot(_zhenxingGo.gameObject, value);
			}
		}

		public void SetBiaoqingVisible(bool value)
		{
			if(_biaoqing)
			{
				LSUtility.SetActiveIfNot(_biaoqing.gameObject, value);
			}
		}

		public void SetJinengVisible(bool value)
		{
			LSUtility.SetActiveIfNot(_info.skillIcon.gameObject, value);
		}

		/// <summary>
		/// Each frame, every allocated group gets a dot whose style depends on its role, and arrows
		/// are then placed for the leader (solo) or for teammates (team mode).
		/// </summary>
		void LateUpdate(){
			var groups = _manager.groupCtrls;
			var ctrlPos = _lastCtrlPos;
			var groupCtrlInCtrl = _manager.groupCtrlInCtrl;
			bool isTeamMode = LSBattleManager.fightType == msgmodel.CSReqFight.Type.TeamMode;
			if(groupCtrlInCtrl != null)
			{
				ctrlPos = groupCtrlInCtrl.pos2d;
			}
			MapNode first = null;
			var players = this.GetSortPlayers();
			// The container is scanned up to PeakCount, and slots whose arrayAllocation flag is
			// false are skipped because they hold no group.
			for(var i =0;i<groups.PeakCount;i++)
			{
				if(groups.arrayAllocation[i] == false)
				{
					continue;
				}
				GroupCtrl group = groups[i];
				MapNode node;
				if(!_cacheGroups.TryGetValue(group, out node))
				{
					node = new MapNode(group, _info.mapPool, _info.mapNodePrefab.transform);
					_cacheGroups[group] = node;
				}

				// The branch order sets priority. Outside team mode the first sorted player is
				// marked First even if it is the controlled group. After that come self, team-mode
				// groups whose team num is 0, teammates, and finally groups in or out of the
				// camera.
				if(!isTeamMode && players.Count != 0 && players[0] == group)
				{
					node.SetType(MapNode.Type.First);
					first = node;
				}
				else if(groupCtrlInCtrl == group)
				{
					node.SetType(MapNode.Type.Self);
				}
				else if(isTeamMode && group.team.num == 0)
				{
					node.SetType(MapNode.Type.Visible);
				}
				else if(isTeamMode && groupCtrlInCtrl != null && group.team == groupCtrlInCtrl.team)
				{
					node.SetType(MapNode.Type.Auto);
				}
				else if(Pools.InCamera3Screen(group.pos3d))
				{
					node.SetType(MapNode.Type.InCamera);
				}
				else
				{
					node.SetType(MapNode.Type.OutCamera);
				}

				// A dot becomes invisible when it is OutCamera, has no heroes, or its captain is
				// missing or inactive. First and Visible dots use full alpha, and others follow
				// captain.alphaAnim. The position is set only while the dot is shown.
				if(node.type != MapNode.Type.OutCamera)
				{
					if(node.group.heroCount > 0)
					{
						HeroAgent captain = node.group.captain;
						if(captain && captain.IsActive)
						{
							if(node.type == MapNode.Type.First || node.type == MapNode.Type.Visible)
							{
								node.sprite.alpha = 1;
							}
							else
							{
								node.sprite.alpha = captain.alphaAnim;
							}
							node.node.localPosition = group.pos2d * _mapDistanceScale;
						}
						else
						{
							node.sprite.alpha = 0;
						}
					}
					else
					{
						node.sprite.alpha = 0;
					}
				}
				else
				{
					node.sprite.alpha = 0;
				}
			}
			_lastCtrlPos = ctrlPos;
			if(_jiantou)
			{
				if(first != null && first.group.isActive)
				{
					LSUtility.SetActiveIfNot(_jiantou.gameObject, true);
					UpdateJiantou(_jiantou, ctrlPos, first);
				}
				else
				{
					LSUtility.SetActiveIfNot(_jiantou.gameObject, false);
				}
			}

			// In team mode, arrows are made only for teammates that already have a MapNode from
			// the loop above. Each arrow is cloned once from tipDuiyou, tinted with the group
			// colour and kept on node.tipWidget.
			if(isTeamMode && groupCtrlInCtrl != null)
			{
				Team team = groupCtrlInCtrl.team;
				List<GroupCtrl> groupCtrls = team.groups;
				for(int i=0;i<groupCtrls.Count;i++)
				{
					var member = groupCtrls[i];

					if(member == groupCtrlInCtrl)
						continue;
					MapNode node;
					if(_cacheGroups.TryGetValue(groupCtrls[i], out node))
					{
						Transform jiantou = node.tipWidget;
						if(!jiantou)
						{
							jiantou = Pools.InstantiateUI(_info.tipDuiyou, _info.tipDuiyou.parent);
							XLUITools.ResetLocal(jiantou);
							jiantou.GetChild(0).GetComponent<UISprite>().color = node.group.GetColor();
							node.tipWidget = jiantou;
						}
						
						if(member.isActive)
						{
							LSUtility.SetActiveIfNot(jiantou.gameObject, true);
							UpdateJiantou(jiantou, ctrlPos, node);
						}
						else
						{
							LSUtility.SetActiveIfNot(jiantou.gameObject, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Places an arrow on the border of a tipWidget-sized rectangle centred on ctrlPos,
		/// pointing towards the followed group. It hides the arrow when the target is inactive or
		/// inside the InCamera11 test.
		/// </summary>
		void UpdateJiantou(Transform jiantou, Vector3 ctrlPos, MapNode followNode)
		{
			if(followNode != null)
			{
				if(followNode.group.isActive && !Pools.InCamera11(followNode.group.pos3d))
				{
					Vector3 offsetPos = followNode.group.pos2d - ctrlPos;
					bool enable = true;
					// This vector lies on the circle through the rectangle's corners, so one edge
					// test below matches unless the offset is zero or rounding lands just inside a
					// corner. Each branch condition also keeps its divisor non-zero.
					Vector3 pos = offsetPos.normalized * _jiantouWidgetDistance;
					//超出左右时
					if(pos.x >= _jiantouWidgetWidthHalf)
					{
						pos.x = _jiantouWidgetWidthHalf;
						// Worked example with half sizes 100×50 and an offset of (10,2): the
						// normalized vector scaled to 111.8 is about (109.6, 21.9). Its x is at
						// least 100, so pos becomes (100, 2/10·100) = (100, 20).
						pos.y = offsetPos.y / offsetPos.x * pos.x;
					}
					else if(pos.x <= -_jiantouWidgetWidthHalf)
					{
						pos.x = -_jiantouWidgetWidthHalf;
						pos.y = offsetPos.y / offsetPos.x * pos.x;
					}
					else if(pos.y >= _jiantouWidgetHeightHalf)
					{
						pos.y = _jiantouWidgetHeightHalf;
						pos.x = offsetPos.x / offsetPos.y * pos.y;
					}
					else if(pos.y <= -_jiantouWidgetHeightHalf)
					{
						pos.y = -_jiantouWidgetHeightHalf;
						pos.x = offsetPos.x / offsetPos.y * pos.y;
					}
					else
					{
						enable = false;
					}
					if(enable)
					{
						LSUtility.SetActiveIfNot(jiantou.gameObject, true);
						jiantou.localPosition = pos;
						// The angle subtracts 90° so that a sprite drawn pointing up turns to face
						// the offset. An offset of (0,10) gives atan2 = 90°, so the rotation is 0.
						jiantou.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(offsetPos.y, offsetPos.x) * Mathf.Rad2Deg - 90);
					}
					else
					{
						LSUtility.SetActiveIfNot(jiantou.gameObject, false);
					}
				}
				else
				{
					LSUtility.SetActiveIfNot(jiantou.gameObject, false);
				}
			}
			else
			{
				LSUtility.SetActiveIfNot(jiantou.gameObject, false);
			}

		}

		/// <summary>
		/// StartTick draws immediately instead of waiting for the next Update. StopTick draws once
		/// more before clearing the flag, so the final time is shown.
		/// </summary>
		public void StartTick()
		{
			_updateTime = true;
			UpdateTime();
		}

		public void StopTick()
		{
			UpdateTime();
			_updateTime = false;
		}

		void UpdateTime()
		{
			if (LSBattleManager.curParam == null)
				return;
			// Integer division gives whole seconds remaining. Everything below runs only when that
			// number changes, which includes the ping icon.
			var leftTime = LSBattleManager.leftFrame / LockstepManager.FrameRate;
			
			if (_lastLeftTime != leftTime) {
				if(LSBattleManager.iScene.typeEnum != ISceneType.Survival)
				{
					// For example, 125 seconds gives min 2 and sec 5, which the padding turns into
					// "02:05". Minutes of 100 or more print unpadded, such as "100:00".
					var min = leftTime / 60;
					var sec = leftTime % 60;
					
					_sb.Remove (0, _sb.Length);
					if (min <= 9) {
						_sb.Append ("0");
					}
					_sb.Append (min).Append (":");
					if (sec <= 9) {
						_sb.Append ("0");
					}
					_sb.Append (sec);
					string ts = _sb.ToString ();

					LSUtility.SetActiveIfNot(_labelTime.gameObject, true);
					_labelTime.text = ts;

					// In the last ten seconds, each new second restarts the countdown animation,
					// writes the number into every labelDaojishi and plays the countdown sound.
					if (leftTime <= 10) {
						_info.animDaojishi.gameObject.SetActive (true);
						_info.animDaojishi.Stop ();
						_info.animDaojishi.Play ();
						string text = leftTime.ToString ();
						for (int i = 0; i < _info.labelDaojishi.Length; i++) {
							_info.labelDaojishi [i].text = text;
						}
						Pools.SpawnSound (BattleLSScene.sound_daojishi, false);
					}
				}

				if (LSBattleManager.curType != LSBattleType.Guide) {
					int ping = obneto.game.tcp.pro.PingLogic.ping;
					GameObject wifiGo = null;
					// Ping thresholds: 100 or less selects goWifi[0], 101 to 200 selects
					// goWifi[1], and anything higher selects goWifi[2]. Only a change of icon
					// toggles objects.
					if (ping <= 100) {
						wifiGo = _info.goWifi [0];
					} else if (ping <= 200) {
						wifiGo = _info.goWifi [1];
					} else {
						wifiGo = _info.goWifi [2];
					}
					if (wifiGo != _lastWifi) {
						if (_lastWifi) {
							LSUtility.SetActiveIfNot (_lastWifi, false);
						}
						_lastWifi = wifiGo;
						if (_lastWifi) {
							LSUtility.SetActiveIfNot (_lastWifi, true);
						}
					}
				}

				_lastLeftTime = leftTime;
			}
		}

		public void ShowLeftOneMinutes()
		{
			if(!_visible){return;}
			StartCoroutine(this.DoShowLeftOneMinutes());
		}

		/// <summary>
		/// Shows the first localized message, waits two seconds on the cached WaitForSeconds, then
		/// shows the second through the same peibing animation.
		/// </summary>
		public IEnumerator DoShowLeftOneMinutes(){
			ShowMessage(LSData.Local("最后一分钟_提示语"));
			yield return _waitShowLeftOneMinutes;
			ShowMessage(LSData.Local("全员加速_提示语"));
		}

		WaitForSeconds _waitShowLeftOneMinutes = new WaitForSeconds( 2);

		public List<GroupCtrl> GetSortPlayers()
		{
			return _manager.groupCtrlsSorts;
		}

		private int _lastLiveCount = -1;
		/// <summary>
		/// Only Survival mode sets _nodeLiveLabel, so this does nothing in other modes. Counts
		/// below 10 are zero-padded, so 7 becomes "07". The label is rewritten only when the count
		/// changes.
		/// </summary>
		void UpdateLiveCount()
		{
			if(_nodeLiveLabel)
			{
				int groupCount = LSBattleManager.instance.groupCtrlLiveCount;
				if(_lastLiveCount != groupCount)
				{
					if(groupCount < 10)
					{
						StringBuilder sb = StringBuilderCache.Acquire();
						sb.Append("0").Append(groupCount);
						_nodeLiveLabel.text = StringBuilderCache.GetStringAndRelease(sb);
					}
					else
					{
						_nodeLiveLabel.text = groupCount.ToString();
					}
					_lastLiveCount = groupCount;
				}
			}
		}

		/// <summary>
		/// In each panel the last node is reserved for the controlled group and is hidden when
		/// there is none. Earlier nodes show the sorted teams or players in rank order, and unused
		/// nodes are hidden. Survival mode has no branch and shows nothing here.
		/// </summary>
		void UpdateScore()
		{
			var curGroup = _manager.groupCtrlInCtrl;
			var mode = LSBattleManager.fightType;
			if(mode == msgmodel.CSReqFight.Type.TeamMode)
			{
				List<Team> list = _manager.GetSortTeams();
				var teamNodes = _info.nodeTeamPanelNode;
				for(int i =0;i<teamNodes.Length;i++)
				{
					ScoreNode node = teamNodes[i];
					if(i == teamNodes.Length-1)
					{
						if(curGroup == null)
						{
							LSUtility.SetActiveIfNot(node.root.gameObject, false);
						}
						else
						{
							LSUtility.SetActiveIfNot(node.root.gameObject, true);
							node.labelName.text = curGroup.name;
							node.labelScore.text = curGroup.scoreCur.ToString();
							// The number shown is team.num plus one, so team num 0 appears as 1.
							node.labelNum.text = (curGroup.team.num + 1).ToString();
							node.labelName.color = curGroup.team.color;
						}
					}
					else if(i  < list.Count)
					{
						Team team = list[i];
						LSUtility.SetActiveIfNot(node.root.gameObject, true);
						node.labelScore.text = team.scoreCur.ToString();
						node.spriteColor.color = team.color;
						// The bar width is 167 times the team's share, so a percent of 0.4 gives
						// 66 pixels after truncation.
						node.spriteColor.width = (int)(167 * team.percent);
					}
					else
					{
						LSUtility.SetActiveIfNot(node.root.gameObject, false);
					}
				}
			}
			else if(mode == msgmodel.CSReqFight.Type.SoloMode)
			{
				var list = GetSortPlayers();
				for(int i =0;i<_scoreNodes.Count;i++)
				{
					ScoreNode node = _scoreNodes[i];
					if(i == _scoreNodes.Count - 1)
					{
						if(curGroup == null)
						{
							LSUtility.SetActiveIfNot(node.root.gameObject, false);
						}
						else
						{
							LSUtility.SetActiveIfNot(node.root.gameObject, true);
							node.labelName.text = curGroup.name;
							node.labelScore.text = curGroup.scoreCur.ToString();
							node.labelNum.text = (curGroup.num + 1).ToString();
							node.labelName.color = curGroup.GetColor();
						}
					}
					else if(i  < list.Count)
					{
						LSUtility.SetActiveIfNot(node.root.gameObject, true);
						node.labelName.text = list[i].name;
						node.labelScore.text = list[i].scoreCur.ToString();
						node.labelName.color = list[i].GetColor();
					}
					else
					{
						LSUtility.SetActiveIfNot(node.root.gameObject, false);
					}
				}
			}
		}

		void OnGroupScoreChange(GroupCtrl group)
		{
			UpdateScore();
		}

		void OnGroupAdd(GroupCtrl group)
		{
			UpdateScore();
			UpdateLiveCount();
		}

		/// <summary>
		/// The minimap dot is despawned back to its pool before the cache entry is dropped.
		/// Otherwise a later group would not reuse it.
		/// </summary>
		void OnGroupRemove(GroupCtrl group)
		{
			MapNode node;
			if(_cacheGroups.TryGetValue(group, out node))
			{
				node.Despawn();
				_cacheGroups.Remove(group);
			}
			UpdateScore();
			UpdateLiveCount();
		}

		void OnGroupBeKill(GroupCtrl group)
		{
			UpdateLiveCount();
		}

		/// <summary>
		/// Once a Guowang banner is showing (_msgCom set), other kill types are ignored until it
		/// ends, while a Guowang banner replaces any banner. The parameter is copied into _killMsg
		/// and the display coroutine restarts.
		/// </summary>
		public void ShowKillMsg(ref KillMsgShow param)
		{
			if(!_visible){return;}
			if(param.type != KillType.Guowang)
			{
				if(_killMsg.type == KillType.Guowang && _msgCom != null)
				{
					return;
				}
			}
			
			_killMsg = param;
			if(_DoShowKillMsg != null)
			{
				StopCoroutine(_DoShowKillMsg);
			}
			_DoShowKillMsg = DoShowKillMsg();
			StartCoroutine(_DoShowKillMsg);
		}

		IEnumerator DoShowKillMsg()
		{
			// A stopped coroutine never reaches its cleanup lines, so the banner it left visible
			// is hidden here.
			if(_msgCom != null)
			{
				LSUtility.SetActiveIfNot(_msgCom.root, false);
			}
			// The banner prefab is chosen by the numeric value of the kill type, so messageComs
			// must be ordered to match KillType.
			_msgCom= _info.messageComs[(int)_killMsg.type];
			LSUtility.SetActiveIfNot(_msgCom.root, true);
			_msgCom.anim.Stop();
			_msgCom.anim.Play();
			if(_msgCom.left)
			{
				_msgCom.left.text = _killMsg.left ?? string.Empty;
				// A colour with zero alpha, such as the default Color, falls back to white.
				_msgCom.left.color = (_killMsg.leftColor.a > 0 ? _killMsg.leftColor : Color.white);
			}
			if(_msgCom.right)
			{
				_msgCom.right.text = _killMsg.right ?? string.Empty;
				_msgCom.right.color = (_killMsg.rightColor.a > 0 ? _killMsg.rightColor : Color.white);
			}
			if(_msgCom.text)
			{
				_msgCom.text.text = _killMsg.text ?? string.Empty;
			}
			// After three seconds the banner hides and _msgCom is cleared, which lets non-Guowang
			// banners through again.
			yield return _killMsgsWait;
			LSUtility.SetActiveIfNot(_msgCom.root, false);
			_msgCom = null;
			_DoShowKillMsg = null;
		}

		public void ShowMessage(string text)
		{
			_peibingLabel.text = text;
			_peibingAnim.gameObject.SetActive (true);
			_peibingAnim.Stop ();
			_peibingAnim.Play ();
		}

		/// <summary>
		/// A null skill hides the icon. Otherwise skillIcon.Init supplies the listener, the rocker
		/// gets a radius of 125, and the click and drag handlers are wired to it.
		/// </summary>
		public void InitSkillCD(ISkill iSkill)
		{
			var skillIcon = _info.skillIcon;
			var rocker = skillIcon.rocker;
			var widget = skillIcon.transform;
			if(iSkill != null)
			{
				widget.gameObject.SetActive(true);

				UIEventListener lisn;
				skillIcon.Init(iSkill, out lisn);

				rocker.radius = 125;
				rocker.Init();
				lisn.onClick = OnCaptainSkillClick;
				lisn.onDragStart = OnCaptainSkillDragStart;
				lisn.onDragEnd = OnCaptainSkillDragEnd;
			}
			else{
				widget.gameObject.SetActive(false);
			}
		}

		int _lastSkillMove = -1;
		void Update()
		{
			// While a skill drag is active, the rocker direction is pushed every frame with finish
			// set to false.
			if(_lastSkillMove != -1)
			{
				UISkillMove(_lastSkillMove, false);
			}
			if(_updateTime)
			{
				// Uses realtimeSinceStartup, so the half-second throttle is unaffected by
				// Time.timeScale.
				float t = Time.realtimeSinceStartup;
				if(t > _updateTimeNext)
				{
					UpdateTime();
					_updateTimeNext = t + 0.5f;
				}
			}
		}
		#endregion

		#region 技能方法


		private void OnCaptainSkillClick(GameObject go)
		{
			_manager.SendCaptainSkill(_manager.groupCtrlInCtrl, false);
		}
		int _lastSkillTouch = -1;

		/// <summary>
		/// Records the touch that started the drag so that UISkillMove follows that finger. The
		/// move index is always 0, and the cancel area is shown for the duration of the drag.
		/// </summary>
		void OnCaptainSkillDragStart(GameObject go)
		{
			_lastSkillMove = 0;
			_lastSkillTouch = UICamera.currentTouchID;

			var rocker = GetSkillRocker();
			rocker.SetVisible(true);

			if(onSkillMoveStart != null)
			{
				onSkillMoveStart(_lastSkillMove);
			}
			_skillPointIsOut = false;
			LSUtility.SetActiveIfNot(this._info.goSkillQuxiao, true);
		}

		/// <summary>
		/// Sends one final move with finish set to true, then resets both markers so Update stops
		/// pushing directions.
		/// </summary>
		void OnCaptainSkillDragEnd(GameObject go)
		{
			if(_lastSkillMove != -1)
			{
				UISkillMove(_lastSkillMove, true);
				_lastSkillMove = -1;
				_lastSkillTouch = -1;
			}
		}

		private bool IsCancel(Vector3 screenPos)
		{
			// Converts the screen point into the cancel widget's local space and tests it against
			// ±half its size around the local origin.
			var worldPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
			worldPos = _info.widgetSkillQuxiao.transform.InverseTransformPoint(worldPos);
			var centerWidth = _info.widgetSkillQuxiao.width * 0.5f;
			var centerHeight = _info.widgetSkillQuxiao.height * 0.5f;
			if( worldPos.x >= -centerWidth && 
			    worldPos.x <= centerWidth && 
			    worldPos.y >= -centerHeight && 
			    worldPos.y <= centerHeight)
			{
				return true;
			}
			return false;
		}

		void UISkillMove(int index, bool finish)
		{
			var rocker = GetSkillRocker();

			var touch = UICamera.GetTouch(_lastSkillTouch, false);
			bool isCancel = IsCancel(touch.pos);
			// The cancel state is set before the rocker hides, so onSkillMove reports whether the
			// finger was released over the cancel area.
			rocker.SetCancel(isCancel);
			if(finish)
			{
				rocker.SetVisible(false);
				LSUtility.SetActiveIfNot(_info.goSkillQuxiao, false);
			}
			if(onSkillMove != null)
			{
				// The direction is computed only when a listener exists to receive it.
				var dirLs = rocker.SetDirectionFromScreen(touch.pos);
				onSkillMove(index, dirLs, finish, isCancel);
			}
		}

		public void SetSkillCD(int cur, int max, int count)
		{
			_info.skillIcon.SetSkillCD(cur, max, count);
		}

		UIRocker GetSkillRocker()
		{
			return _info.skillIcon.rocker;
		}
		#endregion

		#region console
		//聊天和表情
		#region biaoqing
		public void OnBiaoqingOpenClick(GameObject go)
		{
			// Toggles the panel that holds the bq buttons.
			GameObject chuxian = _biaoqingChuxian.gameObject;
			if(chuxian.activeSelf)
			{
				chuxian.SetActive(false);
			}
			else
			{
				chuxian.SetActive(true);
			}
		}

		public void OnBiaoqingButtonClick(GameObject go)
		{
			// The buttons sit inside the open panel, so this toggle closes it before the index is
			// sent.
			OnBiaoqingOpenClick(null);
			int index = _biaoqingList.IndexOf(go);
			if(index != -1)
			{
				_manager.SendEmoji(_manager.groupCtrlInCtrl, index);
			}
		}

		#endregion

		#endregion


		#region 自己被杀掉

		public Action<int> onSkillMoveStart;
		/// <summary>
		/// The arguments are the move index, the rocker direction, whether the drag finished, and
		/// whether it ended over the cancel area.
		/// </summary>
		public Action<int, Vector3, bool, bool> onSkillMove;
		private IEnumerator _doShowBeikong;
		private WaitForSeconds _tweenBeikongDuration;

		bool _skillPointIsOut;
		public void ShowBeikong()
		{
			// Skipped while the HUD is hidden or when FPSCounter.isNotOK is set. A repeated call
			// restarts the tween from the beginning.
			if(!_visible){return;}
			if(FPSCounter.isNotOK){
				return;
			}
			if(_doShowBeikong != null)
			{
				StopCoroutine(_doShowBeikong);
			}
			_doShowBeikong = DoShowBeikong();
			StartCoroutine(_doShowBeikong);
		}
		
		/// <summary>
		/// Created lazily because the duration comes from _info.tweenBeikong. It is then cached for
		/// reuse.
		/// </summary>
		WaitForSeconds tweenBeikongDuration{
			get{ 
				if(_tweenBeikongDuration == null)
				{
					_tweenBeikongDuration = new WaitForSeconds(_info.tweenBeikong.duration);
				}
				return _tweenBeikongDuration;
			}
		}

		IEnumerator DoShowBeikong()
		{
			LSUtility.SetActiveIfNot(_info.tweenBeikong.gameObject, true);
			_info.tweenBeikong.SendMessage("Begin");
			yield return tweenBeikongDuration;
			LSUtility.SetActiveIfNot(_info.tweenBeikong.gameObject, false);
			_doShowBeikong = null;
		}
		#endregion

		public void ShowCanxue()
		{
			LSUtility.SetActiveIfNot(_info.transCanxue.gameObject, true);
		}

		public void HideCanxue()
		{
			LSUtility.SetActiveIfNot(_info.transCanxue.gameObject, false);
		}

		public void ShowDuwu()
		{
			LSUtility.SetActiveIfNot(_info.transDuwu.gameObject, true);
		}

		public void HideDuwu()
		{
			LSUtility.SetActiveIfNot(_info.transDuwu.gameObject, false);
		}

		/// <summary>
		/// A FIFO of localized tips consumed by DoShowBingzhongTishi.
		/// </summary>
		private List<string> _bingzhongTishi= new List<string>();
		private IEnumerator _bingzhongTishiCoroutine;
		private WaitForSeconds _bingzhongTishiWait = new WaitForSeconds(2);
		private WaitForSeconds _bingzhongTishiWait2 = new WaitForSeconds(0.2f);

		bool _visible = true;

		/// <summary>
		/// 显示兵种提示
		/// </summary>
		public void ShowBingzhongTishi(string msg)
		{
			if(!_visible){return;}
			// Only one consumer coroutine runs at a time. New tips are appended, and a coroutine
			// starts only when none is active.
			msg = LSData.Local(msg);
			this._bingzhongTishi.Add(msg);
			if(_bingzhongTishiCoroutine == null)
			{
				this._bingzhongTishiCoroutine = this.DoShowBingzhongTishi();
				StartCoroutine(this._bingzhongTishiCoroutine);
			}
		}

		IEnumerator DoShowBingzhongTishi()
		{
			// Tips added while waiting are picked up by the same loop. Each shows for two seconds
			// with a 0.2-second gap, and the handle is cleared at the end so the next tip starts a
			// new run.
			while(this._bingzhongTishi.Count > 0)
			{
				string tip = this._bingzhongTishi[0];
				this._bingzhongTishi.RemoveAt(0);

				LSUtility.SetActiveIfNot(_info.labelBingzhongTishi.gameObject, true);
				_info.labelBingzhongTishi.text = tip;
				yield return _bingzhongTishiWait;
				LSUtility.SetActiveIfNot(_info.labelBingzhongTishi.gameObject, false);
				yield return _bingzhongTishiWait2;
			}
			_bingzhongTishiCoroutine = null;
		}

		public void SetVisible(bool visible)
		{
			// Hiding only sets the panel alpha to zero, so LateUpdate and the event handlers keep
			// running. _visible only blocks the Show* calls that check it.
			if(_visible != visible)
			{
				_visible = visible;
				if(visible)
				{
					this.panel.alpha = 1;
				}
				else
				{
					panel.alpha = 0;
				}
			}
		}

		/// <summary>
		/// Maps a box's instance ID to its pooled minimap marker.
		/// </summary>
		private Dictionary<int, Transform> _boxSigns = new Dictionary<int, Transform>();
		public void AddBoxNode(BoxAgent agent)
		{
			if(!LSBattleManager.iScene.isShowBox)
				return;
			// Any old marker for the same box is returned first, so adding a box again moves its
			// marker instead of spawning a second one.
			RemoveBoxNode(agent);
			
			Transform node;
			int instanceId = agent.GetInstanceID();
			{
				node = Pools.Spawn(_info.mapPool, _info.mapBoxPrefab.transform);
				LSUtility.SetActiveIfNot(node.gameObject, true);

				node.localPosition = LSData.ToVector3_2d(agent.Body.Position, 0) * _mapDistanceScale;
				_boxSigns[instanceId] = node;
			}
		}
		
		public void RemoveBoxNode(BoxAgent agent)
		{
			if(!LSBattleManager.iScene.isShowBox)
				return;
			Transform node;
			int instanceId = agent.GetInstanceID();
			if(_boxSigns.TryGetValue(instanceId, out node))
			{
				_boxSigns.Remove(instanceId);

				Pools.Despawn(_info.mapPool, node);
			}
		}
		//============================常用表情==============================
		private string[] _hanhuaLabelText;
		private FastQueue<HanhuaTipIcon> _unusedTipIcon;
		private FastQueue<HanhuaTipText> _unusedTipText;
		private List<HanhuaTipText> _usedTipText;
		/// <summary>
		/// Runs only in TeamMode, so in other modes hanhuaNode stays in its scene state and
		/// ShowHanhanFromCommand returns early whenever it is inactive. hanhuaButtons may hold at
		/// most four entries, because _hanhuaLabelText has four.
		/// </summary>
		void InitHanhua()
		{
			if(LSBattleManager.fightType != msgmodel.CSReqFight.Type.TeamMode)
				return;
			_info.hanhuaNode.SetActive(true);
			_hanhuaLabelText = new string[]{LSData.Local("集合集合！"),
				LSData.Local("进攻进攻抢第一！"),
				LSData.Local("先分散发育一会！"),
				LSData.Local("注意保护首领！")};
			_unusedTipIcon = new FastQueue<HanhuaTipIcon>();
			_unusedTipText = new FastQueue<HanhuaTipText>();
			_usedTipText = new List<HanhuaTipText>();
			UIEventListener.Get(_info.hanhuaNodeButton).onClick = ShowHideHanhuaButtons;
			for(int i = 0; i < _info.hanhuaButtons.Length; i++)
			{
				// The loop variable is copied so that each click handler captures its own index
				// instead of the final value of i.
				int index = i;
				UIEventListener.Get(_info.hanhuaButtons[i]).onClick = (delegate(GameObject obj){
					OnHanhuaButtonsClick(index);
				});
				_info.hanhuaButtonsLabel[i].text = _hanhuaLabelText[i];
			}
		}
		void ShowHideHanhuaButtons(GameObject go)
		{
			_info.hanhuaButtonsNode.SetActive(!_info.hanhuaButtonsNode.activeSelf);
		}
		void OnHanhuaButtonsClick(int index)
		{
			GroupCtrl curGroup = LSBattleManager.instance.groupCtrlInCtrl;
			// Sends a Propaganda command carrying the chosen index, the group position and its
			// teamId. Nothing is drawn here, because the tip is drawn by ShowHanhanFromCommand.
			// The button row closes either way.
			if(curGroup != null && curGroup.isActive){
				Vector2d ctrlPos , forward;
				curGroup.GetPos(out ctrlPos, out forward);
				global::msgmodel.Command cmd = new global::msgmodel.Command();
				cmd.uid = curGroup.uid;
				cmd.SetCommand(new global::msgmodel.CommandGroupOperation
				               {
					type = global::msgmodel.CommandGroupOperation.Type.Propaganda,
					id = index,
					x = ctrlPos.x,
					y = ctrlPos.y,
					param1 = curGroup.teamId
				});
				LSNetwork.instance.SendCommand(cmd);
			}
			_info.hanhuaButtonsNode.SetActive(false);
		}

		public void ShowHanhanFromCommand(msgmodel.CommandGroupOperation value){
			if(!_info.hanhuaNode.activeSelf)
				return;
			int id = value.id;
			GroupCtrl curGroup = LSBattleManager.instance.groupCtrlInCtrl;
			// Shouts from other teams and indices outside the button range are ignored.
			if(curGroup != null && curGroup.teamId == value.param1 && id >= 0 && id < _info.hanhuaButtons.Length)
			{
				HanhuaTipIcon icon;
				// Pooled tips returned through HideHanhuaTip are reused before new ones are
				// instantiated.
				if(_unusedTipIcon.Count > 0)
				{
					icon = _unusedTipIcon.Pop();
				}
				else
				{
					icon = UnityEngine.Object.Instantiate(_info.hanhuaTipIcon, _info.mapPool.transform, true);
				}
				icon.uizhandou = this;
				icon.Begin(LSData.ToVector3_2d(new Vector2d(value.x, value.y), 0) * _mapDistanceScale, id);
				
				
				HanhuaTipText tipText;
				if(_unusedTipText.Count > 0)
				{
					tipText = _unusedTipText.Pop();
				}
				else
				{
					tipText = UnityEngine.Object.Instantiate(_info.hanhuaTipText, _info.hanhuaTipTextGrid.transform, true);
				}
				tipText.transform.SetAsFirstSibling();
				tipText.uizhandou = this;
				tipText.Begin(Vector3.zero, _hanhuaLabelText[id]);
				// The newest text goes to index 0 and each older entry is offset by its index
				// times cellHeight. With a cellHeight of 40, entries 1 and 2 get -40 and -80.
				_usedTipText.Insert(0, tipText);
				//使用过的往上移动
				for(int i = 1; i < _usedTipText.Count; i++)
				{
					_usedTipText[i].Move(- i * _info.hanhuaTipTextGrid.cellHeight);
				}
			}
		}
		/// <summary>
		/// The icon is returned to the pool for reuse by ShowHanhanFromCommand.
		/// </summary>
		public void HideHanhuaTip(HanhuaTipIcon icon)
		{
			_unusedTipIcon.Add(icon);
		}
		/// <summary>
		/// Also removes the text from _usedTipText, so later shouts no longer offset it when
		/// stacking.
		/// </summary>
		public void HideHanhuaTip(HanhuaTipText icon)
		{
			_unusedTipText.Add(icon);
			_usedTipText.Remove(icon);
		}
	}

}

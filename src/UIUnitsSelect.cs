/*
 * Team setup screen. The player picks one of five battle configurations and fills its king slot
 * and three soldier slots from scrollable lists of owned kings on the left and soldiers on the
 * right. Every change is written into the local profile and sent to the server through
 * SendServerDataMsg, and then the slot icons and 3D models are redrawn. The models are cloned from
 * prefabs that are loaded once into _skinCachedDic. Create also registers KickClose as the kick
 * handler, and OnDisable clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using msgmodel;
using obneto.game.ls;
using obneto.game.tcp.pro;
using obneto.game.model;

namespace obneto.game{
	public class UIUnitsSelect : UICtrl {

		FightMode battletype;
		Transform leftTf;
		Transform centerTf;
		Transform rightTf;

		Transform kingModelTf;
		Transform soldier1ModelTf;
		Transform soldier2ModelTf;
		Transform soldier3ModelTf;


		UITag batconfigTag;
		UITag soldierTag;
		UserProfile user;
		UISprite kingSprite;
		UISprite soldier1Sprite;
		UISprite soldier2Sprite;
		UISprite soldier3Sprite;

		/// <summary>
		/// Only one kick handler is held at a time, so creating this screen replaces any earlier
		/// one.
		/// </summary>
		public static UIUnitsSelect Create(FightMode type,System.Action closeCB = null){
			UIUnitsSelect select = UICtrl.Create<UIUnitsSelect> ("ui/peibing/ui_peibing");
			select.battletype = type;
			select.closeCallback = closeCB;
			DSCLeaderKickMemberMessage.KickCallback = select.KickClose;
			return select;
		}
		void OnDisable(){
			DSCLeaderKickMemberMessage.KickCallback = null;
		}
		/// <summary>
		/// Index of the configuration currently shown. It starts at -1 so that the early return in
		/// UpdateBatconfig does not block the first load.
		/// </summary>
		int _selectedIndex = -1;
		/// <summary>
		/// Zero-based soldier slot picked in soldierTag. The slot number sent to the server is this
		/// value plus one, because slot 0 means the king.
		/// </summary>
		int _soldierSelindex = -1;
		/// <summary>
		/// Guards the one-time prefab load. Running the load a second time would call
		/// Dictionary.Add again with keys that are already present.
		/// </summary>
		bool _initModel = false;
		System.Action closeCallback;
		/// <summary>
		/// Prefabs keyed by the short id of each king or unit. _doUpdateModel looks up this
		/// dictionary with the item ids stored in a BatConfig.
		/// </summary>
		Dictionary<int,GameObject> _skinCachedDic;
		/// <summary>
		/// The order matters here. Transforms and sprites are found first, because InitButtons
		/// builds its tags from them. UpdateBatconfig runs last, because it needs both tags.
		/// </summary>
		public override void ViewDidLoad() {
			user = UserManager.GetUserProfile ();
			_skinCachedDic = new Dictionary<int, GameObject> ();
			leftTf = Find ("Left/anim_Left");
			centerTf = Find ("Center/anim_Center");
			rightTf = Find ("Right/anim_Right");
			kingSprite = centerTf.Find ("duiwu_touxiang/guowang/guowang_icon").GetComponent<UISprite> ();
			soldier1Sprite = centerTf.Find ("duiwu_touxiang/bing_grid/bing_icon1").GetComponent<UISprite> ();
			soldier2Sprite = centerTf.Find ("duiwu_touxiang/bing_grid/bing_icon2").GetComponent<UISprite> ();
			soldier3Sprite = centerTf.Find ("duiwu_touxiang/bing_grid/bing_icon3").GetComponent<UISprite> ();
			kingModelTf = centerTf.Find ("guowang_pos/guowang");
			soldier1ModelTf = centerTf.Find ("bing_pos/bingzhong1");
			soldier2ModelTf = centerTf.Find ("bing_pos/bingzhong2");
			soldier3ModelTf = centerTf.Find ("bing_pos/bingzhong3");
			InitButtons ();
			InitScroll ();
			// Returns early if this index is already shown. Otherwise it resets the slot
			// selection, reports the active configuration and draws the icons and models.
			UpdateBatconfig (user.CurBatConfigIndex);

		}
		 /// <summary>
		 /// For each entry, clones the template "item" under the grid. The clone stores the entry's
		 /// uid for the change handler, and its info icon stores the item id string for the preview
		 /// handler. The template is hidden afterwards and the grid is repositioned.
		 /// </summary>
		 void InitScroll(){
			List<King> kings = user.kings;
			// Sorts the profile's own list in place, so the new order is also seen by other code
			// that reads user.kings.
			kings.Sort (sortKings);
			Transform scrollviewTf = leftTf.Find ("scrollview/scrollview");
			UIGrid grid = scrollviewTf.transform.Find ("grid").GetComponent<UIGrid>();
			Transform item = grid.transform.Find ("item");
			for (int i = 0; i < kings.Count; i++) {
				King king = kings [i];
				IKing serverItem = ProtoItemManager.getIItem<IKing>(king.itemId);
				Transform childTf = Pools.InstantiateUI (item, grid.transform);

				IUMainGuideLocker.AddLocker(childTf.gameObject,serverItem.id);
				childTf.Find ("guowang_icon").GetComponent<UISprite> ().spriteName = serverItem.smallIcon;
				UIDataCachedStr.Get (childTf.Find ("xinxi_icon").gameObject).cacheS = serverItem.id;
				UIEventListener.Get (childTf.Find ("xinxi_icon").gameObject).onClick = ButtonKinginfoClick;
				childTf.Find ("level_txt").GetComponent<UILabel> ().text = LanguageUtil.GetText ("等级") + " " + king.level;
				childTf.gameObject.SetActive (true);
				UIDataCachedULong.Get (childTf.gameObject).ulongvalue = king.uid;
				UIEventListener.Get (childTf.gameObject).onClick = ButtonChangekingClick;
			
			}
			item.gameObject.SetActive (false);
			grid.Reposition ();

			List<Soldier> soldiers = user.soldiers;
			soldiers.Sort (sortSoldiers);
			scrollviewTf = rightTf.Find ("scrollview/scrollview");
			grid = scrollviewTf.transform.Find ("grid").GetComponent<UIGrid>();
			item = grid.transform.Find ("item");
			for (int i = 0; i < soldiers.Count; i++) {
				Soldier soldier = soldiers [i];
				IUnit serverItem = ProtoItemManager.getIItem<IUnit>(soldier.itemId);
				Transform childTf = Pools.InstantiateUI (item, grid.transform);

				IUMainGuideLocker.AddLocker(childTf.gameObject,serverItem.id);
				childTf.Find ("guowang_icon").GetComponent<UISprite> ().spriteName = serverItem.smallIcon;
				UIDataCachedStr.Get (childTf.Find ("xinxi_icon").gameObject).cacheS = serverItem.id;
				UIEventListener.Get (childTf.Find ("xinxi_icon").gameObject).onClick = ButtonSoldierinfoClick;
				childTf.Find ("level_txt").GetComponent<UILabel> ().text = LanguageUtil.GetText ("等级") + " " + soldier.level;
				childTf.gameObject.SetActive (true);
				UIDataCachedULong.Get (childTf.gameObject).ulongvalue = soldier.uid;
				UIEventListener.Get (childTf.gameObject).onClick = ButtonChangesoldierClick;

			}
			item.gameObject.SetActive (false);
			grid.Reposition ();
		}
		/// <summary>
		/// Orders ascending by viewSort minus 1000 times level, so higher levels come first. For
		/// example, level 3 with viewSort 5 gives -2995 and level 2 with viewSort 1 gives -1999, so
		/// the level 3 king is listed first.
		/// </summary>
		int sortKings(King x,King y){
			IKing xkingClient = ProtoItemManager.getIItem<IKing> (x.itemId);
			IKing ykingClient = ProtoItemManager.getIItem<IKing> (y.itemId);
			int xsort = xkingClient.viewSort - 1000 * x.level;
			int ysort = ykingClient.viewSort - 1000 * y.level;
			return xsort - ysort;
		}
		/// <summary>
		/// Uses the same key as sortKings: unit viewSort minus 1000 times level.
		/// </summary>
		int sortSoldiers(Soldier x,Soldier y){
			IUnit xunitClient = ProtoItemManager.getIItem<IUnit> (x.itemId);
			IUnit yunitClient = ProtoItemManager.getIItem<IUnit> (y.itemId);
			int xsort = xunitClient.viewSort - 1000 * x.level;
			int ysort = yunitClient.viewSort - 1000 * y.level;
			return xsort - ysort;
		}
		/// <summary>
		/// Loads the prefab of every owned king, and of every non-captain unit using the player's
		/// current skin. It sets _initModel and returns true, so ShowKingSoldiers calls
		/// UpdateModels directly after the load.
		/// </summary>
		bool InitIunitModel(System.Action callback){
			if (!_initModel) {
				for (int i = 0; i < user.kings.Count; i++) {
					King king = user.kings [i];
					IKing serverItem = ProtoItemManager.getIItem<IKing>(king.itemId);
					AssetName path = serverItem.prefabPath;
					GameObject modelPre = Pools.Load (path) as GameObject;
					_skinCachedDic.Add (serverItem.shortId, modelPre);
				}
				IUnitSkin skin = ProtoItemManager.getIItem<IUnitSkin>(user.skinId);
				List<IUnit> units = LSData.allBingUnits;
				List<string> prefabPathList = new List<string>();
				for (int i = 0; i < units.Count; i++) {
					IUnit unit = units [i];
					// Captain units are skipped here. Kings take their prefabs from the owned-king
					// loop above.
					if(unit.isCaptain){
						continue;
					}
					AssetName path = unit.GetPrefabPath(skin);

					GameObject modelPre = Pools.Load (path) as GameObject;
					_skinCachedDic.Add (unit.shortId, modelPre);
				}
				_initModel = true;
			}
			return _initModel;
		}
		void ButtonSoldierinfoClick(GameObject go){
			string itemid = go.GetComponent<UIDataCachedStr> ().cacheS;
			// This lookup needs the prefab cache, which is filled during the first UpdateBatconfig
			// called from ViewDidLoad.
			GameObject model = _skinCachedDic [ProtoItemManager.getIItem<IUnit> (itemid).shortId];
			UISoldierPerview.Create (itemid, null, false,model).Show ();
		}
		void ButtonKinginfoClick(GameObject go){
			string itemid = go.GetComponent<UIDataCachedStr> ().cacheS;
			GameObject model = _skinCachedDic [ProtoItemManager.getIItem<IKing> (itemid).shortId];
			UIKingPerview.Create (itemid, null, false,model).Show ();
		}
		/// <summary>
		/// Puts the soldier into the selected slot, then moves the selection to the next slot.
		/// After the third slot it wraps back to the first: _soldierSelindex 2 sends slot 3, and
		/// since 3 &lt; 3 is false, newIndex stays 0.
		/// </summary>
		void ButtonChangesoldierClick(GameObject go){
			ulong uid = go.GetComponent<UIDataCachedULong> ().ulongvalue;
			SendServerData (uid, (ulong)_selectedIndex,_soldierSelindex + 1,SendMsgCB);
			int newIndex = 0;
			if (_soldierSelindex + 1 < 3) {
				newIndex = _soldierSelindex + 1;
			} 
			UpdateSoldierindex (newIndex);
		}
		void ButtonChangekingClick(GameObject go){
			
			ulong uid =  go.GetComponent<UIDataCachedULong> ().ulongvalue;
			// Slot 0 tells SendServerDataMsg that the uid is a king.
			SendServerData (uid, (ulong)_selectedIndex,0, SendMsgCB);
		}


		/// <summary>
		/// Wraps the five configuration tabs and the three soldier icons in tag groups. Selecting a
		/// tab routes to UpdateBatconfig, and selecting a soldier icon routes to
		/// UpdateSoldierindex.
		/// </summary>
		void InitButtons(){
			List<GameObject> batconfigList = new List<GameObject> ();
			batconfigList.Add (centerTf.Find ("duiwu_touxiang/tags/tag1").gameObject);
			batconfigList.Add (centerTf.Find ("duiwu_touxiang/tags/tag2").gameObject);
			batconfigList.Add (centerTf.Find ("duiwu_touxiang/tags/tag3").gameObject);
			batconfigList.Add (centerTf.Find ("duiwu_touxiang/tags/tag4").gameObject);
			batconfigList.Add (centerTf.Find ("duiwu_touxiang/tags/tag5").gameObject);
			batconfigTag = UITag.CreatTag (batconfigList, new Color32 (0x60, 0x52, 0x52, 0xff), new Color32 (255, 255, 255, 255), new Color32 (0x33, 0x1c, 0x1c, 255), new Color32 (0x72, 0x60, 0x5b, 255)
				, null, null, 0,  (int selectIndex) => {
				UpdateBatconfig (selectIndex);
			});
			List<GameObject> soldierList = new List<GameObject> ();
			soldierList.Add (soldier1Sprite.gameObject);
			soldierList.Add (soldier2Sprite.gameObject);
			soldierList.Add (soldier3Sprite.gameObject);

			soldierTag = UITag.CreatTag (soldierList, new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255)
				, null, null, 0,  (int selectIndex) => {
					UpdateSoldierindex (selectIndex);
				});
			batconfigTag.SetSelectIndex (user.CurBatConfigIndex);
			UIEventListener.Get (centerTf.Find ("an_quxiao").gameObject).onClick = ButtonCloseClick;
			UIEventListener.Get (centerTf.Find ("anniu_kaishi").gameObject).onClick = ButtonStartbattleClick;

		}
		void UpdateSoldierindex(int selectIndex){
			_soldierSelindex = selectIndex;
			// Only sets the tag when it differs, so a call coming from the tag's own selection
			// callback does not set it again.
			if (soldierTag.selectIndex != selectIndex) {
				soldierTag.SetSelectIndex (selectIndex);
			}
		}
		void UpdateBatconfig(int selectIndex){
			if(_selectedIndex == selectIndex){
				return ;
			}
			// Switching configuration always starts the selection at the first soldier slot.
			UpdateSoldierindex (0);
			if(batconfigTag.selectIndex != selectIndex){
				batconfigTag.SetSelectIndex (selectIndex);
			}
			_selectedIndex = selectIndex;
			// Passes uid 0, which SendServerDataMsg treats as no slot change. The message
			// therefore only records the active configuration index, and no callback is given.
			SendServerData (0,(ulong)_selectedIndex,_soldierSelindex + 1);
			ShowKingSoldiers ();

		}
		void ShowKingSoldiers(){
			UpdateIcons ();
			if (InitIunitModel (UpdateModels)) {
				UpdateModels ();
			}
		}
		void UpdateModels(){
			// Reads CurBatConfigIndex, which SendServerDataMsg sets before any redraw.
			BatConfig batConfig = user.config [user.CurBatConfigIndex];
			_doUpdateModel (batConfig.kingid, kingModelTf);
			_doUpdateModel (batConfig.soldier_1_id, soldier1ModelTf);
			_doUpdateModel (batConfig.soldier_2_id, soldier2ModelTf);
			_doUpdateModel (batConfig.soldier_3_id, soldier3ModelTf);
		}
		/// <summary>
		/// Stores the shown item id on the slot's game object and skips the rebuild when it is
		/// unchanged. Otherwise it removes the old model, then instantiates the cached prefab on
		/// the UI layer at the slot's origin and sets its display colour.
		/// </summary>
		void _doUpdateModel(int itemid,Transform parentTf){
			if (UIDataCachedInt.Get (parentTf.gameObject).intvalue == itemid) {
				return;
			}
			UIDataCachedInt.Get (parentTf.gameObject).intvalue = itemid;
			if (parentTf.childCount > 0) {
				// Iterates in reverse because detaching a child removes it from parentTf and
				// shifts the later indices.
				for (int i = parentTf.childCount - 1; i >= 0; i--) {
					Transform go = parentTf.GetChild (i);
					// Detached and deactivated right away because Object.Destroy only takes effect
					// at the end of the frame.
					go.parent = null;
					go.gameObject.SetActive (false);
					Object.Destroy (go.gameObject);
				}
			}
			GameObject prefab = _skinCachedDic [itemid];

			parentTf.localScale = new Vector3 (120, 120, 120);
			Transform selectModel = Pools.InstantiateUI (prefab.transform, parentTf);
			NGUITools.SetChildLayer (selectModel, LayerMask.NameToLayer ("UI"));
			selectModel.localPosition = new Vector3 (0f, 0f, 0f);
			selectModel.gameObject.GetComponent<HeroFields> ().colorInUI = LSData.ConvertColor (UIStore.UIPerview.Actorcolor);
		}
		void UpdateIcons(){
			BatConfig batConfig = user.config [user.CurBatConfigIndex];
			IKing kingClient = ProtoItemManager.getIItem<IKing>(batConfig.kingid);
			kingSprite.spriteName = kingClient.smallIcon;
			IUnit unitClient_1 = ProtoItemManager.getIItem<IUnit>(batConfig.soldier_1_id);
			soldier1Sprite.spriteName = unitClient_1.smallIcon;
			IUnit unitClient_2 = ProtoItemManager.getIItem<IUnit>(batConfig.soldier_2_id);
			soldier2Sprite.spriteName = unitClient_2.smallIcon;
			IUnit unitClient_3 = ProtoItemManager.getIItem<IUnit>(batConfig.soldier_3_id);
			soldier3Sprite.spriteName = unitClient_3.smallIcon;

		}
		/// <summary>
		/// Resolves the uid from the item id: for the king when the slot is 0, otherwise for a
		/// soldier. When either value is missing, it sends only the team index with uid 0.
		/// </summary>
		public static void SendServerInBattle(int teamIndex,int? soldierSelindex,int? itemid){
			UserProfile profile = UserManager.GetUserProfile ();
			if (soldierSelindex.HasValue && itemid.HasValue) {
				ulong uid;
				if (soldierSelindex.Value == 0 && soldierSelindex.HasValue) {
					uid = profile.GetPKingbyItemid (itemid.Value).uid;
				} else { 
					uid = profile.GetPSoldierbyItemid (itemid.Value).uid;
				}
				SendServerDataMsg (uid, (ulong)teamIndex, soldierSelindex.Value);
			} else {
				SendServerDataMsg (0, (ulong)teamIndex);
			}
		}
		static void SendServerData(ulong uid,ulong batconfigindex, int soldierSelindex = -1,System.Action<int,int> callback = null){
			SendServerDataMsg (uid, batconfigindex, soldierSelindex, callback);

		}
		/// <summary>
		/// Updates the local profile before sending. It sets CurBatConfigIndex and, when uid is
		/// greater than 0, writes the resolved item id into the matching slot: 0 is the king, 1 to
		/// 3 are soldiers. The callback runs immediately after sending, without waiting for a
		/// server reply, and only when an item id was resolved.
		/// </summary>
		static void SendServerDataMsg(ulong uid,ulong batconfigindex, int soldierSelindex = -1,System.Action<int,int> callback = null){
			UserProfile profile = UserManager.GetUserProfile ();
			CSChangeBatConfig msg = new CSChangeBatConfig ();
			msg.player_guid = profile.player_guid;
			msg.batConfigUid = batconfigindex;
			profile.CurBatConfigIndex = (int)batconfigindex;
			BatConfig batConfig = profile.config [profile.CurBatConfigIndex];
			int itemid = -1;
			if (uid > 0) {
				if (soldierSelindex == 0) {
					msg.king_uid = uid;
					itemid = profile.GetPKingsItem (uid).itemId;
					batConfig.kingid = itemid;
				} else if (soldierSelindex == 1) {
					msg.soldier_1_uid = uid;
					itemid = profile.GetPSoldiersItem (uid).itemId;
					batConfig.soldier_1_id = itemid;
				} else if (soldierSelindex == 2) {
					msg.soldier_2_uid = uid;
					itemid = profile.GetPSoldiersItem (uid).itemId;
					batConfig.soldier_2_id = itemid;
				} else if (soldierSelindex == 3) {
					msg.soldier_3_uid = uid;
					itemid = profile.GetPSoldiersItem (uid).itemId;
					batConfig.soldier_3_id = itemid;
				}
			}
			GTCPMessage.CreatMsg (msg).SendMessage ();
			// A slot value outside 0 to 3, or a uid of 0, leaves itemid at -1, so the callback is
			// skipped.
			if (itemid > 0 && callback != null) {
				callback (itemid, soldierSelindex);
			}
		}
		/// <summary>
		/// Redraws from the local profile that SendServerDataMsg has already updated. The arguments
		/// are not read.
		/// </summary>
		void SendMsgCB(int itemid, int soldierSelindex){
			user.CurBatConfigIndex = _selectedIndex;
			ShowKingSoldiers ();
		}
		void ButtonStartbattleClick(GameObject go){
			// In team mode this only closes the screen. Each of the other listed modes enters its
			// own battle type.
			if (battletype == FightMode.TeamMode) {
				Close ();
			}
			if (battletype == FightMode.SingleMode) {
				LSBattle.EnterSingleMode ();
			}
			if (battletype == FightMode.SurvivalMode) {
				LSBattle.EnterSurvivalMode ();
			}
			if (battletype == FightMode.AloneMode) {
				LSBattle.EnterTrainMode ();
			}
		}
		void ButtonCloseClick(GameObject go){
			Close ();
		}

		public void KickClose(){
			Close ();
		}
		/// <summary>
		/// The close callback runs before the screen hides.
		/// </summary>
		void Close(){
			if (closeCallback != null) {
				closeCallback ();
			}
			Hide ();
		}
	}
}

/*
 * Builds a store panel with three tabbed scroll views for skins, boxes and diamond recharge packs.
 * It fills them from config groups read through ProtoItemManager and from the cached user profile.
 * A left tag bar calls SetShowType and then Updatecenter. Updatecenter activates one scroll view
 * and calls UpdateScrollview, which hands off to the fill method for that type. Skin and diamond
 * rows are cloned once per config short id and reused through _cachedScrollviewItems. The nested
 * preview panels send buy or change requests over TCP and, on a success response, run a callback
 * that redraws the skin list before hiding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using msgmodel;
using obneto.game.tcp.pro;
using obneto.game.ls;
using obneto.game.model;

namespace obneto.game
{
	public class UIStore : MainView
	{
		/// <summary>
		/// These type values double as tag indexes: lefttags in InitButtons is built in the order
		/// skin, box, recharge, so the UITag select index goes straight into SetShowType and must
		/// keep matching this order.
		/// </summary>
		public const int Type_Box = 1;
		public const int Type_Skin = 0;
		public const int Type_Diamond = 2;

		/// <summary>
		/// Preview panel states: Stat_Buy shows the buy button, Stat_Use shows the use button, and
		/// Stat_See shows the in-use marker.
		/// </summary>
		private const int Stat_Buy = 0;
		private const int Stat_Use = 1;
		private const int Stat_See = 2;
		/// <summary>
		/// Sprite name put on the emoji buy button when the player holds fewer chips than needed.
		/// </summary>
		public const string BUTTON_NO_SMALL = "anniu_xiao3";
		/// <summary>
		/// Type that Updatecenter last rendered; -1 means nothing counts as rendered, so the next
		/// Updatecenter always redraws.
		/// </summary>
		private int _lastType = -1;
		private int _showType = 0;
		/// <summary>
		/// Maps a config short id to its cloned row; skin and diamond rows share this one
		/// dictionary, so an id present in both groups maps to a single row.
		/// </summary>
		private Dictionary<int, Transform> _cachedScrollviewItems;

		private GameObject scrollviewbox ;
		private GameObject scrollviewskin;
		private GameObject scrollviewdiamond;
		private UITag uiLefttag;


		/// <summary>
		/// Sets the header flags, finds the three scroll views, builds the tag bar and renders the
		/// skin tab first.
		/// </summary>
		public override void MVFinishInit ()
		{
			base.MVFinishInit ();

			isShowUserinfo = false;
			isShowBackbutton = true;
			isGrid = false;

			_title = "商 城";

			_cachedScrollviewItems = new Dictionary<int, Transform> ();
			scrollviewbox = Find ("center/anim_center/scrollviewbaoxiang").gameObject;
			scrollviewskin = Find ("center/anim_center/scrollviewpifu").gameObject;
			scrollviewdiamond = Find ("center/anim_center/scrollviewlanzuan").gameObject;
			InitButtons ();

			// SetShowType clears _lastType, so the Updatecenter call below always renders even
			// though _showType may not have changed.
			SetShowType (Type_Skin);
			Updatecenter (true);
		}

		public override void DoMVShow ()
		{
			base.DoMVShow ();

			// Moves the tag highlight to the stored type; the Updatecenter call after it returns
			// early if _lastType still equals _showType from the last render.
			uiLefttag.SetSelectIndex (_showType);
			Updatecenter (true);
			UIMainGuide.OnEvent (obneto.game.MainGuideEventType.OpenPanel);
		}

		void InitButtons ()
		{
			List<GameObject> lefttags = new List<GameObject> ();
			lefttags.Add (Find ("center/anim_center/lefttag/tag_pifu").gameObject);
			lefttags.Add (Find ("center/anim_center/lefttag/tag_baoxiang").gameObject);
			lefttags.Add (Find ("center/anim_center/lefttag/tag_chongzhi").gameObject);

			// All four colors are opaque white, so tag selection is not shown through these
			// colors; the selection callback sets the type and forces a full refresh with a scroll
			// reset.
			uiLefttag = UITag.CreatTag (lefttags, new Color32 (255, 255, 255, 255),
				new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255),
				null, null, 0, (int selectIndex) => {
				SetShowType(selectIndex);
				Updatecenter(true);
			});
		}

		/// <summary>
		/// Clearing _lastType guarantees the next Updatecenter redraws, so callers pair this with
		/// an Updatecenter call.
		/// </summary>
		public void SetShowType(int type){
			//类型点击保护
			_lastType = -1;

			_showType = type;
		}

		/// <summary>
		/// Redraws only when the type changed since the last render. Example: after SetShowType(2),
		/// _lastType is -1, so the diamond view turns on, the box and skin views turn off, and
		/// _lastType becomes 2; a second call then returns at once.
		/// </summary>
		private void Updatecenter (bool isRefresh = true)
		{
			//类型点击保护
			if (_showType == _lastType) {
				return;
			}

			scrollviewbox.SetActive (_showType == Type_Box);
			scrollviewskin.SetActive (_showType == Type_Skin);
			scrollviewdiamond.SetActive (_showType == Type_Diamond);

			UpdateScrollview (_showType, isRefresh);

			//类型点击保护
			_lastType = _showType;
		}

		/// <summary>
		/// Resets the render guard and row cache and stores the current profile in user, which
		/// UpdateUnitskin and the GetP lookups read.
		/// </summary>
		public override void ViewDidLoad ()
		{
			_lastType = -1;
			_cachedScrollviewItems = new Dictionary<int, Transform> ();

			user = UserManager.GetUserProfile ();



			GameObject shoppifu = Find ("rightBottom/rightBottom_anim/shoppifu").gameObject;
			GameObject shopbiaoqing = Find ("rightBottom/rightBottom_anim/shopbiaoqing").gameObject;
			GameObject shoplanzuan = Find ("rightBottom/rightBottom_anim/shoplanzuan").gameObject;
		}

		/// <summary>
		/// Picks the scroll view for the type; an unknown type leaves it null and nothing happens.
		/// Each view's grid holds a template child "item" that the skin and diamond fills clone.
		/// The box fill instead uses the fixed children item0 to item2. isRefresh true re-lays out
		/// the grid and resets the scroll position; false keeps where the player had scrolled.
		/// </summary>
		private void UpdateScrollview (int type, bool isRefresh = true)
		{
			Transform scrollview = null;
			if (type == Type_Skin) {
				scrollview = scrollviewskin.transform;
			} else if (type == Type_Diamond) {
				scrollview = scrollviewdiamond.transform;
			} else if (type == Type_Box) {
				scrollview = scrollviewbox.transform;
			}

			if (scrollview != null) {
				scrollview.gameObject.SetActive (true);
				UIGrid grid = scrollview.transform.Find ("scrollview/grid").GetComponent<UIGrid> ();
				Transform item = scrollview.transform.Find ("scrollview/grid/item");
				if (type == Type_Skin) {
					UpdateUnitskin (item, grid);
				} else if (type == Type_Diamond) {
					UpdateDaimond (item, grid);
				} else if (type == Type_Box) {
					UpdateBox (grid);
				}
				// Hides the template after filling, so only the clones, which the fill methods
				// activate one by one, stay visible.
				if (item != null) {
					item.gameObject.SetActive (false);
				}
				if (isRefresh) {
					grid.Reposition ();
					scrollview.transform.Find ("scrollview").GetComponent<UIScrollView> ().ResetPosition ();
				}
			}
		}

		/// <summary>
		/// Fills three fixed slots: slot 0 gets boxListId1, slot 1 boxListId2 and slot 2
		/// boxListId3. It writes the name, diamond price, chip count and coin count, and stores the
		/// box id on the slot for ButtonBoxshowClick.
		/// </summary>
		private void UpdateBox (UIGrid grid)
		{
			for (int i = 0; i < 3; i++) {
				IBoxList iBox = null;
				if (i == 1) {
					iBox = ProtoItemManager.getIItem<IBoxList> (GlobalDefinition.StoreBoxes.boxListId2);
				} else if (i == 2) {
					iBox = ProtoItemManager.getIItem<IBoxList> (GlobalDefinition.StoreBoxes.boxListId3);
				} else {
					iBox = ProtoItemManager.getIItem<IBoxList> (GlobalDefinition.StoreBoxes.boxListId1);
				}
				Transform itemTran = grid.transform.Find ("item" + i);

				itemTran.Find ("name").GetComponent<UILabel> ().text = LanguageUtil.GetText(iBox.name);
				itemTran.Find ("goumai/num").GetComponent<UILabel> ().text = "" + iBox.diamond;
				itemTran.Find ("ziyuan/ka_txt").GetComponent<UILabel> ().text = "x" + iBox.chipNum;
				itemTran.Find ("ziyuan/jinbi_txt").GetComponent<UILabel> ().text = "x" + iBox.coinNum;

				UIDataCachedStr.Get (itemTran.gameObject).cacheS = iBox.id;
				UIEventListener.Get (itemTran.gameObject, true).onClick = ButtonBoxshowClick;
			}
		}

		/// <summary>
		/// Reads the box id that UpdateBox cached on the slot and opens the box purchase popup for
		/// it.
		/// </summary>
		private void ButtonBoxshowClick (GameObject go)
		{
			string id = go.GetComponent<UIDataCachedStr> ().cacheS;
			IBoxList iboxlist = ProtoItemManager.getIItem<IBoxList>(id);
			UIBuyStorebox.Create (iboxlist).Show ();
		}

		/// <summary>
		/// Skin row click; the panel is found by matching the clicked row against the row cache.
		/// </summary>
		private void ButtonPifuYulanClick (GameObject go)
		{
			UIStoreUnitskinPerview panel = GetUnitskinPerviewPanel (go);
			panel.Show ();
		}

		/// <summary>
		/// For each configured skin it checks whether the player owns it. If owned, the owned
		/// itemId is passed on; if not, -1 is passed, which UpdateScrollItem reads as not owned and
		/// shows the price. user.skinId decides which skin is marked in use.
		/// </summary>
		private void UpdateUnitskin (Transform item, UIGrid grid)
		{
			List<IUnitSkin> cfgSkins = ProtoItemManager.getGroup<List<IUnitSkin>> ("IUnitSkins");
			for (int i = 0; i < cfgSkins.Count; i++) {
				IShop iUnitSkin = cfgSkins [i];
				UnitSkin upSkin = GetPUnitSkinByShortId (iUnitSkin.GetShortId ());
                int upItemId = upSkin == null ? -1 : upSkin.itemId;

                UpdateScrollItem (cfgSkins[i], user.skinId, item, grid, upItemId, ButtonPifuYulanClick, Type_Skin);
			}			
		}

		/// <summary>
		/// Sorts recharge packs by ascending payment before rows are fetched, and skips packs with
		/// chargeType 0.
		/// </summary>
		private void UpdateDaimond (Transform item, UIGrid grid)
		{
			List<ICharge> ichargeList = ProtoItemManager.getGroup<List<ICharge>> ("ICharges");
			ichargeList.Sort (SortByPay);

			for (int i = 0; i < ichargeList.Count; i++) {
				ICharge iCharge = ichargeList [i];
				if (iCharge.chargeType == 0)
					continue;
				Transform itemTran = GetCachedScrollviewTran (iCharge.shortId, item, grid);
				itemTran.gameObject.SetActive (true);
				GameObject button = null;
				if (iCharge.chargeType == 0) {
					itemTran.Find ("free").gameObject.SetActive (true);
					itemTran.Find ("free/diamond").GetComponent<UILabel> ().text = iCharge.diamond + "";
					button = itemTran.Find ("free/button").gameObject;
				} else {
					// Paid packs show the diamond amount, the gift amount, the icon, and price
					// text set through UpdateLadderText.
					itemTran.Find ("jiangli/shu").GetComponent<UILabel> ().text = "x " + iCharge.diamond;
					itemTran.Find ("jiangli/song").GetComponent<UILabel> ().text = LanguageUtil.GetText ("送") + " " + iCharge.gift;
					itemTran.Find ("icon").GetComponent<UISprite> ().spriteName = iCharge.icon;

					button = itemTran.Find ("jiage").gameObject;
					LanguageUtil.UpdateLadderText(itemTran.Find ("jiage/shu").GetComponent<UILabel> (), iCharge.button);
				}	

				// Stores the charge id on the button so ButtonBuyDiamondClick can look the pack
				// up.
				if (button != null) {
					UIDataCachedStr.Get (button).cacheS = iCharge.id;
					UIEventListener.Get (button, true).onClick = ButtonBuyDiamondClick;
				}
			}
		}

		/// <summary>
		/// For one specific channel id it shows the localized notice stored under the
		/// payment-not-open text key. Otherwise it reads the charge id cached on the button and
		/// starts payment through G6SDKManage.PayLJ.
		/// </summary>
		private void ButtonBuyDiamondClick (GameObject go)
		{
			if (G6SDKManage.LJChannelid == 124000100) {
				Manager.ShowNewmessage (LanguageUtil.GetText("支付未开启_提示语"));
			} else {
				string chargeId = UIDataCachedStr.Get (go).cacheS;
				ICharge iItem = ProtoItemManager.getIItem<ICharge> (chargeId);
				G6SDKManage.PayLJ (iItem, null);
			}
		}

		/// <summary>
		/// Ascending comparator on payment. Example: payments 6 and 30 give -1, so 6 sorts first;
		/// equal payments give 0, and because List.Sort is not stable, their relative order is not
		/// fixed.
		/// </summary>
		private int SortByPay (ICharge x, ICharge y)
		{
			if (x.payment < y.payment) {
				return -1;
			} else {
				return x.payment > y.payment ? 1 : 0;
			}
		}

		/// <summary>
		/// Gets or creates the row for this short id, then fills the icon (skin type only), the
		/// name, and the title and skill details when the item is an IKing. Status markers: if
		/// userpro equals itemShortId, the in-use marker shows; if itemShortId is positive
		/// otherwise, the bought marker shows; if itemShortId is negative, the buy block shows.
		/// Example: with skinId 5, owned id 5 shows in use, owned 7 shows bought, and -1 shows buy;
		/// an id of 0 shows none of the three.
		/// </summary>
		private Transform UpdateScrollItem (IShop iShop, int userpro, Transform transource, UIGrid grid, int itemShortId, UIEventListener.VoidDelegate ButtonYulanClick, int type)
		{
			Transform itemTran = GetCachedScrollviewTran (iShop.GetShortId (), transource, grid);
			itemTran.gameObject.SetActive (true);

			if (type == Type_Skin) {
				itemTran.Find ("icon").GetComponent<UISprite> ().spriteName = iShop.GetIcon ();
			}
			itemTran.Find ("name").GetComponent<UILabel> ().text = iShop.GetName ();

			IKing iking = iShop as IKing;
			if (iking != null) {
				itemTran.Find ("chenghao").GetComponent<UILabel>().text = LanguageUtil.GetText(iking.nickName);
				ISkill iSkill = ProtoItemManager.getIItem<ISkill> (iking.skill);
				itemTran.Find ("jn/icon").GetComponent<UISprite> ().spriteName = iSkill.icon;
				itemTran.Find ("jn/name").GetComponent<UILabel> ().text = LanguageUtil.GetText(iSkill.name) + "：";
				itemTran.Find ("jn/des").GetComponent<UILabel> ().text = LanguageUtil.GetText(iSkill.description);
			}
	
			itemTran.Find ("shiyongzhong").gameObject.SetActive (userpro == itemShortId);
			itemTran.Find ("yigoumai").gameObject.SetActive (itemShortId > 0 && !(userpro == itemShortId));
			itemTran.Find ("goumai").gameObject.SetActive (itemShortId < 0);
			// For a chip price the label shows owned/needed, such as 3/10; any other price type
			// shows just the count.
			if (itemShortId < 0) { 
                string icon;
                int count = iShop.GetShopgoodsNumIcon(out icon);
				itemTran.Find ("goumai/icon").GetComponent<UISprite> ().spriteName = icon;
                if (iShop.GetRewardtype() == (int)ShoppingType.Chip)
                {
                    int hasCount = UserManager.GetUserItemNum(iShop.GetChipid());
                    itemTran.Find("goumai/num").GetComponent<UILabel>().text = string.Format("{0}/{1}", hasCount, count);
                }
                else {
                    itemTran.Find("goumai/num").GetComponent<UILabel>().text = count + string.Empty;
                }		
			}
			// Assigning onClick replaces the earlier handler, so redrawing a reused row does not
			// stack handlers.
			UIEventListener.Get (itemTran.gameObject, true).onClick = ButtonYulanClick;

			return itemTran;
		}

		/// <summary>
		/// Linear scan of the player's owned skins that returns the first entry whose itemId
		/// matches, or null if none does; the two methods below follow the same pattern for kings
		/// and phizs.
		/// </summary>
		public msgmodel.UnitSkin GetPUnitSkinByShortId (int shortId)
		{
			for (int i = 0; i < user.unitSkins.Count; i++) {
				msgmodel.UnitSkin unit = user.unitSkins [i];
				if (unit.itemId == shortId) {
					return unit;
				}
			}
			return null;
		}

		public msgmodel.King GetPKingByShortId (int shortid)
		{
			for (int i = 0; i < user.kings.Count; i++) {
				msgmodel.King king = user.kings [i];
				if (king.itemId == shortid) {
					return king;
				}
			}
			return null;
		}

		public msgmodel.Phiz GetPPhizByShortId (int shortId)
		{
			for (int i = 0; i < user.phizs.Count; i++) {
				msgmodel.Phiz ph = user.phizs [i];
				if (ph.itemId == shortId) {
					return ph;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the cached row for this key, or clones the template under the grid and caches
		/// the clone. Rows are made only once per key, so later refreshes only rewrite their
		/// contents.
		/// </summary>
		private Transform GetCachedScrollviewTran (int key, Transform item, UIGrid grid)
		{
			if (_cachedScrollviewItems.ContainsKey (key)) {
				return _cachedScrollviewItems [key];
			}
			Transform itemTran = Pools.InstantiateUI (item, grid.transform);
			_cachedScrollviewItems.Add (key, itemTran);
			return itemTran;
		}

		/// <summary>
		/// Reverse lookup: it copies the keys to an array, then finds the key whose cached row is
		/// the clicked object; that key is the skin short id. It returns null if no row matches.
		/// The success callback shows the skin tab again without resetting the scroll position.
		/// </summary>
		private UIStoreUnitskinPerview GetUnitskinPerviewPanel (GameObject go)
		{
			int[] keys = new int[_cachedScrollviewItems.Count];
			_cachedScrollviewItems.Keys.CopyTo (keys, 0);
			for (int i = 0; i < keys.Length; i++) {
				if (_cachedScrollviewItems [keys [i]].Equals (go.transform)) {
					UIStoreUnitskinPerview panel = UIStoreUnitskinPerview.Create (keys [i]);
					panel.SetCallback (delegate() {
						SetShowType(Type_Skin);
						Updatecenter(false);
					});
					return panel;
				}
			}
			return null;
		}

		/// <summary>
		/// Re-renders the last rendered type by clearing _lastType first. Because it calls
		/// UpdateScrollview directly, _lastType stays -1 afterwards, so the next Updatecenter
		/// redraws too.
		/// </summary>
		private void UpdateOppanel ()
		{
			int temtype = _lastType;
			_lastType = -1;
			UpdateScrollview (temtype);
		}

		/// <summary>
		/// Reads the emoji id from a label named itemid on the clicked object, or else on its
		/// parent. It opens the emoji preview with uid 0 and state 0, which is the buy state.
		/// </summary>
		private void ButtonBiaoqingYulanClick (GameObject go)
		{
			Transform idTran = go.transform.Find ("itemid");
			if (idTran == null) {
				idTran = go.transform.parent.Find ("itemid");
			}
			IEmoji iEmoji = ProtoItemManager.getIItem<IEmoji> (idTran.GetComponent<UILabel> ().text);

			UIStoreEmojiPerview panel = UIStoreEmojiPerview.Create (UpdateOppanel, iEmoji, 0, 0);
			panel.Show ();
		}

		/// <summary>
		/// Static wrapper so the nested emoji panel can reach the item's price lookup.
		/// </summary>
		private static int GetShopgoodsNumIcon (IShop iItem, out string icon)
		{
			return iItem.GetShopgoodsNumIcon (out icon);
		}

		/// <summary>
		/// Once the hide animation finishes, it unloads assets nothing references any more.
		/// </summary>
		public override void AnimHideFinish ()
		{
			Async.UnloadUnusedAssets ();
		}

		/// <summary>
		/// Shared preview base: the skin short id, the owned item uid used by change requests, the
		/// button state, and a callback run after a successful server reply.
		/// </summary>
		public class UIPerview : UICtrl
		{
			/// <summary>
			/// Passed through LSData.ConvertColor and assigned to each preview model's colorInUI.
			/// </summary>
			public const int Actorcolor = 0xff4628;
			public System.Action _successCallback;
			public int itemid;
			public ulong pitemUid;
			public int stat;

			public void SetCallback (System.Action callback)
			{
				_successCallback = callback;
			}

			public void ButtonCloseClick (GameObject go)
			{
				Hide ();
			}
		}

		public class UIStoreUnitskinPerview : UIPerview
		{
			/// <summary>
			/// Starts in Stat_Buy. If the player's current skin equals shortid, the state becomes
			/// Stat_See. If the skin is found among owned skins instead, the state becomes Stat_Use
			/// and its uid is kept for ButtonUseClick.
			/// </summary>
			public static UIStoreUnitskinPerview Create (int shortid)
			{
				UIStoreUnitskinPerview panel = UIStoreUnitskinPerview.Create<UIStoreUnitskinPerview> ("ui/store/ui_store_pifu_yulan");
				panel.touchSideRemoveSelf = true;
				panel.itemid = shortid;
				panel.stat = Stat_Buy;
				UserProfile up = UserManager.GetUserProfile();
				if (up.skinId == shortid) {
					panel.stat = Stat_See;
				} else {
					for (int i = 0; i < up.unitSkins.Count; i++) {
						if (up.unitSkins [i].itemId == panel.itemid) {
							panel.pitemUid = up.unitSkins [i].uid;
							panel.stat = Stat_Use;
							break;
						}
					}
				}
				return panel;
			}

			/// <summary>
			/// Fills the name and description, then builds the skin's prefab path for each
			/// non-captain unit the player has a soldier for. bundle keeps only the last computed
			/// bundle name, and every collected asset is loaded from that one bundle; with no
			/// qualifying units, bundle stays null and the list stays empty.
			/// </summary>
			public override void ViewDidLoad ()
			{
				IUnitSkin iUnitSkin = ProtoItemManager.getIItem<IUnitSkin> (itemid);
				Transform mban = Find ("anim/ban");

				mban.Find ("name").GetComponent<UILabel> ().text = LanguageUtil.GetText(iUnitSkin.name);
				mban.Find ("des").GetComponent<UILabel> ().text = LanguageUtil.GetText(iUnitSkin.description);

				List<IUnit> iUnits = LSData.allBingUnits;
				string bundle = null;
				UserProfile userProfile = UserManager.GetUserProfile ();
				List<string> bunAssets = new List<string> ();
				for (int i = 0; i < iUnits.Count; i++) {
					IUnit iUnit = iUnits [i];
					if (iUnit.isCaptain || userProfile.GetPSoldierbyItemid(iUnit.shortId) == null) {
						continue;
					}
					AssetName asset = iUnit.GetPrefabPath(iUnitSkin);
					bundle = Bundle.ToBundleName(asset);
					bunAssets.Add(Bundle.ToAssetName(asset));
				}

				// Each loaded prefab gets its own new grid row from GetModelGo. It is scaled by
				// 120, put on the UI layer, centered and tinted with Actorcolor.
				Async.LoadAssets (bundle, bunAssets, delegate(UnityEngine.Object[] objs) {
					for (int i = 0; i < objs.Length; i++) {
						GameObject fabgo = objs [i] as GameObject;
						Transform modelGo = GetModelGo ();
						modelGo.localScale = new Vector3 (120, 120, 120);
						Transform modelpic = Pools.InstantiateUI (fabgo.transform, modelGo);
						NGUITools.SetChildLayer (modelpic, LayerMask.NameToLayer ("UI"));
						modelpic.localPosition = new Vector3 (0, 0, 0);
						modelpic.gameObject.GetComponent<HeroFields> ().colorInUI = LSData.ConvertColor (Actorcolor);
					}
				});

				//shopping
				GameObject shopping = mban.Find ("anniu_goumai").gameObject;
				GameObject usegame = mban.Find ("anniu_shiyong").gameObject;

				// Only the button that matches stat is shown; the guide locks below keep buy and
				// use apart by skin id.
				shopping.SetActive (stat == Stat_Buy);
				usegame.SetActive (stat == Stat_Use);

				//做新手引导锁，严格区分这两个按钮，不然可能无法走新手引导
				shopping.AddComponent<IUMainGuideLocker>().lockName = string.Format("购买_{0}", iUnitSkin.id);
				usegame.AddComponent<IUMainGuideLocker>().lockName = string.Format("使用_{0}", iUnitSkin.id);

                mban.Find("anniu_shiyongzhong").gameObject.SetActive(stat == Stat_See);
                // The price is filled only in the buy state; for a chip price, the owned count is
                // looked up by the chip item's short id and shown as owned/needed.
                if (stat == Stat_Buy)
                {
                    string icon;
                    int count = iUnitSkin.GetShopgoodsNumIcon(out icon);
                    mban.Find("anniu_goumai/icon").GetComponent<UISprite>().spriteName = icon;
                    if (iUnitSkin.type == (int)ShoppingType.Chip)//碎片
                    {
                        int hasCount = UserManager.GetUserItemNum(ProtoItemManager.getIItem<IItem>(iUnitSkin.chipItem).shortId);
                        mban.Find("anniu_goumai/text").GetComponent<UILabel>().text = string.Format("{0}/{1}", hasCount, count);
                    }
                    else
                    {
                        mban.Find("anniu_goumai/text").GetComponent<UILabel>().text = count + string.Empty;
                    }
                }

				UIEventListener.Get (shopping, true).onClick = ButtonBuyClick;
				UIEventListener.Get (usegame, true).onClick = ButtonUseClick;
				UIEventListener.Get (mban.Find ("an_quxiao").gameObject, true).onClick = ButtonCloseClick;
			}

			/// <summary>
			/// Clones the hidden "yulan" template into the grid, re-lays it out and hides the
			/// template; each call adds one more model row.
			/// </summary>
			private Transform GetModelGo ()
			{
				UIGrid grid = Find ("anim/ban/scrollview/scrollview/grid").GetComponent<UIGrid> ();
				Transform temp = grid.transform.Find ("yulan");
				Transform item = Pools.InstantiateUI (temp, grid.transform);
				item.gameObject.SetActive (true);
				grid.Reposition ();
				temp.gameObject.SetActive (false);
				return item;
			}

			/// <summary>
			/// Sends a skin change for the owned uid. On success it runs the callback and hides; on
			/// failure it shows the message ResponseCodeMes produced.
			/// </summary>
			private void ButtonUseClick (GameObject go)
			{
				UserProfile user = UserManager.GetUserProfile ();
				CSChangeSkin cs = new CSChangeSkin {
					player_guid = user.player_guid,
					skinUid = pitemUid
				};
				GTCPMessage.CreatMsg (cs, new SCChangeSkin (), true, delegate (GTCPMessage scMsg) {
					SCChangeSkin sc = (SCChangeSkin)scMsg.GetSCProtoB();
					string response;
					if(ResponseCodeUtil.ResponseCodeMes(scMsg, sc.code, out response))
					{
						if (_successCallback != null) {
							_successCallback ();
						}

						Hide ();
					}
					else{
						Manager.ShowNewmessage(response);
					}
				}, null).SendMessage();
			}

			/// <summary>
			/// Sends a purchase of one skin with the config's money type, and handles the reply the
			/// same way as ButtonUseClick.
			/// </summary>
			private void ButtonBuyClick (GameObject go)
			{
				UserProfile user = UserManager.GetUserProfile ();
                IUnitSkin iitem = ProtoItemManager.getIItem<IUnitSkin>(this.itemid);
                CSBuy cs = new CSBuy {
					player_guid = user.player_guid,
					type = CSBuy.Type.skin,
					buyId = this.itemid,
					moneyType = (ShoppingType)iitem.type,//不直接赋数值防止数值改变与协议不统一
					num = 1,
				};
				GTCPMessage.CreatMsg (cs, new SCBuy (), true, delegate (GTCPMessage scMsg) {
					SCBuy sc = (SCBuy)scMsg.GetSCProtoB();
					string response;
					if(ResponseCodeUtil.ResponseCodeMes(scMsg, sc.code, out response))
					{
						if (_successCallback != null) {
							_successCallback ();
						}
						Hide ();
					}
					else{
						Manager.ShowNewmessage(response);
					}
				}, null).SendMessage();
			}
		}
		//表情预览界面
		public class UIStoreEmojiPerview : UICtrl
		{
			private IEmoji emoji;
			System.Action _successCallback;
			private int emojiState;
			private ulong pEmojiuid;

			/// <summary>
			/// state 0 shows buy, 1 shows use and 2 shows the in-use notice, as the switch in
			/// ViewDidLoad handles them; uid is the owned emoji uid that ButtonUseEmoji sends.
			/// </summary>
			public static UIStoreEmojiPerview Create (Action callback, IEmoji emoji, ulong uid, int state)
			{
				UIStoreEmojiPerview panel = Create<UIStoreEmojiPerview> ("ui/store/ui_shangcheng_biaoqing_yulan");
				panel.emojiState = state;
				panel.emoji = emoji;
				panel._successCallback = callback;
				panel.pEmojiuid = uid;
				panel.touchSideRemoveSelf = true;
				return panel;
			}

			public override void ViewDidLoad ()
			{
				UserProfile user = UserManager.GetUserProfile ();

				// Scales the four icon slots to 100.
				for (int i = 0, len = 4; i < len; i++) {
					GameObject go = Find (string.Format ("conter/conter_anim/pannel/ic/ic_{0}", i)).gameObject;

					go.transform.localScale = new Vector3 (100, 100, 100);

					string fabPath = LSData.GetEmojiPrefabPath (emoji);
				}

				UIEventListener.Get (Find ("leftBottom/leftBottom_anim/anniu_fanhui").gameObject, true).onClick = ButtonCloseClick;
				int count = 0;
				string icon = string.Empty;
				// In the buy state with a chip price, fewer chips than needed (for example 3/10)
				// swaps in the BUTTON_NO_SMALL sprite and clears the click handler, so the button
				// stops working.
				switch (emojiState) {
				case 0://没购买

					count = UIStore.GetShopgoodsNumIcon (emoji, out icon);
					GameObject shopping = Find ("conter/conter_anim/pannel/anniu_goumai").gameObject;
					shopping.SetActive (true);
					UIEventListener.Get (shopping, true).onClick = ButtonBuyEmoji;
					string countString = string.Empty;
					if (emoji.type == (int)ShoppingType.Chip) {
						int hasCount = UserManager.GetUserItemNum (emoji.shortId);
						countString = string.Format ("{0}/{1}", hasCount, count);

						if (hasCount < count) {
							shopping.GetComponent<UISprite> ().spriteName = BUTTON_NO_SMALL;
							UIEventListener.Get (shopping, true).onClick = null;
						}
					} else {
						countString = count + string.Empty;
					}
					Find ("conter/conter_anim/pannel/anniu_goumai/text").GetComponent<UILabel> ().text = countString;
					Find ("conter/conter_anim/pannel/anniu_goumai/icon").GetComponent<UISprite> ().spriteName = icon;

					break;
				case 1:	
				    GameObject usegame = Find ("conter/conter_anim/pannel/anniu_shiyong").gameObject;
                        usegame.SetActive (true);
						UIEventListener.Get (usegame,true).onClick = ButtonUseEmoji;
						break;
				case 2:	
					    GameObject tishi = Find ("conter/conter_anim/pannel/tishi_shiyongzhong").gameObject;
					    tishi.SetActive (true);
						break;
				default:
					break;
				}
            



			}
			/// <summary>
			/// Sends a phiz change for the stored uid. On success it runs the callback and hides;
			/// otherwise it shows the error text.
			/// </summary>
			private void ButtonUseEmoji (GameObject go)
			{
				UserProfile user = UserManager.GetUserProfile ();
				CSChangePhiz csp = new CSChangePhiz {
					player_guid = user.player_guid,
					phizUid = pEmojiuid
				};
				GTCPMessage.CreatMsg (csp, new SCChangePhiz (), true, delegate (GTCPMessage scMsg) {
					SCChangePhiz sc = (SCChangePhiz)scMsg.GetSCProtoB();
					string response;
					if(ResponseCodeUtil.ResponseCodeMes(scMsg, sc.code, out response))
					{
						if (_successCallback != null) {
							_successCallback ();
						}

						Hide ();
					}
					else{
						Manager.ShowNewmessage(response);
					}
				}, null).SendMessage();
			}
			/// <summary>
			/// Sends a purchase of one emoji by short id with its config money type, handling the
			/// reply like ButtonUseEmoji.
			/// </summary>
			private void ButtonBuyEmoji (GameObject go)
			{
				UserProfile user = UserManager.GetUserProfile ();
				CSBuy cs = new CSBuy {
					player_guid = user.player_guid,
					type = CSBuy.Type.emoji,
					buyId = this.emoji.shortId,
					moneyType = (msgmodel.ShoppingType)emoji.type,//不直接赋数值防止数值改变与协议不统一
					num = 1,
				};
				GTCPMessage.CreatMsg (cs, new SCBuy (), true, delegate (GTCPMessage scMsg) {
					SCBuy sc = (SCBuy)scMsg.GetSCProtoB();
					string response;
					if(ResponseCodeUtil.ResponseCodeMes(scMsg, sc.code, out response))
					{
						if (_successCallback != null) {
							_successCallback ();
						}
						Hide ();
					}
					else{
						Manager.ShowNewmessage(response);
					}
				}, null).SendMessage();
			}

			public void ButtonCloseClick (GameObject go)
			{
				Hide ();
			}
		}
	}
}

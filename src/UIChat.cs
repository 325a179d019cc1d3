/*
 * Runs the chat screen with three tabs (broadcast, world and friend), each with its own scroll
 * view and a pool of item rows that is created once at load and then reused. Selecting a tab, or
 * the one-second poll in Update, calls UpdateCenter, which switches the visible tab roots and has
 * UpdateItems rewrite that tab's rows from ChatManager when there are new messages or a refresh is
 * forced. SetScrollviewItem lays out and sizes one row. Tapping another player's avatar loads
 * their profile into the xinxi panel, whose buttons call the server. Broadcasts go through
 * UIBroadcastRelease; world and friend messages are sent from here.
 */
using UnityEngine;
using System.Collections.Generic;
using msgmodel;
using obneto.game.tcp.pro;
using obneto.game.model;

namespace obneto.game
{
    public class UIChat : UICtrl
    {
        /// <summary>
        /// Seconds of real time between polls in Update. Because realtimeSinceStartup is used, the
        /// poll keeps running when Time.timeScale is zero.
        /// </summary>
        public const float UpdateChatInterval = 1f;
        private float _updateTime;
        private UITag uiToptag;
        private Transform center;
        private Transform ziyuan;
        /// <summary>
        /// Index of the tab currently drawn, one of the Type_ constants. The value -1 means nothing
        /// has been drawn yet, so any tab index differs from it.
        /// </summary>
        private int _lastIndex = -1;
        private const int Type_Broadcast = 0;
        private const int Type_All = 1;
        private const int Type_Friend = 2;
        /// <summary>
        /// Row pools for each tab, keyed by the Type_ constants and filled once by
        /// InitScrollviewItems. Rows are hidden and shown rather than created for each message.
        /// </summary>
        private Dictionary<int, Transform[]> ItemsCached;
        private UserProfile user;
		/// <summary>
		/// Scroll view of the tab last filled by UpdateItems. It stays null until some tab has had
		/// content, and Update's drag check reads it.
		/// </summary>
		private UIScrollView activeScrollview;

        public UIChat() : base()
        {

        }

        public static UIChat Create()
        {
            UIChat t = UICtrl.Create<UIChat>("ui/chat/ui_liaotian");
            t.user = UserManager.GetUserProfile();
            return t;
        }

        public override void ViewDidLoad()
        {
            ziyuan = Find("topRight/anim_topRight/ziyuan");
            center = Find("center/anim_center");
            center.Find("xinxi").gameObject.SetActive(false);
            InitScrollviewItems();
            InitButtons();
            UpdateTopRight();
            // Forces both the tab switch and the data rewrite, so the broadcast tab is filled on
            // open even when ChatManager reports nothing new.
            UpdateCenter(0,true,true);
        }

        /// <summary>
        /// isForceUI resets _lastIndex so the same tab is redrawn; without it a repeated index is
        /// ignored. isForceData makes UpdateItems rewrite the rows even when no new messages are
        /// reported.
        /// </summary>
        private void UpdateCenter(int selectIndex,bool isForceUI = false,bool isForceData = false)
        {
            if (isForceUI)
            {
                _lastIndex = -1;
            }

            if (selectIndex == _lastIndex)
            {
                return;
            }
            center.Find("guangbo").gameObject.SetActive(selectIndex == Type_Broadcast);
            center.Find("shijie").gameObject.SetActive(selectIndex == Type_All);
            center.Find("haoyou").gameObject.SetActive(selectIndex == Type_Friend);

            _lastIndex = selectIndex;
            UpdateItems(isForceData);
        }

        void Update()
        {
            // Example: after a poll at 10.0s, the next refresh runs on the first frame after
            // 11.0s.
            if (Time.realtimeSinceStartup - _updateTime > UpdateChatInterval)
            {
                _updateTime = Time.realtimeSinceStartup;

                // UpdateItems repositions the grid and resets the scroll view, so the poll skips
                // this second while the player drags. Because isForceData stays false here, rows
                // are only rewritten when new messages are reported.
                if (!_isDragging())
                {
                    UpdateCenter(_lastIndex,true);
                }
            }

            // The top-right currency labels are redrawn on every frame in which the shared money
            // flag is set.
            if (DSCUserBaseMessage.IsUpdateMoney)
            {
                UpdateTopRight();
            }
        }

        private bool _isDragging()
        {
            bool result = false;
            if (activeScrollview != null)
            {
                result = activeScrollview.isDragging;
            }
            return result;
        }

        /// <summary>
        /// For each tab, creates as many hidden copies of that tab's template item as the matching
        /// ChatManager maximum, under the template's grid. The pool size caps how many messages a
        /// tab can show.
        /// </summary>
        private void InitScrollviewItems()
        {
            ItemsCached = new Dictionary<int,Transform[]>();
            Transform[] broadcastItems = new Transform[ChatManager.broadcastMax];
            Transform[] allItems = new Transform[ChatManager.allMessageMax];
            Transform[] friendItems = new Transform[ChatManager.friendMessageMax];

            // guangbo
            var scrollview = center.Find("guangbo/scrollview");
            var grid = scrollview.Find("scrollview/grid");
            var item = scrollview.Find("scrollview/grid/item");

            for (int i = 0; i < broadcastItems.Length; i++)
            {
                var newTransform = Pools.InstantiateUI(item,grid);
                newTransform.gameObject.SetActive(false);
                broadcastItems[i] = newTransform;
            }

            // world

            scrollview = center.Find("shijie/scrollview");
            grid = scrollview.Find("scrollview/grid");
            item = scrollview.Find("scrollview/grid/item");
            for (int i = 0; i < allItems.Length; i++)
            {
                var newTransform = Pools.InstantiateUI(item,grid);
                newTransform.gameObject.SetActive(false);
                allItems[i] = newTransform;
            }

            scrollview = center.Find("haoyou/scrollview");
            grid = scrollview.Find("scrollview/grid");
            item = scrollview.Find("scrollview/grid/item");
            for (int i = 0; i < friendItems.Length; i++)
            {
                var newTransform = Pools.InstantiateUI(item,grid);
                newTransform.gameObject.SetActive(false);
                friendItems[i] = newTransform;
            }

            // These keys must match the Type_ constants, because UpdateItems looks up the rows
            // with _lastIndex.
            ItemsCached.Add(Type_Broadcast,broadcastItems);
            ItemsCached.Add(Type_All,allItems);
            ItemsCached.Add(Type_Friend,friendItems);
        }

        void UpdateItems(bool isForceData = false)
        {
            // 设置滚动视图
            Transform parentTrans = center.Find("guangbo/scrollview");
            bool isNew;
            ChatContent[] contents = ChatManager.GetAllHasNew(ChatChannel.chat_broadcast,out isNew);
            if (_lastIndex == Type_All)
            {
                parentTrans = center.Find("shijie/scrollview");
                contents = ChatManager.GetAllHasNew(ChatChannel.chat_all,out isNew);
            }
            else if (_lastIndex == Type_Friend)
            {
                parentTrans = center.Find("haoyou/scrollview");
                contents = ChatManager.GetAllHasNew(ChatChannel.chat_friend,out isNew);
            }

            // With no messages, the rows keep whatever they last showed and activeScrollview is
            // left unchanged.
            if (contents == null || contents.Length == 0)
            {
                return;
            }

            // Each tab keeps its own pool, so skipping here leaves this tab's last-written rows
            // visible after switching back to it.
            if (!isNew && !isForceData)
            {
                return;
            }

            XLUIGrid uiGrid = parentTrans.Find("scrollview/grid").GetComponent<XLUIGrid>();
            activeScrollview = parentTrans.Find("scrollview").GetComponent<UIScrollView>();

            Transform[] items = ItemsCached[_lastIndex];

            // Rows past the message count, or holding a null entry, are hidden; messages past the
            // pool size are not shown. Example: 30 rows and 12 messages show rows 0 to 11 and hide
            // rows 12 to 29.
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (i < contents.Length)
                {
                    var content = contents[i];
                    if (content != null)
                    {
						SetScrollviewItem(content,item);
                        item.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            // Reposition restacks the rows using the widget heights that SetScrollviewItem just
            // set.
            uiGrid.Reposition();
            activeScrollview.ResetPosition();
        }

        /// <summary>
        /// Own messages use the "self" layout, except on the broadcast tab, where every row uses
        /// "other". The row's UIWidget height is set at the end so the grid can stack the rows.
        /// </summary>
        void SetScrollviewItem(ChatContent data,Transform item)
        {
            bool isSelf = false;
            Transform itemTrans = item.Find("other");
            if (_lastIndex != Type_Broadcast && data.from_guid == user.player_guid)
            {
                isSelf = true;
                itemTrans = item.Find("self");
            }
            item.Find("other").gameObject.SetActive(!isSelf);
            item.Find("self").gameObject.SetActive(isSelf);
            var header = itemTrans.Find("touxiang");
            header.GetComponent<UISprite>().spriteName = data.header;
            if (!isSelf)
            {
                // Tapping another sender's avatar requests that player's info by guid and fills
                // the xinxi panel. The sex shown there comes from this chat entry, not from the
                // reply.
                ButtonMsgSub.InitBMSButton(header.gameObject,
                    data.from_guid,
                    ServerMessageTypes.RequestChatPlayerInfo,
                    (ProtoBuf.IExtensible scPB) =>
                    {
                        SCChatPlayerInfo sc = scPB as SCChatPlayerInfo;
                        UpdateInfoXinxi(sc,data.sex);
                    },
                    null);
            }

            // The avatar sprite height plus 10 is the minimum row height.
            var headerHeight = header.GetComponent<UISprite>().height + 10;

            header.Find("xingbie").GetComponent<UISprite>().spriteName = UISelfInfoEdit.GetSexIcon(data.sex);
            var height = 0;
            var contentLabel = itemTrans.Find("txt").GetComponent<UILabel>();
            contentLabel.text = data.chat_content;
            var bubble = itemTrans.Find("di");
            if (!isSelf)
            {
                // Rows for other players start with the height of the name strip, and their bubble
                // is the label height plus 28.
                height += itemTrans.Find("namedi").GetComponent<UISprite>().height;

                itemTrans.Find("name").GetComponent<UILabel>().text = data.name;

                var ladder = ProtoItemManager.getIItem<ILadder>(data.ladder_id);
                LadderInfoLogic.InitLadderLabel(itemTrans.Find("duanwei").gameObject,
                    ladder,
                    8);

                // The time is shown as year/month/day hour:minute, with the hour and minute passed
                // through NumberUtil.GetDoubleIntNumS.
                System.DateTime date = TimeUtil.GetDataTime(data.send_time);
                itemTrans.Find("time").GetComponent<UILabel>().text = string.Format("{0}/{1}/{2} {3}:{4}",
                    date.Year,
                    date.Month,
                    date.Day,
                    NumberUtil.GetDoubleIntNumS(date.Hour),
                    NumberUtil.GetDoubleIntNumS(date.Minute));

                bubble.GetComponent<UISprite>().height = contentLabel.height + 28;
            }
            else
            {
                // Own messages have no name strip. The bubble fits the label with 22 extra width
                // and 10 extra height, but is kept at least headerHeight minus 18 tall.
                bubble.GetComponent<UISprite>().width = contentLabel.width + 22;
                bubble.GetComponent<UISprite>().height = contentLabel.height + 10;
                if (bubble.GetComponent<UISprite>().height < headerHeight - 18)
                {
                    bubble.GetComponent<UISprite>().height = headerHeight - 18;
                }
            }

            // Worked numbers: an 80-pixel avatar gives headerHeight 90. An own message with a
            // 30-pixel label gets a 40-pixel bubble, raised to 72, so height is 74 and is then
            // raised to 90. Another player's message with a 20-pixel name strip and a 50-pixel
            // label gets a 78-pixel bubble, so height is 20+80=100.
            height += (bubble.GetComponent<UISprite>().height + 2);
            if (height < headerHeight)
            {
                height = headerHeight;
            }
            UIWidget widget = item.GetComponent<UIWidget>();
            widget.height = height;
        }

        /// <summary>
        /// Fills and shows the xinxi panel from a player-info reply. Each call rebinds the follow,
        /// unfollow and view buttons to this player's guid.
        /// </summary>
        void UpdateInfoXinxi(SCChatPlayerInfo info, int sex)
        {
            Transform xinxi = center.Find("xinxi");
            if (!xinxi.gameObject.activeSelf)
            {
                xinxi.gameObject.SetActive(true);
            }

			var ladder = ProtoItemManager.getIItem<ILadder>(info.ladder_id);
			LadderInfoLogic.InitLadderLabel(xinxi.Find("duanwei").gameObject,
                ladder,
                LadderInfoLogic.Show_Level);

            xinxi.Find("name").GetComponent<UILabel>().text = info.name;

            var header = xinxi.Find("touxiang");
            header.GetComponent<UISprite>().spriteName = info.header;
            header.Find("xingbie").GetComponent<UISprite>().spriteName = UISelfInfoEdit.GetSexIcon(sex);

            Transform fans = xinxi.Find("fensi/shu");
            fans.GetComponent<UILabel>().text = info.fans + string.Empty;
            xinxi.Find("guanzhu/shu").GetComponent<UILabel>().text = info.follows + string.Empty;

            // The location label is filled whenever GPSManager invokes this callback.
            new GPSManager().GetGPS(info.position,
                (string locationS) =>
                {
                    xinxi.Find("dingwei/txt").GetComponent<UILabel>().text = locationS;
                });

            var guanzhu = xinxi.Find("an_guanzhu").gameObject;
            var yiguanzhu = xinxi.Find("an_yiguanzhu").gameObject;
            var chakan = xinxi.Find("an_chakan").gameObject;
            guanzhu.SetActive(false);
            yiguanzhu.SetActive(false);

            // Only one of the follow and already-followed buttons is shown. Already-followed
            // appears when the friend list holds this guid with status Stranger or FollowFans;
            // follow appears otherwise, including when the guid is not in the list.
            var pf = user.GetPFriendsItem(info.from_guid);
            if((pf != null) && 
                (pf.stats == Friend.FriendStat.Stranger ||
                 pf.stats == Friend.FriendStat.FollowFans))
            {
                yiguanzhu.SetActive(true);
            }
            else
            {
                guanzhu.SetActive(true);
            }
            ButtonMsgSub.InitBMSButton(guanzhu,
                info.from_guid,
                ServerMessageTypes.RequestFollow,
                (ProtoBuf.IExtensible scPB) =>
                {
                    SCFollow sc = scPB as SCFollow;
                    guanzhu.SetActive(false);
                    yiguanzhu.SetActive(true);
                    // The fan count is parsed back from the label, which was set from info.fans,
                    // and is changed by one locally rather than fetched again. Unfollow below
                    // subtracts one the same way.
                    int fansCount = int.Parse(fans.GetComponent<UILabel>().text) + 1;
                    fans.GetComponent<UILabel>().text = fansCount + string.Empty;
                },
                null);

            ButtonMsgSub.InitBMSButton(yiguanzhu,
                info.from_guid,
                ServerMessageTypes.CancleFollow,
                (ProtoBuf.IExtensible scPB) =>
                {
                    guanzhu.SetActive(true);
                    yiguanzhu.SetActive(false);
                    int fansCount = int.Parse(fans.GetComponent<UILabel>().text) - 1;
                    fans.GetComponent<UILabel>().text = fansCount + string.Empty;
                },
                null);

            // The view button fetches the player's search record and opens UIPlayerInfo with it.
            ButtonMsgSub.InitBMSButton(chakan,
                info.from_guid,
                ServerMessageTypes.RequestSearchUser,
                (ProtoBuf.IExtensible scPB) =>
                {
                    SCSearchUser sc = scPB as SCSearchUser;
                    UIPlayerInfo.Create(sc.seatchuser,sc.like).Show();
                },
                null);
        }

        /// <summary>
        /// Both send buttons share ButtonSendClick, which branches on the current tab. The
        /// broadcast button also shows the diamond cost.
        /// </summary>
        void InitButtons()
        {
            // 返回按钮
            UIEventListener.Get(Find("topLeft/topLeft/an_fanhui").gameObject,true)
                .onClick = ButtonCloseClick;
            UIEventListener.Get(center.Find("guangbo/an_fabu").gameObject,true)
                .onClick = ButtonSendClick;
            center.Find("guangbo/an_fabu/shu").GetComponent<UILabel>().text = GlobalDefinition.ClientParmeter.chatAllCost + string.Empty;
            UIEventListener.Get(center.Find("shijie/an_fabu").gameObject,true)
                .onClick = ButtonSendClick;
            UIEventListener.Get(ziyuan.Find("jia").gameObject,true)
                .onClick = ButtonBuydiamondClick;

            List<GameObject> tabList = new List<GameObject>();
            tabList.Add(center.Find("toptag/anniu_guangbo").gameObject);
            tabList.Add(center.Find("toptag/anniu_shijie").gameObject);
            tabList.Add(center.Find("toptag/anniu_haoyou").gameObject);
            // The tab callback calls UpdateCenter without forcing. Tapping the current tab
            // therefore does nothing, and a tab switched to is only rewritten when it has new
            // messages.
            uiToptag = UITag.CreatTag(tabList,
                new Color32(210,210,210,255),
                new Color32(84,20,28,255),
                new Color32(255,255,255,60),
                new Color32(254,207,28,255),
                null,
                null,
                0,
                (int selectIndex) =>
                {
                    UpdateCenter(selectIndex);
                });
        }

        public void UpdateTopRight()
        {
            ziyuan.transform.Find("jinbi/shu").GetComponent<UILabel>().text = NumberUtil.GetNumSWithK(user.gold);
            ziyuan.transform.Find("xunzhang/shu").GetComponent<UILabel>().text = NumberUtil.GetNumSWithK(user.cup);
            ziyuan.transform.Find("zuan/shu").GetComponent<UILabel>().text = NumberUtil.GetNumSWithK(user.diamond);
        }

        void ButtonBuydiamondClick(GameObject go)
        {
            Manager.ShowNewmessage(LanguageUtil.GetText("支付未开启_提示语"));
        }

        /// <summary>
        /// Clears ChatManager's show-add callback whenever this screen is disabled;
        /// ButtonCloseClick also clears it before hiding.
        /// </summary>
        void OnDisable()
        {
            ChatManager.GetInstance().SetShowAddCallback(null);
        }

        void ButtonSendClick(GameObject go)
        {
            ILadder ladderChatW = ProtoItemManager.getIItem<ILadder>(GlobalDefinition.ClientParmeter.chatWorldLadder);
            ILadder userLadder = ProtoItemManager.getIItem<ILadder>(user.ladderId);
            // Same ladder gate as in UIBroadcastRelease: players below the configured world-chat
            // ladder level get a tip, and nothing is sent.
            if (userLadder.level < ladderChatW.level)
            {
                string tip = string.Format(LanguageUtil.GetText("达到{0}段位才能发言"),
                    LanguageUtil.GetText(ladderChatW.name));
                Manager.ShowNewmessage(tip);
                return;
            }

            // The broadcast tab does not send from here. It checks the diamond balance against the
            // configured cost, then opens UIBroadcastRelease, which sends the text.
            if (_lastIndex == Type_Broadcast)
            {
                if (user.diamond < GlobalDefinition.ClientParmeter.chatAllCost)
                {
                    Manager.ShowNewmessage(LanguageUtil.GetText("没有足够的钻石"));
                }
                else
                {
                    UIBroadcastRelease.Create().Show();
                }
                return;
            }

            // On every tab other than broadcast, the text is read from the shijie input. The
            // channel stays chat_all unless the friend branch below changes it.
            string content = CheckStr(center.Find("shijie/sendcontent").GetComponent<UIInput>().value);

            CSSendChat sendmsg = new CSSendChat()
            {
                player_guid = user.player_guid,
                chat_content = content,
                channel_id = ChatChannel.chat_all
            };
            
            if (_lastIndex == Type_All)
            {
                if (content == null)
                {
                    return;
                }
            }
            else if (_lastIndex == Type_Friend)
            {
                sendmsg.channel_id = ChatChannel.chat_friend;
            }

            GTCPMessage.CreatMsg(sendmsg,
                new SCChatError(),
                true,
                (GTCPMessage scMsg) =>
                {
                    Manager.HideWaiting();
                    SCChatError sc = scMsg.GetSCProtoB() as SCChatError;
                    string errorStr;
                    if (ResponseCodeUtil.ResponseCodeMes(scMsg,
                        sc.code,
                        out errorStr))
                    {
                        // A successful send clears the input; on an error the text stays so it can
                        // be edited.
                        center.Find("shijie/sendcontent").GetComponent<UIInput>().value = null;
                    }
                    else
                    {
                        Manager.ShowNewmessage(errorStr);
                    }
                },
                () =>
                {
                    Manager.HideWaiting();
                    Manager.ShowNewmessage("Time Out");
                }).SendMessage();
        }

        /// <summary>
        /// Trims the text and returns null after showing a localized message when the result is
        /// empty or TextFiltra flags it. Callers here and in UIBroadcastRelease stop sending on
        /// null.
        /// </summary>
        public static string CheckStr(string str)
        {
            str = str.Trim();
            if (string.IsNullOrEmpty(str))
            {
                Manager.ShowNewmessage(LanguageUtil.GetText("内容不能为空"));
                return null;
            }

            if (TextFiltra.IsIillegalS(str))
            {
                Manager.ShowNewmessage(LanguageUtil.GetText("屏蔽字库_提示语"));
                return null;
            }
            return str;
        }

        void ButtonCloseClick(GameObject go)
        {
            ChatManager.GetInstance().SetShowAddCallback(null);
            Hide();
        }
    }
}

/*
 * Shows a popup where the player types a broadcast chat message, shows the configured broadcast
 * cost on its send button and sends the text on the broadcast channel. Sending first compares the
 * player's ladder level with the configured minimum, then validates the text through
 * UIChat.CheckStr. The server reply or a timeout ends the waiting indicator.
 */
using UnityEngine;
using msgmodel;
using obneto.game.tcp.pro;
using obneto.game.model;

namespace obneto.game
{
	public class UIBroadcastRelease : UICtrl
	{
		private UserProfile user;
		private Transform pannel;
        
		public UIBroadcastRelease () : base()
		{
		}

		public static UIBroadcastRelease Create()
		{
			UIBroadcastRelease t = UICtrl.Create<UIBroadcastRelease>("ui/chat/ui_tanchu_fabuguangbo");
			t.touchSideRemoveSelf = true;
			return t;
		}

		public override void ViewDidLoad ()
		{
			user = UserManager.GetUserProfile();
			pannel = Find("anim/pannel");

			UIEventListener.Get(pannel.Find("an_fabu").gameObject,
                true)
				.onClick = ButtonSendClick;
			pannel.Find("an_fabu/shu").GetComponent<UILabel>().text = GlobalDefinition.ClientParmeter.chatAllCost + string.Empty;

			UIEventListener.Get(pannel.Find("an_quxiao").gameObject,
                true)
				.onClick = ButtonCloseClick;
		}

		void ButtonSendClick(GameObject go)
		{ 

			ILadder ladderChatW = ProtoItemManager.getIItem<ILadder>(GlobalDefinition.ClientParmeter.chatWorldLadder);
			ILadder userLadder = ProtoItemManager.getIItem<ILadder>(user.ladderId);
			// Players below the level of the configured world-chat ladder get a localized tip
			// naming that ladder, and nothing is sent.
			if (userLadder.level < ladderChatW.level)
			{
				string tip = string.Format(LanguageUtil.GetText("达到{0}段位才能发言"),
					                LanguageUtil.GetText(ladderChatW.name)); 
				Manager.ShowNewmessage(tip);
				return;
			}

            // 广播检测
            string content = UIChat.CheckStr(pannel.Find("input").GetComponent<UIInput>().value);

            // CheckStr has already shown the reason (empty or filtered text) when it returns null,
            // so returning silently is enough here.
            if (content == null)
            {
                return;
            }
            CSSendChat sendmsg = new CSSendChat()
            {
                player_guid = user.player_guid,
                chat_content = content,
				channel_id = ChatChannel.chat_broadcast
            };
			
			GTCPMessage.CreatMsg(sendmsg,
				new SCChatError(),
				true,
				(GTCPMessage scMsg) =>
				{
					Manager.HideWaiting();
					SCChatError sc = scMsg.GetSCProtoB() as SCChatError;
					string errorStr;
					if (ResponseCodeUtil.ResponseCodeMes(scMsg,sc.code,out errorStr))
					{
					}
					else
					{
						Manager.ShowNewmessage(errorStr);
					}
					// The popup closes after any server reply, whether the code was accepted or an
					// error message was shown. On timeout it stays open, so the text can be sent
					// again.
					ButtonCloseClick(null);
				},
				() =>
				{
					Manager.HideWaiting();
					Manager.ShowNewmessage("Time Out");
				}).SendMessage();
		}

        // 关闭或取消
        void ButtonCloseClick(GameObject go)
        {
            Hide();
        }
	}
}

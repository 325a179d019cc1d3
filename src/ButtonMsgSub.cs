using System;
using msgmodel;
using obneto.game.tcp.pro;
using ProtoBuf;
using UnityEngine;

namespace obneto.game
{
    // 按钮点一下就向服务器发请求 (查看/关注/取消关注/查找玩家/点赞), 成功回调 onSuccess(sc), 失败提示并回调 onFail
    public static class ButtonMsgSub
    {
        /// <summary>
        /// Replaces any earlier click handler on the button, so binding again rebinds. The player
        /// guid is read on each click, not at bind time. A type outside the four cases makes the
        /// click do nothing.
        /// </summary>
        public static void InitBMSButton(GameObject button, ulong targetGuid, ServerMessageTypes type, Action<IExtensible> onSuccess, Action onFail)
        {
            UIEventListener.Get(button).onClick = go =>
            {
                // Read per click so the profile current at click time is used.
                ulong self = UserManager.GetUserProfile().player_guid;
                switch (type)
                {
                    case ServerMessageTypes.RequestChatPlayerInfo:
                        Send(new CSChatPlayerInfo { player_guid = self, target_guid = targetGuid }, new SCChatPlayerInfo(), onSuccess, onFail);
                        break;
                    case ServerMessageTypes.RequestFollow:
                        Send(new CSFollow { player_guid = self, target_guid = targetGuid }, new SCFollow(), onSuccess, onFail);
                        break;
                    case ServerMessageTypes.CancleFollow:
                        Send(new CSCancleFollow { player_guid = self, target_guid = targetGuid }, new SCCancleFollow(), onSuccess, onFail);
                        break;
                    case ServerMessageTypes.RequestSearchUser:
                        Send(new CSSearchUser { player_guid = self, target_guid = targetGuid }, new SCSearchUser(), onSuccess, onFail);
                        break;
                }
            };
        }

        /// <summary>
        /// SCRequest variant: only LIKE, FOLLOW and UN_FOLLOW send anything; any other value makes
        /// the click do nothing.
        /// </summary>
        public static void InitBMSButton(GameObject button, ulong targetGuid, SCRequest type, Action<IExtensible> onSuccess, Action onFail)
        {
            UIEventListener.Get(button).onClick = go =>
            {
                ulong self = UserManager.GetUserProfile().player_guid;
                switch (type)
                {
                    case SCRequest.LIKE:
                        Send(new CSLike { player_guid = self, target_guid = targetGuid }, new SCLike(), onSuccess, onFail);
                        break;
                    case SCRequest.FOLLOW:
                        Send(new CSFollow { player_guid = self, target_guid = targetGuid }, new SCFollow(), onSuccess, onFail);
                        break;
                    case SCRequest.UN_FOLLOW:
                        Send(new CSCancleFollow { player_guid = self, target_guid = targetGuid }, new SCCancleFollow(), onSuccess, onFail);
                        break;
                }
            };
        }

        /// <summary>
        /// sc is the empty response object to fill. Both callbacks are optional. A failure code
        /// shows the server message, then onFail. A timeout hides the waiting indicator, shows
        /// "Time Out", then onFail.
        /// </summary>
        static void Send(IProtoObject cs, IProtoObject sc, Action<IExtensible> onSuccess, Action onFail)
        {
            GTCPMessage.CreatMsg(cs, sc, true, scMsg =>
            {
                object rev = scMsg.GetSCProtoB();
                string mes;
                if (scMsg.ResponseCodeMes(CodeOf(rev), out mes))
                {
                    // The response is handed over as IExtensible, so every response type used here
                    // must implement it.
                    if (onSuccess != null) onSuccess((IExtensible)rev);
                }
                else
                {
                    Manager.ShowNewmessage(mes);
                    if (onFail != null) onFail();
                }
            }, () =>
            {
                Manager.HideWaiting();
                Manager.ShowNewmessage("Time Out");
                if (onFail != null) onFail();
            }).SendMessage();
        }

        /// <summary>
        /// A response type missing from this switch always counts as fail. A new request type needs
        /// a case here, or it reports failure even when the server succeeded.
        /// </summary>
        static ResponseCode CodeOf(object sc)
        {
            switch (sc)
            {
                case SCChatPlayerInfo info: return info.code;
                case SCFollow follow: return follow.code;
                case SCCancleFollow cancel: return cancel.code;
                case SCSearchUser search: return search.code;
                case SCLike like: return like.code;
            }
            return ResponseCode.fail;
        }
    }
}

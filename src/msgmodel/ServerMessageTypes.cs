/*
 * Four message kinds, with implicit values 0 to 3 in order.
 */
namespace msgmodel
{
    public enum ServerMessageTypes { RequestChatPlayerInfo, RequestFollow, CancleFollow, RequestSearchUser }
}

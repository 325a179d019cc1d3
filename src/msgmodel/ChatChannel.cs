/*
 * Chat channel enum whose members take the values 0, 1 and 2 in declared order.
 */
namespace msgmodel
{
    public enum ChatChannel { chat_all, chat_broadcast, chat_friend }
}

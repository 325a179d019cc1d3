/*
 * Lazy singleton that keeps pushed chat lines per channel and trims each list to its cap. Each new
 * line flags its channel as having unread lines and is forwarded to one display callback.
 * GetAllHasNew reads and clears that flag.
 */
namespace obneto.game.tcp.pro
{
    using System;
    using System.Collections.Generic;
    using msgmodel;

    // 推来的聊天按频道保存, 每个频道最多保留各自上限条
    public class ChatManager
    {
        public const int broadcastMax = 20;
        public const int allMessageMax = 50;
        public const int friendMessageMax = 50;

        private static ChatManager _instance;
        private readonly Dictionary<ChatChannel, List<ChatContent>> _lines = new Dictionary<ChatChannel, List<ChatContent>>();
        /// <summary>
        /// Channels that received a line since their last GetAllHasNew call.
        /// </summary>
        private readonly HashSet<ChatChannel> _new = new HashSet<ChatChannel>();
        private Action<ChatChannel, ChatContent> _showAddCallback;

        public static ChatManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ChatManager();
            }
            return _instance;
        }

        /// <summary>
        /// Only one callback is kept. A later call replaces it, and null turns notification off.
        /// </summary>
        public void SetShowAddCallback(Action<ChatChannel, ChatContent> callback)
        {
            _showAddCallback = callback;
        }

        public void Add(ChatChannel channel, ChatContent content)
        {
            List<ChatContent> lines;
            if (!_lines.TryGetValue(channel, out lines))
            {
                _lines[channel] = lines = new List<ChatContent>();
            }
            lines.Add(content);
            // Broadcast keeps 20 lines, chat_all keeps 50, and every other channel falls through
            // to friendMessageMax.
            int max = channel == ChatChannel.chat_broadcast ? broadcastMax : channel == ChatChannel.chat_all ? allMessageMax : friendMessageMax;
            if (lines.Count > max)
            {
                // Drops the oldest lines. For example, a 21st broadcast line gives 21 > 20, so
                // RemoveRange(0, 1) removes the first line.
                lines.RemoveRange(0, lines.Count - max);
            }
            _new.Add(channel);
            if (_showAddCallback != null)
            {
                _showAddCallback(channel, content);
            }
        }

        // 频道的全部消息 (旧的在前); isNew: 上次取过之后有没有新消息
        public static ChatContent[] GetAllHasNew(ChatChannel channel, out bool isNew)
        {
            ChatManager manager = GetInstance();
            // HashSet.Remove returns whether the channel was present, so it reads and clears the
            // flag in one step.
            isNew = manager._new.Remove(channel);
            List<ChatContent> lines;
            return manager._lines.TryGetValue(channel, out lines) ? lines.ToArray() : new ChatContent[0];
        }
    }
}

using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.IO;
using App;

namespace Chat
{
    /// <summary>
    /// Hands the chat lines that the server sends to whoever shows them. While a message listener is
    /// registered, the hub handles the six chat notices, turns each into a ChatMessage and passes it
    /// to the message listeners in the order they were added.
    /// </summary>
    public static class ChatEventHub
    {
        private const string Tag = "ChatEventHub";

        private static readonly int[] ChatProtocols =
        {
            MessageRecvRoom.PROTOCOL_TYPE,
            MessageRecvChat.PROTOCOL_TYPE,
            MessageRecvFaction.PROTOCOL_TYPE,
            MessageRecvHugeSpeaker.PROTOCOL_TYPE,
            MessageRecvSystem.PROTOCOL_TYPE
        };

        private static readonly List<Action<ChatMessage>> messageListeners = new List<Action<ChatMessage>>();
        private static readonly List<Action> contentListeners = new List<Action>();
        private static readonly List<Action> voiceStatusListeners = new List<Action>();

        public static void AddListener(Action<ChatMessage> listener)
        {
            if (messageListeners.Count == 0)
            {
                foreach (int type in ChatProtocols)
                {
                    MessageDispatcher.AddProtocolHandler(Tag, type, MessageDispatcher.BaseLimit, OnChatProtocol);
                }
            }
            messageListeners.Add(listener);
        }

        public static void RemoveListener(Action<ChatMessage> listener)
        {
            messageListeners.Remove(listener);
            if (messageListeners.Count == 0)
            {
                foreach (int type in ChatProtocols)
                {
                    MessageDispatcher.RemoveProtocolHandler(Tag, type);
                }
            }
        }

        public static void AddListener(Action listener)
        {
            contentListeners.Add(listener);
        }

        public static void RemoveListener(Action listener)
        {
            contentListeners.Remove(listener);
        }

        public static void AddVoiceStatusListener(Action listener)
        {
            voiceStatusListeners.Add(listener);
        }

        public static void RemoveVoiceStatusListener(Action listener)
        {
            voiceStatusListeners.Remove(listener);
        }

        private static bool OnChatProtocol(Protocol p)
        {
            Post(new ChatMessage(p));
            return true;
        }

        /// <summary>
        /// Hands a chat line to the message listeners.
        /// </summary>
        public static void Post(ChatMessage message)
        {
            foreach (Action<ChatMessage> listener in messageListeners.ToArray())
            {
                listener(message);
            }
        }
    }
}

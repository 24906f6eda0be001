/*
 * Routes three independent kinds of message (protocols, commands and text events) to handlers
 * registered per integer type on one lazily created shared instance. Each kind keeps two maps: one
 * from type to a subscriber list sorted by descending priority, used for dispatch, and one from
 * tag to type to subscriber, used to find a registration again for replacement or removal. Sending
 * walks the list for the message's type and stops at the first handler that returns true. Removal
 * only nulls a subscriber's handler and drops it from the tag map; the dispatch enumerator skips
 * and prunes such entries when it next reaches them.
 */
using LANRAREL;
using LANRAREL.IO;
using System;
using System.Collections.Generic;

namespace App
{
    public class MessageDispatcher
    {
        #region Constant Declaration

        public const int LargeLimit             = 6000;
        public const int MediumLimit            = 3000;
        public const int SmallLimit             = 1000;
        public const int BaseLimit              = 100;

        #endregion

        /// <summary>
        /// Separator between the arguments of a text event, as parsed in __trigger(string).
        /// </summary>
        char __splitChar = (char)1;

        #region Data

        /// <summary>
        /// For each channel, the first map is used for dispatch. The second, keyed by tag then
        /// type, holds at most one subscriber per (tag, type) so that re-registration can replace
        /// it.
        /// </summary>
        private Dictionary<int, List<Subscriber>> __protocolHandlerSet    = new Dictionary<int, List<Subscriber>>();
        private Dictionary<string, Dictionary<int, Subscriber>> __protocolHandlerParamSet    = new Dictionary<string, Dictionary<int, Subscriber>>();

        private Dictionary<int, List<Subscriber>> __commandHandlerSet     = new Dictionary<int, List<Subscriber>>();
        private Dictionary<string, Dictionary<int, Subscriber>> __commandHandlerParamSet    = new Dictionary<string, Dictionary<int, Subscriber>>();

        private Dictionary<int, List<Subscriber>> __uiHandlerSet          = new Dictionary<int, List<Subscriber>>();
        private Dictionary<string, Dictionary<int, Subscriber>> __uiHandlerParamSet    = new Dictionary<string, Dictionary<int, Subscriber>>();

        private static MessageDispatcher __instance = null;

        #endregion

        #region Delegates

        public delegate bool ProtocolHandler(Protocol proto);
        public delegate bool CommandHandler(Command cmd);
        public delegate bool TextHandler(string[] args);

        #endregion

        #region Trigger

        private void __trigger(Protocol proto)
        {
            // The enumerator is lazy and captures the list at the first MoveNext. A handler
            // registered for this type during dispatch goes into a new list copy that this loop
            // does not see.
            var __enum = getHandlerEnumerator(proto.type, __protocolHandlerSet);

            while (__enum.MoveNext())
            {
                var __action = __enum.Current as ProtocolHandler;

                // A true result consumes the message, so lower-priority handlers are not called.
                if (__action(proto)) break;
            }
        }

        private void __trigger(Command cmd)
        {
            var __enum = getHandlerEnumerator(cmd.type, __commandHandlerSet);

            while (__enum.MoveNext())
            {
                var __action = __enum.Current as CommandHandler;

                if (__action(cmd)) break;
            }
        }

        private void __trigger(string str)
        {
            // Expects "id:arguments" with an integer id before the first colon; for "7:a" +
            // (char)1 + "b" the id is 7 and handlers get ["a", "b"], and for "7:" they get [""].
            // Without a colon, or with a non-numeric id, this throws before any handler runs.
            int index = str.IndexOf(":");

            int eventId = int.Parse(str.Substring(0, index));
            string contents = str.Substring(index + 1);

            var __event_enum = getHandlerEnumerator(eventId, __uiHandlerSet);

            // 切割参数
            string[] args =  contents.Split(__splitChar);

            while (__event_enum.MoveNext())
            {
                var __action = __event_enum.Current as TextHandler;

                if (__action(args)) break;
            }
        }

        #endregion Trigger

        #region Register Event

        private void __registerProtocolHandler(int protoType, string tag, int uid, ProtocolHandler handler)
        {
            __registerHandler(tag, protoType, uid, handler, __protocolHandlerSet, __protocolHandlerParamSet);
        }

        private void __unRegisterProtocolHandler(int protoType, string tag)
        {
            __unregisterHandler(tag, protoType, __protocolHandlerParamSet);
        }

        private void __registerCommandHandler(int cmdType, string tag, int uid, CommandHandler handler)
        {
            __registerHandler(tag, cmdType, uid, handler, __commandHandlerSet, __commandHandlerParamSet);
        }

        private void __unRegisterCommandHandler(int protoType, string tag)
        {
            __unregisterHandler(tag, protoType, __commandHandlerParamSet);
        }

        private void __registerUIHandler(int eventType, string tag, int uid, TextHandler handler)
        {
            __registerHandler(tag, eventType, uid, handler, __uiHandlerSet, __uiHandlerParamSet);
        }

        private void __unRegisterUIHandler(int eventType, string tag)
        {
            __unregisterHandler(tag, eventType, __uiHandlerParamSet);
        }
        // 注册Subscriber到容器中
        private void __registerHandler(string tag, int type, int uid, object handler, Dictionary<int, List<Subscriber>> setHandlerSet, Dictionary<string, Dictionary<int, Subscriber>> handlerParamSet)
        {
            // Both maps must be non-null; otherwise registration is silently ignored.
            if (setHandlerSet == null || handlerParamSet == null) return;

            // try to unregister the same (TAG, TYPE)
            Dictionary<int, Subscriber> __typeParamSet = null;
            if (handlerParamSet.TryGetValue(tag, out __typeParamSet))
            {
                // Only one subscriber is kept per (tag, type): the old one is flagged removed and
                // stays in the dispatch list until a dispatch prunes it.
                if (__typeParamSet.ContainsKey(type))
                {
                    Subscriber __removeparam = __typeParamSet[type];
                    __removeparam.Handler = null;         // 标记删除
                    __typeParamSet.Remove(type);
                }
            }

            // register Subscriber to __set by priority order
            List<Subscriber> __paramList = null;
            if (setHandlerSet.TryGetValue(type, out __paramList) == false)
            {
                __paramList = new List<Subscriber>();
                setHandlerSet.Add(type, __paramList);
            }
            else
            {
                // Insert into a copy so that a dispatch already iterating the old list keeps its positions.
                __paramList = new List<Subscriber>(__paramList);
                setHandlerSet[type] = __paramList;
            }

            int index = 0;

            Subscriber __param = new Subscriber(uid,handler);

            // Keeps the list in descending priority, with uid as the priority: the new subscriber
            // goes before the first entry whose priority is less than or equal to uid. With
            // priorities [5, 3, 1] and uid 3 the index is 1, giving [5, 3(new), 3, 1], so among
            // equal priorities the latest registration runs first.
            for (; index < __paramList.Count; index++)
            {
                var __itParam = __paramList[index];

                if (__itParam.Priority <= uid)
                    break;
            }

            __paramList.Insert(index, __param);

            // add Subscriber to __handlerParamSet
            if (__typeParamSet == null)
            {
                // The first registration for this tag creates its type map. The Add that follows
                // cannot collide, because any earlier entry for this type was removed above.
                __typeParamSet = new Dictionary<int, Subscriber>();
                handlerParamSet.Add(tag, __typeParamSet);
            }

            // add param to handlerParamSet
            __typeParamSet.Add(type, __param);
        }
        //移除容器中的Subscriber
        private void __unregisterHandler(string tag, int type, Dictionary<string, Dictionary<int, Subscriber>> handlerParamSet)
        {
            if (handlerParamSet == null) return;

            Dictionary<int, Subscriber> __typeParamSet = null;
            if (handlerParamSet.TryGetValue(tag, out __typeParamSet) == false)
            {
                return;
            }

            // A type of -1 removes every registration of the tag in this channel; the public
            // Remove methods pass the type through unchanged.
            if (type == -1)
            {
                foreach(var __item in __typeParamSet)
                {
                    __item.Value.Handler = null;            // 标记删除
                }

                __typeParamSet.Clear();
            }
            else
            {
                Subscriber __param = null;

                // An unknown tag or type is a no-op.
                if (__typeParamSet.TryGetValue(type, out __param) == false) return;

                __param.Handler = null;                     // 标记删除

                __typeParamSet.Remove(type);
            }
        }

        #endregion

        #region Public Interface

        public static void SendProtocol(Protocol proto)
        {
            Instance.__trigger(proto);
        }

        public static void SendCommand(Command cmd)
        {
            Instance.__trigger(cmd);
        }

        public static void SendText(string str)
        {
            Instance.__trigger(str);
        }

        public static void AddProtocolHandler(string tag, int protoType, int uid, ProtocolHandler handler)
        {
            Instance.__registerProtocolHandler(protoType, tag, uid, handler);
        }

        public static void RemoveProtocolHandler(string tag, int protoType)
        {
            Instance.__unRegisterProtocolHandler(protoType, tag);
        }

        public static void AddCommandHandler(string tag, int cmdType, int uid, CommandHandler handler)
        {
            Instance.__registerCommandHandler(cmdType, tag, uid, handler);
        }

        public static void RemoveCommandHandler(string tag, int cmdType)
        {
            Instance.__unRegisterCommandHandler(cmdType, tag);
        }

        public static void AddTextHandler(string tag, int eventType, int uid, TextHandler handler)
        {
            Instance.__registerUIHandler(eventType, tag, uid, handler);
        }

        public static void RemoveTextHandler(string tag, int eventType)
        {
            Instance.__unRegisterUIHandler(eventType, tag);
        }

        /// <summary>
        /// Drops all registrations without nulling their handlers, so a dispatch already iterating
        /// a list finishes with the handlers it had.
        /// </summary>
        public static void ClearAll()
        {
            Instance.__protocolHandlerSet.Clear();
            Instance.__protocolHandlerParamSet.Clear();
            Instance.__commandHandlerSet.Clear();
            Instance.__commandHandlerParamSet.Clear();
            Instance.__uiHandlerSet.Clear();
            Instance.__uiHandlerParamSet.Clear();
        }

        /// <summary>
        /// Created on first access from any public method and never replaced afterwards.
        /// </summary>
        private static MessageDispatcher Instance
        {
            get
            {
                if (__instance == null)
                {
                    __instance = new MessageDispatcher();
                }
                return __instance;
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Handler is null once the subscriber is replaced or removed. A null handler passed at
        /// registration is treated the same way and is pruned on first dispatch.
        /// </summary>
        private class Subscriber
        {
            public int Priority;
            public object Handler;

            public Subscriber(int priority, object handler)
            {
                this.Priority = priority;
                this.Handler = handler;
            }
        }

        // 以元素中的set为枚举器.
        private IEnumerator<object> getHandlerEnumerator(int type, Dictionary<int, List<Subscriber>> elemSet)
        {
            List<Subscriber> __item = null;

            // The iterator body runs only when the caller first calls MoveNext, so lookup and
            // pruning happen during dispatch.
            if (elemSet.TryGetValue(type, out __item) == false) yield break;

            for (int i = 0; i < __item.Count; i++)
            {
                var __param = __item[i];

                // Pruning edits the list in place; --i makes the next iteration re-read the slot
                // that the removal shifted down.
                if (__param.Handler == null)
                {
                    __item.RemoveAt(i);
                    --i;
                    continue;
                }

                yield return __param.Handler;
            }
        }

        #endregion
    }
}

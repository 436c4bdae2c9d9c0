/*
 * Keeps one shared table of handlers for each MessageName. AddListener and RemoveListener edit
 * that table. Each Broadcast overload takes a snapshot of the handlers whose exact Action type
 * matches its own, then calls each one only if it is still registered when its turn comes.
 */
using System;
using System.Collections.Generic;

namespace CustomMessage
{
    /// <summary>
    /// Listeners are kept per message name and per handler signature, so a broadcast reaches only
    /// the listeners whose argument types match it.
    /// </summary>
    public static class MessageManager
    {
        /// <summary>
        /// Each name maps to its listeners of every signature. Keys are added on first use and
        /// never removed, which IsListening relies on.
        /// </summary>
        private static Dictionary<MessageName, List<Delegate>> dicListeners = new Dictionary<MessageName, List<Delegate>>();

        public static void AddListener(MessageName name, Action listener) { Add(name, listener); }

        public static void AddListener<T>(MessageName name, Action<T> listener) { Add(name, listener); }

        public static void AddListener<T1, T2>(MessageName name, Action<T1, T2> listener) { Add(name, listener); }

        public static void AddListener<T1, T2, T3>(MessageName name, Action<T1, T2, T3> listener) { Add(name, listener); }

        public static void RemoveListener(MessageName name, Action listener) { Remove(name, listener); }

        public static void RemoveListener<T>(MessageName name, Action<T> listener) { Remove(name, listener); }

        public static void RemoveListener<T1, T2>(MessageName name, Action<T1, T2> listener) { Remove(name, listener); }

        public static void RemoveListener<T1, T2, T3>(MessageName name, Action<T1, T2, T3> listener) { Remove(name, listener); }

        public static void Broadcast(MessageName name)
        {
            // A listener added by a handler during this loop is not in the snapshot, so it first
            // runs on the next broadcast.
            foreach (Action listener in Listeners<Action>(name))
            {
                if (IsListening(name, listener)) listener();
            }
        }

        /// <summary>
        /// T is inferred from the argument's static type, so Broadcast(name, 5) reaches
        /// Action&lt;int&gt; listeners but not Action&lt;long&gt; or Action&lt;object&gt; ones.
        /// </summary>
        public static void Broadcast<T>(MessageName name, T arg)
        {
            foreach (Action<T> listener in Listeners<Action<T>>(name))
            {
                if (IsListening(name, listener)) listener(arg);
            }
        }

        public static void Broadcast<T1, T2>(MessageName name, T1 arg1, T2 arg2)
        {
            foreach (Action<T1, T2> listener in Listeners<Action<T1, T2>>(name))
            {
                if (IsListening(name, listener)) listener(arg1, arg2);
            }
        }

        public static void Broadcast<T1, T2, T3>(MessageName name, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Action<T1, T2, T3> listener in Listeners<Action<T1, T2, T3>>(name))
            {
                if (IsListening(name, listener)) listener(arg1, arg2, arg3);
            }
        }

        private static void Add(MessageName name, Delegate listener)
        {
            List<Delegate> list;
            if (!dicListeners.TryGetValue(name, out list))
            {
                list = new List<Delegate>();
                dicListeners.Add(name, list);
            }
            // Duplicates are kept: a delegate added twice runs twice per broadcast, and each
            // RemoveListener call takes away one copy.
            list.Add(listener);
        }

        private static void Remove(MessageName name, Delegate listener)
        {
            List<Delegate> list;
            // An unknown name or a listener never added is ignored. Equal delegates, meaning the
            // same method and target, count as the same listener.
            if (dicListeners.TryGetValue(name, out list)) list.Remove(listener);
        }

        /// <summary>
        /// A copy of the matching listeners, so handlers may add or remove listeners while a
        /// message is broadcast.
        /// </summary>
        private static List<T> Listeners<T>(MessageName name) where T : Delegate
        {
            List<T> result = new List<T>();
            List<Delegate> list;
            if (dicListeners.TryGetValue(name, out list))
            {
                foreach (Delegate listener in list)
                {
                    // This is an exact type test, so a listener registered under another signature
                    // is left out rather than failing a cast.
                    if (listener.GetType() == typeof(T)) result.Add((T)listener);
                }
            }
            return result;
        }

        // A listener removed by an earlier handler of the same broadcast is skipped.
        private static bool IsListening(MessageName name, Delegate listener)
        {
            // The key always exists here, because Listeners only returns entries for names already
            // in the dictionary.
            return dicListeners[name].Contains(listener);
        }
    }
}

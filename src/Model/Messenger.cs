using System;
using System.Collections.Generic;

namespace DCS_100.Model
{
    /// <summary>
    /// Runs the actions registered under a key when the key is notified, on the notifying thread.
    /// </summary>
    public class Messenger
    {
        private readonly Dictionary<string, List<Delegate>> _Actions = new Dictionary<string, List<Delegate>>();

        public void Register(string key, Action action)
        {
            Add(key, action);
        }

        public void Register<T>(string key, Action<T> action)
        {
            Add(key, action);
        }

        public void Notify(string key)
        {
            foreach (Delegate action in GetActions(key))
            {
                (action as Action)?.Invoke();
            }
        }

        /// <summary>
        /// Runs the actions that take a T with the value, and those that take nothing.
        /// </summary>
        public void Notify<T>(string key, T value)
        {
            foreach (Delegate action in GetActions(key))
            {
                if (action is Action<T> withValue)
                {
                    withValue(value);
                }
                else
                {
                    (action as Action)?.Invoke();
                }
            }
        }

        private void Add(string key, Delegate action)
        {
            lock (_Actions)
            {
                if (!_Actions.TryGetValue(key, out List<Delegate> actions))
                {
                    actions = new List<Delegate>();
                    _Actions[key] = actions;
                }
                actions.Add(action);
            }
        }

        // A copy, so the actions run outside the lock and may register others.
        private Delegate[] GetActions(string key)
        {
            lock (_Actions)
            {
                return _Actions.TryGetValue(key, out List<Delegate> actions) ? actions.ToArray() : Array.Empty<Delegate>();
            }
        }
    }
}

/*
 * One shared instance, created on first use, guards a map from table id to unread count with a
 * lock. Increase and Decrease read through GetCount and then write through Set, and the event
 * fires after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    /// The unread message counts of the chat tables of the signed-in account; a count never goes
    /// below zero. CountChanged names the table whose count changed.
    /// </summary>
    public class MessageCountCenter
    {
        private static readonly Lazy<MessageCountCenter> LazyInstance = new Lazy<MessageCountCenter>(() => new MessageCountCenter());

        private readonly Dictionary<string, int> _counts = new Dictionary<string, int>();
        private readonly object _locker = new object();

        public static MessageCountCenter Instance => LazyInstance.Value;

        public event EventHandler<string> CountChanged;

        public int TotalCount
        {
            get
            {
                lock (_locker)
                {
                    // Tables that were never set add nothing to the total.
                    return _counts.Values.Sum();
                }
            }
        }

        public int GetCount(string tableId)
        {
            lock (_locker)
            {
                int count;
                return _counts.TryGetValue(tableId, out count) ? count : 0;
            }
        }

        public void Set(string tableId, int count)
        {
            lock (_locker)
            {
                // Example: at 2, Decrease by 5 sets -3, which is stored as 0.
                _counts[tableId] = Math.Max(0, count);
            }
            // Fires on every Set, even when the stored value stays the same.
            CountChanged?.Invoke(this, tableId);
        }

        public void Increase(string tableId, int count)
        {
            Set(tableId, GetCount(tableId) + count);
        }

        public void Decrease(string tableId, int count)
        {
            Set(tableId, GetCount(tableId) - count);
        }
    }
}

/*
 * Keeps the items in a private List<T> behind one lock and calls the callback after each change,
 * outside that lock, with the items removed and added. Scopes from LockOnCollectionChanged raise a
 * counter; while it is above zero, Notify appends to two pending lists instead, and closing the
 * last scope hands those lists to the callback in one call. Readers and CopyTo take the same lock,
 * and the callback may be null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Args;

namespace Alsaren.IUS.Common
{
    /// <summary>
    /// A list that reports every change to its callback as removed and added items. Inside
    /// LockOnCollectionChanged the changes are gathered and reported once when the scope ends.
    /// Enumeration walks a copy, so the list may change while a caller is enumerating it.
    /// </summary>
    public class NotificationList<T> : IList<T>
    {
        private readonly object _syncRoot = new object();
        private readonly List<T> _items;
        private readonly EventHandler<CollectionChangedArgs<T>> _collectionChangedCallback;
        /// <summary>
        /// Number of open scopes; nested scopes are counted, and only the last one closed reports.
        /// </summary>
        private int _lockCount;
        /// <summary>
        /// The pending lists are replaced, not cleared, when reported, so the callback owns the
        /// lists it receives.
        /// </summary>
        private List<T> _pendingRemovedItems = new List<T>();
        private List<T> _pendingAddedItems = new List<T>();

        public NotificationList(EventHandler<CollectionChangedArgs<T>> collectionChangedCallback)
        {
            _items = new List<T>();
            _collectionChangedCallback = collectionChangedCallback;
        }

        public NotificationList(EventHandler<CollectionChangedArgs<T>> collectionChangedCallback, int capacity)
        {
            _items = new List<T>(capacity);
            _collectionChangedCallback = collectionChangedCallback;
        }

        public NotificationList(IEnumerable<T> items, EventHandler<CollectionChangedArgs<T>> collectionChangedCallback)
        {
            // Null items start an empty list; otherwise the items are copied, so later changes to
            // the source don't reach this list, and no callback is raised for them.
            _items = items == null ? new List<T>() : new List<T>(items);
            _collectionChangedCallback = collectionChangedCallback;
        }

        public int Count
        {
            get
            {
                lock (_syncRoot)
                {
                    return _items.Count;
                }
            }
        }

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get
            {
                lock (_syncRoot)
                {
                    return _items[index];
                }
            }
            set
            {
                T old;
                lock (_syncRoot)
                {
                    old = _items[index];
                    _items[index] = value;
                }
                // Reported as removing the old item and adding the new one, even when both are
                // equal.
                Notify(new[] { old }, new[] { value });
            }
        }

        public void Add(T item)
        {
            lock (_syncRoot)
            {
                _items.Add(item);
            }
            // Notify runs after the lock is released, so the callback is never called while this
            // thread holds it.
            Notify(new T[0], new[] { item });
        }

        public void AddRange(IEnumerable<T> items)
        {
            // The source is enumerated once, before the lock, and the same list is reported, so a
            // lazy sequence isn't run twice.
            var added = items.ToList();
            lock (_syncRoot)
            {
                _items.AddRange(added);
            }
            Notify(new T[0], added);
        }

        public void Insert(int index, T item)
        {
            lock (_syncRoot)
            {
                _items.Insert(index, item);
            }
            // Only the item is reported, not its index.
            Notify(new T[0], new[] { item });
        }

        public bool Remove(T item)
        {
            bool removed;
            lock (_syncRoot)
            {
                removed = _items.Remove(item);
            }
            // Only the first equal item is removed, and nothing is reported when none was found.
            if (removed)
            {
                Notify(new[] { item }, new T[0]);
            }
            return removed;
        }

        public void RemoveAt(int index)
        {
            T item;
            lock (_syncRoot)
            {
                item = _items[index];
                _items.RemoveAt(index);
            }
            Notify(new[] { item }, new T[0]);
        }

        public void Clear()
        {
            List<T> removed;
            lock (_syncRoot)
            {
                removed = _items.ToList();
                _items.Clear();
            }
            // Clearing an empty list reports nothing.
            if (removed.Count > 0)
            {
                Notify(removed, new T[0]);
            }
        }

        public bool Contains(T item)
        {
            lock (_syncRoot)
            {
                return _items.Contains(item);
            }
        }

        public int IndexOf(T item)
        {
            lock (_syncRoot)
            {
                return _items.IndexOf(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_syncRoot)
            {
                _items.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Holds the notifications back until the returned scope is disposed, then reports all
        /// the changes made meanwhile in one callback.
        /// </summary>
        public IDisposable LockOnCollectionChanged()
        {
            lock (_syncRoot)
            {
                _lockCount++;
            }
            return new NotificationLock(this);
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_syncRoot)
            {
                // Enumerates a snapshot taken under the lock; changes made later are not seen by
                // that enumerator.
                return _items.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Notify(IEnumerable<T> removedItems, IEnumerable<T> addedItems)
        {
            lock (_syncRoot)
            {
                // Inside a scope changes only accumulate, with removals and additions of the same
                // item both kept, so Add(a) then Remove(a) reports a as removed and as added.
                if (_lockCount > 0)
                {
                    _pendingRemovedItems.AddRange(removedItems);
                    _pendingAddedItems.AddRange(addedItems);
                    return;
                }
            }
            _collectionChangedCallback?.Invoke(this, new CollectionChangedArgs<T>(removedItems, addedItems));
        }

        private void Unlock()
        {
            List<T> removed;
            List<T> added;
            lock (_syncRoot)
            {
                _lockCount--;
                // With two nested scopes and Add(a) in between, the inner Dispose drops the count
                // to 1 and returns; the outer one drops it to 0 and reports removed [] and added
                // [a]. A scope with no changes reports nothing.
                if (_lockCount > 0 || (_pendingRemovedItems.Count == 0 && _pendingAddedItems.Count == 0))
                {
                    return;
                }
                removed = _pendingRemovedItems;
                added = _pendingAddedItems;
                _pendingRemovedItems = new List<T>();
                _pendingAddedItems = new List<T>();
            }
            _collectionChangedCallback?.Invoke(this, new CollectionChangedArgs<T>(removed, added));
        }

        private sealed class NotificationLock : IDisposable
        {
            private NotificationList<T> _list;

            public NotificationLock(NotificationList<T> list)
            {
                _list = list;
            }

            public void Dispose()
            {
                _list?.Unlock();
                // Cleared so disposing the same scope twice lowers the count only once.
                _list = null;
            }
        }
    }
}

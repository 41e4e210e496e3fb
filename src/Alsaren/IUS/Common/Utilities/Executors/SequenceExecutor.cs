using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;

namespace Alsaren.IUS.Common.Utilities.Executors
{
    /// <summary>
    /// Runs the added items one after another, in the order they were added, on one worker in the
    /// background. An action that returns false (or throws) failed on its item: that is logged and
    /// the worker goes on with the next. Cancel drops the items still waiting; the item being run
    /// when Cancel is called still finishes.
    /// </summary>
    public class SequenceExecutor<T>
    {
        private readonly object _locker = new object();
        private readonly Queue<Tuple<Func<T, bool>, T>> _items = new Queue<Tuple<Func<T, bool>, T>>();
        private readonly string _name;
        private int _workerCount;

        /// <summary>
        /// 1 while the worker runs the queue, else 0.
        /// </summary>
        public int WorkerCount
        {
            get
            {
                lock (_locker)
                {
                    return _workerCount;
                }
            }
        }

        public SequenceExecutor(string name)
        {
            _name = name;
        }

        public void Add(Func<T, bool> action, T item)
        {
            lock (_locker)
            {
                _items.Enqueue(Tuple.Create(action, item));
                if (_workerCount > 0)
                {
                    return;
                }
                _workerCount = 1;
            }
            Task.Run(() => Work());
        }

        public void Cancel()
        {
            lock (_locker)
            {
                _items.Clear();
            }
        }

        private void Work()
        {
            while (true)
            {
                Tuple<Func<T, bool>, T> next;
                lock (_locker)
                {
                    if (_items.Count == 0)
                    {
                        _workerCount = 0;
                        return;
                    }
                    next = _items.Dequeue();
                }
                var done = false;
                try
                {
                    done = next.Item1(next.Item2);
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"{_name} executor error {e}");
                }
                if (!done)
                {
                    Logger.WriteLineWarn($"{_name} executor: an item failed");
                }
            }
        }
    }
}

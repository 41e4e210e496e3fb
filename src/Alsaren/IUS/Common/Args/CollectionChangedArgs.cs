using System;
using System.Collections.Generic;

namespace Alsaren.IUS.Common.Args
{
    /// <summary>
    /// The items a collection lost and gained in one change; the removed items come first.
    /// </summary>
    public class CollectionChangedArgs<T> : EventArgs
    {
        public IEnumerable<T> RemovedItems { get; }

        public IEnumerable<T> AddedItems { get; }

        public CollectionChangedArgs(IEnumerable<T> removedItems, IEnumerable<T> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }
    }
}

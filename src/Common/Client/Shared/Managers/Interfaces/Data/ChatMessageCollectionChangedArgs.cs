using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Chat messages that were added to the account's chat tables.
    /// </summary>
    public class ChatMessageCollectionChangedArgs : EventArgs
    {
        public IList<LocalMessage> AddedItems { get; }

        public ChatMessageCollectionChangedArgs(IList<LocalMessage> addedItems)
        {
            AddedItems = addedItems;
        }
    }
}

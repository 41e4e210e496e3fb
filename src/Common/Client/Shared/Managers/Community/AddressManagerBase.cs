using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    /// Base of the managers that keep a list of addresses (contacts or groups) of the signed-in
    /// account, over the cloud client and the local data.
    /// </summary>
    public abstract class AddressManagerBase<T> : ClientManager
    {
        public event EventHandler<CollectionChangedArgs<T>> AddressCollectionChanged;

        protected IvCloudClientManager MiviVelClientManager { get; }

        protected ILocalDataManager LocalDataManager { get; }

        protected AddressManagerBase()
        {
            MiviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            LocalDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
        }

        protected void OnAddressCollectionChanged(IEnumerable<T> addedItems, IEnumerable<T> removedItems)
        {
            AddressCollectionChanged?.Invoke(this, new CollectionChangedArgs<T>(removedItems, addedItems));
        }
    }
}

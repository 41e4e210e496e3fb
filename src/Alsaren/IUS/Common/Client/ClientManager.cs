using System;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.IUS.Common.Client
{
    /// <summary>
    /// Base of the managers: Dispose runs OnDisposeManagedResource once.
    /// </summary>
    public abstract class ClientManager : IClientManager
    {
        private bool _disposed;

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                OnDisposeManagedResource();
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void OnDisposeManagedResource()
        {
        }

        /// <summary>
        /// Another manager registered with the app manager.
        /// </summary>
        protected T GetManager<T>() where T : IClientManager
        {
            return AppManager.Instance.GetManager<T>();
        }
    }
}

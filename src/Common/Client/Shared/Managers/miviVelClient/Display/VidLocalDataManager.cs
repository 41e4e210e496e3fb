/*
 * Adapts the display plugin's IVidLocalDataManager to the app's ILocalDataManager for measure info
 * records. Store, Get by id and Delete by id act only when the model or type argument is an
 * ILocalDisplayPluginMeasureInfo, and map it to the concrete LocalDisplayPluginMeasureInfo kept by
 * the local store; for other types Store and Delete do nothing and Get returns null. AccountId is
 * read from the local store on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces;
using DisplayPlugin.Common.Cleint.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient.Display
{
    public class VidLocalDataManager : IVidLocalDataManager
    {
        private readonly ILocalDataManager _localDataManager;

        public VidLocalDataManager(ILocalDataManager localDataManager)
        {
            _localDataManager = localDataManager;
        }

        public string AccountId
        {
            get { return _localDataManager.AccountId; }
        }

        public void Store<T>(T model) where T : class, IVidStorage
        {
            // Any other IVidStorage model is skipped without storing or throwing.
            var localDisplayPluginMeasureInfo = model as ILocalDisplayPluginMeasureInfo;
            if (localDisplayPluginMeasureInfo != null)
            {
                // Copies Id, ExamRecordId and the two physical deltas into a new concrete object,
                // so the store receives its own type whatever class the plugin passed in.
                var displayPluginMeasureInfo = new LocalDisplayPluginMeasureInfo(localDisplayPluginMeasureInfo.Id,
                    localDisplayPluginMeasureInfo.ExamRecordId, localDisplayPluginMeasureInfo.PhysicalDeltaX,
                    localDisplayPluginMeasureInfo.PhysicalDeltaY);

                _localDataManager.Store(displayPluginMeasureInfo);
            }
        }

        public void StoreMany<T>(IList<T> models) where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public void Delete<T>(T model) where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public void Delete<T>(string id) where T : class, IVidStorage
        {
            var type = typeof(T);
            // True when T is the interface itself or any type implementing it.
            if (typeof(ILocalDisplayPluginMeasureInfo).IsAssignableFrom(type))
            {
                // Always deletes through LocalDisplayPluginMeasureInfo, whichever measure info
                // type T names.
                _localDataManager.Delete<LocalDisplayPluginMeasureInfo>(id);
            }
        }

        public void Delete<T>(Expression<Func<T, bool>> func) where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public T Get<T>(string id) where T : class, IVidStorage
        {
            var type = typeof(T);
            if (typeof(ILocalDisplayPluginMeasureInfo).IsAssignableFrom(type))
            {
                var localDisplayPluginMeasureInfo = _localDataManager.Get<LocalDisplayPluginMeasureInfo>(id);
                if (localDisplayPluginMeasureInfo != null)
                {
                    // The as cast yields null when the stored concrete type is not a T, for
                    // example when T is another class that implements the interface.
                    return localDisplayPluginMeasureInfo as T;
                }
            }
            return null;
        }

        public IEnumerable<T> GetAll<T>() where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<T> GetMany<T>(Expression<Func<T, bool>> func) where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public void DeleteMany<T>(IList<string> ids) where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public void DeleteMany<T>(IEnumerable<T> models) where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }

        public void DeleteAll<T>() where T : class, IVidStorage
        {
            throw new System.NotImplementedException();
        }
    }
}

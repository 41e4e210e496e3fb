/*
 * Abstract base for local storages, each handling its own model types. The constructor resolves
 * the platform manager. Initialize records the account id and then calls the OnInitialize hook,
 * where subclasses compute their folders. Store, Get and GetAll must be implemented. The delete
 * overloads and GetMany default to doing nothing or returning an empty list. The batch methods
 * call the single-item virtual methods, so subclass overrides apply to them too.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Common;
using System.IO;
using Alsaren.IUS.Common.Interfaces;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using System.Linq.Expressions;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// 存储基类，用来规范类中方法的实现
    /// </summary>
    internal abstract class StorageBase
    {
        /// <summary>
        /// Resolved once in the constructor, before any subclass constructor body runs, so
        /// subclasses can use it in OnInitialize.
        /// </summary>
        protected IPlatformManager PlatformManager;

        protected StorageBase()
        {
            PlatformManager = AppManager.Instance.GetManager<IPlatformManager>();
        }

        public string AccountId { get; private set; }

        /// <summary>
        /// AccountId is set before the hook runs, so OnInitialize can rely on it. Calling this
        /// again recomputes subclass folders.
        /// </summary>
        public void Initialize(string accountId)
        {
            AccountId = accountId;

            OnInitialize();
        }

        protected virtual void OnInitialize()
        {


        }

        /// <summary>
        /// 保存指定数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        public abstract void Store<T>(T model) where T : class, IStorage;

        /// <summary>
        /// 删除指定的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        public virtual void Delete<T>(T model) where T : class, IStorage
        {

        }

        public virtual void Delete<T>(string id) where T : class, IStorage
        {
        }

        /// <summary>
        /// The default is an empty list, never null, so callers can enumerate it directly.
        /// </summary>
        public virtual IEnumerable<T> GetMany<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
            return new List<T>();
        }

        /// <summary>
        /// Each id goes through the virtual Delete&lt;T&gt;(string), so a subclass that does not
        /// override it makes this loop do nothing. A null list throws.
        /// </summary>
        public virtual void DeleteMany<T>(IList<string> ids) where T : class, IStorage
        {
            foreach (var id in ids)
            {
                Delete<T>(id);
            }
        }

        /// <summary>
        /// Store is abstract, so each model is handled by the subclass's own type checks, one at a
        /// time in list order.
        /// </summary>
        public virtual void StoreMany<T>(IList<T> models) where T : class, IStorage
        {
            foreach (var model in models)
            {
                Store(model);
            }
        }
        /// <summary>
        /// 获取所有缓存信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public abstract IEnumerable<T> GetAll<T>() where T : class, IStorage;

        /// <summary>
        /// 按条件删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        public virtual void Delete<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
        }
        /// <summary>
        /// 返回指定的key的Entity
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public abstract T Get<T>(string key) where T : class, IStorage;

        /// <summary>
        /// No lookup is done: the given item is returned unchanged.
        /// </summary>
        public virtual T Get<T>(T item) where T : class, IStorage
        {
            return item;
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        protected void CreateFolderIfNotExist(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Only files directly in the folder are returned, not those in subfolders. A missing
        /// folder gives an empty array, so callers can enumerate without checking that it exists.
        /// </summary>
        protected FileInfo[] GetFilesByPath(string folderPath)
        {
            if (Directory.Exists(folderPath))
            {
                var directory = new DirectoryInfo(folderPath);

                return directory.GetFiles();
            }
            return new FileInfo[] { };
        }
    }
}

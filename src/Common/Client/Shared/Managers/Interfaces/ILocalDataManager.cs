/*
 * Declares generic storage for IStorage models on this computer. Models can be fetched by key,
 * stored, deleted by model, id or predicate, and stored or deleted in batches. Predicates are
 * Expression trees rather than delegates, so an implementation can turn them into store queries.
 * AccountId, AccountProfileConfig and ProfileOfLastLogin expose the account state around sign-in.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The data this client keeps on the computer: settings, sign-in profiles and the signed-in
    /// account's data, each kept under its Id.
    /// </summary>
    public interface ILocalDataManager : IClientManager, ILoadDataBeforeShowMainPageManager
    {
        string AccountId { get; }

        AccountProfileConfig AccountProfileConfig { get; }

        AccountProfile ProfileOfLastLogin { get; }

        T Get<T>(string key) where T : class, IStorage;

        void Store<T>(T model) where T : class, IStorage;

        void Delete<T>(T model) where T : class, IStorage;

        void Delete<T>(string id) where T : class, IStorage;

        void Delete<T>(Expression<Func<T, bool>> func) where T : class, IStorage;

        void StoreMany<T>(IEnumerable<T> models) where T : class, IStorage;

        void DeleteMany<T>(IEnumerable<T> models) where T : class, IStorage;

        IEnumerable<T> GetAll<T>() where T : class, IStorage;

        IEnumerable<T> GetMany<T>(Expression<Func<T, bool>> func) where T : class, IStorage;
    }
}

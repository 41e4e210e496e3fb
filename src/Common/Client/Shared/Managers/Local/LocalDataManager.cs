/*
 * Every IStorage call checks the dictionary of dedicated storages under the generic argument T,
 * which is the static type and not the model's runtime type. A type found there is handled by its
 * storage; any other type is kept as a JSON row keyed by its type name and Id.
 * AccountProfileConfig is the only exception: Store writes it to a file instead. The profiles are
 * read in the constructor, but the account folder, the database and the storages are opened only
 * by LoadDataBeforeShowMainPage, so the per-account calls depend on that having run with a
 * last-login profile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
using Alsaren.miviVel.Report.Shared.Models;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// Keeps the sign-in profiles of this computer in a file of the miviVel folder, and the data of
    /// the account signed in last under its own folder: settings, reports, templates, terms,
    /// terminal pictures and teaching images in their storages, every other model as JSON in a
    /// table of the account's database. LoadDataBeforeShowMainPage opens that account's folder and
    /// database.
    /// </summary>
    public class LocalDataManager : ClientManager, ILocalDataManager
    {
        private const string AccountProfileFileName = "AccountProfile.json";
        /// <summary>
        /// Each account's database sits in that account's own folder, so accounts never share a
        /// record table.
        /// </summary>
        private const string DatabaseFileName = "miviVel.db";

        private readonly IPlatformManager _platformManager;
        /// <summary>
        /// Lookups use typeof(T) exactly, so a subclass of a listed type falls through to the JSON
        /// table.
        /// </summary>
        private readonly Dictionary<Type, StorageBase> _storages;

        public string AccountId { get; private set; }

        public AccountProfileConfig AccountProfileConfig { get; }

        public AccountProfile ProfileOfLastLogin => AccountProfileConfig.AccountProfileItem.ProfileOfLastLogin;

        public LocalDataManager()
        {
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // One instance serves three model types, so those types share a single storage and its
            // state.
            var reportStorage = new ReportStorage();
            _storages = new Dictionary<Type, StorageBase>
            {
                { typeof(SectionParameters), new SettingStorage() },
                { typeof(ReportInfo), reportStorage },
                { typeof(UploadInfo), reportStorage },
                { typeof(RemoteImage), reportStorage },
                { typeof(ReportTemplateDocument), new ReportTemplateStorage() },
                { typeof(TemplateStorageInfo), new TermTemplateStorage() },
                { typeof(TerminalImageData), new TerminalImageStorage() },
                { typeof(TeachingImageData), new TeachingImageStorage() }
            };
            // Profiles are read once here, before anyone signs in; a missing or unreadable file
            // leaves an empty config.
            AccountProfileConfig = LoadAccountProfileConfig();
        }

        public void LoadDataBeforeShowMainPage()
        {
            var profile = ProfileOfLastLogin;
            // With no last-login profile, nothing is set, so AccountId and the database stay as
            // they were.
            if (profile == null)
            {
                Logger.WriteLineWarn("LocalDataManager: no account has signed in, no account data to load");
                return;
            }
            AccountId = profile.AccountId;
            // The folder is set, created, then used for the database path; CreateDirectory does
            // nothing if the folder already exists.
            _platformManager.AccountIdFolder = Path.Combine(_platformManager.MiviVelFolder, AccountId);
            Directory.CreateDirectory(_platformManager.AccountIdFolder);
            // The database must be opened before the table is created and before any storage reads
            // or writes records.
            _platformManager.DbHelper.OnInitialize(Path.Combine(_platformManager.AccountIdFolder, DatabaseFileName));
            _platformManager.DbHelper.CreateTable<LocalDbRecord>();
            // Distinct is applied because the shared report storage appears three times and must
            // be initialized only once.
            foreach (var storage in _storages.Values.Distinct())
            {
                storage.Initialize(AccountId);
            }
            Logger.WriteLineInfo($"LocalDataManager loaded the data of account {AccountId}");
        }

        public T Get<T>(string key) where T : class, IStorage
        {
            var storage = GetStorage<T>();
            if (storage != null)
            {
                return storage.Get<T>(key);
            }
            // Without a dedicated storage, the row is found by its composite Id; a missing row
            // gives null through FromRecord.
            return FromRecord<T>(_platformManager.DbHelper.Get<LocalDbRecord>(RecordId<T>(key)));
        }

        public IEnumerable<T> GetAll<T>() where T : class, IStorage
        {
            var storage = GetStorage<T>();
            if (storage != null)
            {
                return storage.GetAll<T>();
            }
            var typeName = typeof(T).FullName;
            // Rows are filtered on the stored type name and each JSON body is deserialized, so the
            // whole set of T is read in one pass.
            return _platformManager.DbHelper.GetMany<LocalDbRecord>(r => r.TypeName == typeName).Select(FromRecord<T>).ToList();
        }

        public IEnumerable<T> GetMany<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
            var storage = GetStorage<T>();
            if (storage != null)
            {
                return storage.GetMany(func);
            }
            // JSON-kept types cannot be queried by field, so every model of T is loaded and the
            // expression is compiled and applied in memory.
            return GetAll<T>().Where(func.Compile()).ToList();
        }

        public void Store<T>(T model) where T : class, IStorage
        {
            // This check tests the runtime type and runs before the storage lookup, so a profile
            // config is never sent to a storage or the table.
            if (model is AccountProfileConfig accountProfileConfig)
            {
                SaveAccountProfileConfig(accountProfileConfig);
                return;
            }
            var storage = GetStorage<T>();
            if (storage != null)
            {
                storage.Store(model);
                return;
            }
            _platformManager.DbHelper.Store(ToRecord(model));
        }

        public void StoreMany<T>(IEnumerable<T> models) where T : class, IStorage
        {
            // The sequence is materialized once, so a lazy source is not enumerated twice.
            var list = models.ToList();
            var storage = GetStorage<T>();
            if (storage != null)
            {
                storage.StoreMany(list);
                return;
            }
            _platformManager.DbHelper.StoreMany(list.Select(ToRecord).ToList());
        }

        public void Delete<T>(T model) where T : class, IStorage
        {
            var storage = GetStorage<T>();
            if (storage != null)
            {
                storage.Delete(model);
                return;
            }
            // The row Id is rebuilt from the model's Id, so deleting a model that was never stored
            // simply finds no row.
            _platformManager.DbHelper.Delete<LocalDbRecord>(RecordId<T>(model.Id));
        }

        public void Delete<T>(string id) where T : class, IStorage
        {
            var storage = GetStorage<T>();
            if (storage != null)
            {
                storage.Delete<T>(id);
                return;
            }
            _platformManager.DbHelper.Delete<LocalDbRecord>(RecordId<T>(id));
        }

        public void Delete<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
            var storage = GetStorage<T>();
            if (storage != null)
            {
                storage.Delete(func);
                return;
            }
            // The matching models are read first to learn their Ids, then their rows are deleted
            // in one call.
            _platformManager.DbHelper.DeleteMany<LocalDbRecord>(GetMany(func).Select(m => RecordId<T>(m.Id)).ToList());
        }

        public void DeleteMany<T>(IEnumerable<T> models) where T : class, IStorage
        {
            // The Ids are taken once and passed to either path.
            var ids = models.Select(m => m.Id).ToList();
            var storage = GetStorage<T>();
            if (storage != null)
            {
                storage.DeleteMany<T>(ids);
                return;
            }
            _platformManager.DbHelper.DeleteMany<LocalDbRecord>(ids.Select(RecordId<T>).ToList());
        }

        private StorageBase GetStorage<T>()
        {
            return _storages.TryGetValue(typeof(T), out var storage) ? storage : null;
        }

        private static string RecordId<T>(string id)
        {
            // For a type whose FullName is A.B.Note and an id of 42, the row Id is A.B.Note|42, so
            // two types may share an id without clashing.
            return $"{typeof(T).FullName}|{id}";
        }

        private static LocalDbRecord ToRecord<T>(T model) where T : class, IStorage
        {
            // TypeName is stored apart from the Id so GetAll can filter by type without parsing
            // Ids.
            return new LocalDbRecord { Id = RecordId<T>(model.Id), TypeName = typeof(T).FullName, Json = JsonConvert.SerializeObject(model) };
        }

        private static T FromRecord<T>(LocalDbRecord record) where T : class, IStorage
        {
            // A null record, such as a missing row, gives null rather than throwing.
            return record == null ? null : JsonConvert.DeserializeObject<T>(record.Json);
        }

        private string AccountProfileFilePath => Path.Combine(_platformManager.MiviVelFolder, AccountProfileFileName);

        private AccountProfileConfig LoadAccountProfileConfig()
        {
            var config = new AccountProfileConfig();
            try
            {
                if (File.Exists(AccountProfileFilePath))
                {
                    // A file holding only the JSON literal null deserializes to null, which keeps
                    // the empty default list.
                    var items = JsonConvert.DeserializeObject<List<AccountProfileItem>>(File.ReadAllText(AccountProfileFilePath));
                    if (items != null)
                    {
                        config.AccountProfileItems = items;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Load account profiles failed: {e}");
            }
            return config;
        }

        /// <summary>
        /// Only the items are written: AccountProfileItem is worked out from ServerAddress.
        /// </summary>
        private void SaveAccountProfileConfig(AccountProfileConfig config)
        {
            // WriteAllText does not create missing folders, so the miviVel folder is created
            // first.
            Directory.CreateDirectory(_platformManager.MiviVelFolder);
            File.WriteAllText(AccountProfileFilePath, JsonConvert.SerializeObject(config.AccountProfileItems, Formatting.Indented));
        }

        protected override void OnDisposeManagedResource()
        {
            // The database helper is disposed together with this manager; the null check covers a
            // helper that was never set.
            _platformManager.DbHelper?.Dispose();
        }
    }
}

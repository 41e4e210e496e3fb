/*
 * Every public call takes the same lock before it touches the single connection. The private
 * GetMapping and Table take no lock themselves and are called only from inside a locked section.
 * OnInitialize must come first, because until then the connection is null. Calling it again closes
 * the old connection and opens the path given. After Dispose, every call except OnInitialize and
 * Dispose fails on the null connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using SQLite;

namespace miviVel.Mac.Helpers
{
    /// <summary>
    /// The local database: one SQLite file, a table a model type, keyed by the model's Id. The
    /// managers use it from several threads, and a connection runs one call at a time.
    /// </summary>
    internal class DbHelper : IDbHelper
    {
        private readonly object _locker = new object();
        private SQLiteConnection _connection;

        public void OnInitialize(string dbPath)
        {
            lock (_locker)
            {
                // The previous connection is closed first, so re-initialising with another path
                // leaves no open handle on the old file.
                _connection?.Dispose();
                _connection = new SQLiteConnection(dbPath);
            }
        }

        public void CreateTable<T>()
        {
            lock (_locker)
            {
                // The models carry no attributes: the property named Id is taken as the primary key.
                _connection.CreateTable<T>(CreateFlags.ImplicitPK);
            }
        }

        public List<T> Query<T>(string query, params object[] args) where T : class, ILocalDbStorage
        {
            lock (_locker)
            {
                // The mapping built for T tells sqlite-net how to turn each row into a T. Query
                // returns plain objects, hence the Cast. The SQL and its ? arguments pass through
                // unchanged.
                return _connection.Query(GetMapping<T>(), query, args).Cast<T>().ToList();
            }
        }

        public int Execute(string query, params object[] args)
        {
            lock (_locker)
            {
                return _connection.Execute(query, args);
            }
        }

        public void Store<T>(T model) where T : class, IStorage
        {
            lock (_locker)
            {
                // Passing typeof(T) sends the row to T's table even when model is a subclass. A
                // row already stored under the same Id is replaced.
                _connection.InsertOrReplace(model, typeof(T));
            }
        }

        public void StoreMany<T>(IList<T> models) where T : class, IStorage
        {
            lock (_locker)
            {
                // All rows go in one transaction. If any insert throws, the rows written before it
                // are rolled back as well and the exception continues. On success the batch is a
                // single commit rather than one per row.
                _connection.RunInTransaction(() =>
                {
                    foreach (var model in models)
                    {
                        _connection.InsertOrReplace(model, typeof(T));
                    }
                });
            }
        }

        public void Delete<T>(string id) where T : class, IStorage
        {
            lock (_locker)
            {
                // Deletes by primary key without loading the row. An id that matches no row
                // deletes nothing.
                _connection.Delete(id, GetMapping<T>());
            }
        }

        public void Delete<T>(T model) where T : class, IStorage
        {
            lock (_locker)
            {
                _connection.Delete(model.Id, GetMapping<T>());
            }
        }

        public void DeleteMany<T>(IEnumerable<string> ids) where T : class, IStorage
        {
            lock (_locker)
            {
                var mapping = GetMapping<T>();
                _connection.RunInTransaction(() =>
                {
                    foreach (var id in ids)
                    {
                        _connection.Delete(id, mapping);
                    }
                });
            }
        }

        public T Get<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
            lock (_locker)
            {
                // sqlite-net's TableQuery turns the expression into SQL. FirstOrDefault gives null
                // when no row matches.
                return Table<T>().Where(func).FirstOrDefault();
            }
        }

        public T Get<T>(string id) where T : class, IStorage
        {
            lock (_locker)
            {
                // Find returns null when no row has this id, and the cast then gives null as well.
                return (T)_connection.Find(id, GetMapping<T>());
            }
        }

        public IEnumerable<T> GetMany<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
            lock (_locker)
            {
                // ToList runs the query while the lock is still held. Returning the lazy
                // TableQuery would run it later, outside the lock.
                return Table<T>().Where(func).ToList();
            }
        }

        public IEnumerable<T> GetMany<T>(int startIndex, int count) where T : class, IStorage
        {
            lock (_locker)
            {
                // Skip and Take become OFFSET and LIMIT. GetMany(20, 10) gives the 21st to 30th
                // rows, in whatever order SQLite returns them, since there is no ORDER BY.
                return Table<T>().Skip(startIndex).Take(count).ToList();
            }
        }

        public IEnumerable<T> GetAll<T>() where T : class, IStorage
        {
            lock (_locker)
            {
                return Table<T>().ToList();
            }
        }

        public void Delete<T>(Expression<Func<T, bool>> func) where T : class, IStorage
        {
            lock (_locker)
            {
                // Deletes every row the expression matches, in a single statement.
                Table<T>().Delete(func);
            }
        }

        public void Dispose()
        {
            lock (_locker)
            {
                _connection?.Dispose();
                // Nulled so that a second Dispose does nothing and OnInitialize can open a new
                // connection.
                _connection = null;
            }
        }

        /// <summary>
        /// Uses the same ImplicitPK flag as CreateTable, so this mapping's key is the Id column the
        /// table was created with.
        /// </summary>
        private TableMapping GetMapping<T>()
        {
            return _connection.GetMapping<T>(CreateFlags.ImplicitPK);
        }

        private TableQuery<T> Table<T>()
        {
            return new TableQuery<T>(_connection);
        }
    }
}

/*
 * Stores the app's model types in a local SQLite database through SQLiteNetExtensions, so reads
 * and writes carry related child objects along. All work runs synchronously on the given
 * connection, and each task is returned already completed. Get is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net;
using Welrito.Mobile.Model;
using SQLiteNetExtensions.Extensions;
using Newtonsoft.Json;

namespace Welrito.Mobile
{
    public class DbRepository : IRepository
    {
        private SQLiteConnection _connection;

        /// <summary>
        /// Makes sure a table exists for each of the nine model types before any other call uses
        /// the connection.
        /// </summary>
        public DbRepository(SQLiteConnection connection)
        {
            _connection = connection;
            _connection.CreateTable<Activity>();
            _connection.CreateTable<ActivityRecord>();
            _connection.CreateTable<Process>();
            _connection.CreateTable<ProcessRecord>();
            _connection.CreateTable<ProcessRecordExtension>();
            _connection.CreateTable<Gallavio>();
            _connection.CreateTable<ProcessUser>();
            _connection.CreateTable<AppState>();
            _connection.CreateTable<UIValues>();
        }

        /// <summary>
        /// Explicit interface members such as this one can be reached only through an IRepository
        /// reference, while Delete, Query and DeleteAll are also public on the class.
        /// </summary>
        async Task<List<T>> IRepository.GetAll<T>()
        {
            return _connection.GetAllWithChildren<T>().ToList();
        }

        Task<T> IRepository.Get<T>(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// All write methods run synchronously and have finished before they return. The Task they
        /// return is already completed.
        /// </summary>
        Task IRepository.Update<T>(T item)
        {
            _connection.UpdateWithChildren(item);
            return Task.FromResult(0);
        }

        Task IRepository.Insert<T>(T item)
        {
            _connection.InsertWithChildren(item);
            return Task.FromResult(0);
        }

        Task IRepository.InsertAll<T>(List<T> items)
        {
            _connection.InsertAllWithChildren(items);
            return Task.FromResult(0);
        }

        Task IRepository.InsertAllOrUpdate<T>(List<T> items)
        {
            // Rows whose primary key already exists are replaced rather than rejected.
            _connection.InsertOrReplaceAllWithChildren(items);
            return Task.FromResult(0);
        }

        public Task Delete<T>(T item)
        {
            // The true argument asks the extension to delete related children as well.
            _connection.Delete(item, true);
            return Task.FromResult(0);
        }

        public List<T> Query<T>(string query, params object[] args) where T : class
        {
            // The values in args fill the ? placeholders in query, in order.
            return _connection.Query<T>(query, args);
        }

        public Task DeleteAll<T>()
        {
            _connection.DeleteAll<T>();
            return Task.FromResult(0);
        }
    }
}

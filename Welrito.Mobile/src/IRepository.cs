/*
 * Declares generic asynchronous storage operations for model types: fetching all rows or one by
 * id, insert, update, upserting a list, and deleting one or all. It also declares a synchronous
 * raw query that returns typed rows.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Welrito.Mobile
{
    public interface IRepository
    {
        Task<List<T>> GetAll<T>() where T : class;
        Task<T> Get<T>(int id);
        Task Update<T>(T item);
        Task Insert<T>(T item);
        Task InsertAll<T>(List<T> items);
        Task InsertAllOrUpdate<T>(List<T> items);
        Task Delete<T>(T item);
        Task DeleteAll<T>();
        List<T> Query<T>(string query, params object[] args) where T : class;
    }
}

using System;
using System.Linq;
using System.Linq.Expressions;

namespace TIME.Tools.Persistence.DataMapping
{
    /// <summary>
    /// Loads and saves objects of type T identified by keys of type TKey
    /// </summary>
    public interface IRepository<TKey, T>
    {
        T Load(TKey key);
        void Save(TKey key, T item);
        IQueryable<T> Query();
        IQueryable<T> Query(Expression<Func<T, bool>> expression);
        bool ReadOnly { get; }
    }
}

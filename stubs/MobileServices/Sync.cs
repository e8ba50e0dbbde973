// Stands in for Microsoft.WindowsAzure.MobileServices.Sync (NuGet Microsoft.Azure.Mobile.Client,
// not served): the sync context and the offline tables. Reads and writes go to the local store;
// push and pull need the service, which is not rebuilt, and are refused.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector);
        IMobileServiceTableQuery<T> Take(int count);
        Task<List<T>> ToListAsync();
        Task<IEnumerable<T>> ToEnumerableAsync();
    }

    /// <summary>
    /// Each query step compiles its expression and runs LINQ in memory over every row read back
    /// from the store. The real client translates the query for the database instead.
    /// </summary>
    internal class MobileServiceTableQuery<T> : IMobileServiceTableQuery<T>
    {
        readonly Func<IEnumerable<T>> source;

        internal MobileServiceTableQuery(Func<IEnumerable<T>> source) { this.source = source; }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate) =>
            new MobileServiceTableQuery<T>(() => source().Where(predicate.Compile()));

        public IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector) =>
            new MobileServiceTableQuery<T>(() => source().OrderByDescending(keySelector.Compile()));

        public IMobileServiceTableQuery<T> Take(int count) =>
            new MobileServiceTableQuery<T>(() => source().Take(count));

        public Task<List<T>> ToListAsync() => Task.FromResult(source().ToList());

        public Task<IEnumerable<T>> ToEnumerableAsync() => Task.FromResult<IEnumerable<T>>(source().ToList());
    }
}

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public enum MobileServiceTableOperationKind { Insert, Update, Delete }

    public class MobileServiceSyncContext
    {
        readonly MobileServiceClient client;

        internal MobileServiceSyncContext(MobileServiceClient client) { this.client = client; }

        internal MobileServiceSQLiteStore Store { get; private set; }

        public Task InitializeAsync(MobileServiceSQLiteStore store)
        {
            store.Initialize();
            Store = store;
            return Task.CompletedTask;
        }

        /// <summary>
        /// This throws at the call with the unreachable-service exception. Writes are never queued
        /// here, so there is nothing to push.
        /// </summary>
        public Task PushAsync()
        {
            throw client.Refused(HttpMethod.Post, "tables");
        }

        internal MobileServiceClient Client => client;
    }

    public interface IMobileServiceSyncTable<T> : IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> CreateQuery();
        Task InsertAsync(T instance);
        Task UpdateAsync(T instance);
        Task DeleteAsync(T instance);
        Task<T> LookupAsync(string id);
        Task PullAsync(string queryId, IMobileServiceTableQuery<T> query);
    }

    internal class MobileServiceSyncTable<T> : MobileServiceTableQuery<T>, IMobileServiceSyncTable<T> where T : class
    {
        readonly MobileServiceSyncContext context;

        internal MobileServiceSyncTable(MobileServiceSyncContext context)
            : base(() => Store(context).ReadAll(typeof(T).Name).Select(o => o.ToObject<T>()))
        {
            this.context = context;
        }

        static MobileServiceSQLiteStore Store(MobileServiceSyncContext context) =>
            context.Store ?? throw new InvalidOperationException("SyncContext is not yet initialized.");

        string TableName => typeof(T).Name;

        public IMobileServiceTableQuery<T> CreateQuery() => this;

        // The item is serialized first, so its own [OnSerializing] callback gives it an id and times.
        public Task InsertAsync(T instance)
        {
            JObject item = JObject.FromObject(instance);
            // An item with no id is refused here, whereas the real sync table gives it a new one.
            if (item.Value<string>("id") == null)
                throw new ArgumentException("The item has no id.");
            // The row is written at once, and no operation is recorded for a later push.
            Store(context).Insert(TableName, item);
            return Task.CompletedTask;
        }

        public Task UpdateAsync(T instance)
        {
            Store(context).Update(TableName, JObject.FromObject(instance));
            return Task.CompletedTask;
        }

        public Task DeleteAsync(T instance)
        {
            Store(context).Delete(TableName, JObject.FromObject(instance).Value<string>("id"));
            return Task.CompletedTask;
        }

        public Task<T> LookupAsync(string id) => Task.FromResult(Store(context).Lookup(TableName, id)?.ToObject<T>());

        public Task PullAsync(string queryId, IMobileServiceTableQuery<T> query)
        {
            throw context.Client.Refused(HttpMethod.Get, "tables/" + TableName);
        }
    }

    public class MobileServicePushCompletionResult
    {
        public ReadOnlyCollection<MobileServiceTableOperationError> Errors { get; internal set; }
    }

    public class MobileServicePushFailedException : Exception
    {
        public MobileServicePushFailedException(MobileServicePushCompletionResult pushResult) { PushResult = pushResult; }
        public MobileServicePushCompletionResult PushResult { get; }
    }

    /// <summary>A push error; the refused service makes none, but the calls keep the local copy as the real ones do.</summary>
    public class MobileServiceTableOperationError
    {
        readonly MobileServiceSQLiteStore store;

        internal MobileServiceTableOperationError(MobileServiceSQLiteStore store) { this.store = store; }

        public MobileServiceTableOperationKind OperationKind { get; internal set; }
        public string TableName { get; internal set; }
        public HttpStatusCode? Status { get; internal set; }
        public JObject Item { get; internal set; }
        public JObject Result { get; internal set; }

        public Task CancelAndUpdateItemAsync(JObject item)
        {
            store.Update(TableName, item);
            return Task.CompletedTask;
        }

        public Task UpdateOperationAsync(JObject item)
        {
            store.Update(TableName, item);
            return Task.CompletedTask;
        }
    }
}

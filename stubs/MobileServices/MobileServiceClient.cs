// Stands in for Microsoft.WindowsAzure.MobileServices (NuGet Microsoft.Azure.Mobile.Client, not
// served). The offline half does the real local work: the sync tables are kept in the SQLite file
// of MobileServiceSQLiteStore (see LocalStore.cs). The sign-in and sync service is not rebuilt:
// login, API calls, push and pull are refused with the exception the real client throws when the
// service cannot be reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class VersionAttribute : Attribute { }

    public class MobileServiceUser
    {
        public MobileServiceUser(string userId) { UserId = userId; }
        public string UserId { get; set; }
        public string MobileServiceAuthenticationToken { get; set; }
    }

    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        public MobileServiceInvalidOperationException(string message, HttpRequestMessage request, HttpResponseMessage response)
            : base(message)
        {
            Request = request;
            Response = response;
        }

        public HttpRequestMessage Request { get; }
        public HttpResponseMessage Response { get; }
    }

    public class MobileServiceClient
    {
        public MobileServiceClient(string mobileAppUri, params HttpMessageHandler[] handlers)
        {
            MobileAppUri = new Uri(mobileAppUri);
            SyncContext = new MobileServiceSyncContext(this);
        }

        /// <summary>Folder of the local database: TIME_DATA_DIR when set, else the user's folder (as on a phone).</summary>
        public static string DefaultDatabasePath =>
            Environment.GetEnvironmentVariable("TIME_DATA_DIR") ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public Uri MobileAppUri { get; }
        public MobileServiceUser CurrentUser { get; set; }
        public MobileServiceSyncContext SyncContext { get; }

        public IMobileServiceSyncTable<T> GetSyncTable<T>() where T : class
        {
            return new MobileServiceSyncTable<T>(SyncContext);
        }

        public Task<MobileServiceUser> LoginAsync(string provider, JObject token)
        {
            throw Refused(HttpMethod.Post, ".auth/login/" + provider);
        }

        public Task<JToken> InvokeApiAsync(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            throw Refused(method, "api/" + apiName);
        }

        public Task<HttpResponseMessage> InvokeApiAsync(string apiName, HttpContent content, HttpMethod method, IDictionary<string, string> requestHeaders, IDictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            throw Refused(method, "api/" + apiName);
        }

        internal MobileServiceInvalidOperationException Refused(HttpMethod method, string path)
        {
            var request = new HttpRequestMessage(method, new Uri(MobileAppUri, path));
            var response = new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { RequestMessage = request };
            return new MobileServiceInvalidOperationException("The sign-in and sync service is not available.", request, response);
        }
    }
}

/*
 * Manages the app's local offline store and its synchronization with the mobile backend, with one
 * manager per model type. Whichever manager is created first builds the shared MobileServiceClient
 * and SQLite store and registers them on CPU.DefaultManager, and every later manager reuses them.
 * Saves and deletes go to the local table and may trigger AutoSync. AutoSync runs a full sync or a
 * push-only pass depending on how long ago the last sync ran. A full sync walks all managers in a
 * fixed order. Each pass checks the server version, logs in with stored credentials, pushes,
 * optionally pulls, and resolves push errors. CPU.DefaultManager.GoOnWithSync is the shared flag
 * that lets one failing step stop the remaining managers.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Microsoft.WindowsAzure.MobileServices;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using System.Globalization;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using Xamarin.Essentials;
using System.Net;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Text;

namespace Time
{
    /// <summary>
    /// Generic over the model type; the constraint guarantees the Id property that insert/update
    /// and filtering rely on.
    /// </summary>
    public class ModelManager<T> : IModelManagerInterface where T : BaseModel
    {
        /// <summary>
        /// Shared with every other manager through CPU.DefaultManager, so login state and the sync
        /// context are common to all tables.
        /// </summary>
        public MobileServiceClient client;
        /// <summary>
        /// This manager's table in the shared local store, and the only table its reads and writes
        /// touch.
        /// </summary>
        public IMobileServiceSyncTable<T> itemTable;

        public MobileServiceClient Client { get => client; set => client = value; }

        /// <summary>
        /// Private, so instances come only from the static DefaultManager, one per model type.
        /// </summary>
        private ModelManager()
        {
            // Only the first manager to be constructed creates the client and store, and every
            // later one takes the existing client from the else branch.
            if (CPU.DefaultManager.MobileServiceClient == null)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    client = new MobileServiceClient(Constants.ApplicationURL(), new MyHandler());
                }

                if (Device.RuntimePlatform == "Android")
                {
                    client = new MobileServiceClient(Constants.ApplicationURL(), new MyHandlerAndroid());
                }

                // Registering the client here lets the remaining managers find it instead of
                // building their own store.
                CPU.DefaultManager.MobileServiceClient = client;

                var store = new MobileServiceSQLiteStore("localstore.db");

                // The local store must have all its tables defined before the sync context is
                // initialized with it, so all six model types are registered up front.
                store.DefineTable<Default>();
                store.DefineTable<Project>();
                store.DefineTable<Quest>();
                store.DefineTable<TimeRecord>();
                store.DefineTable<User>();
                store.DefineTable<WorkTimeModel>();

                client.SyncContext.InitializeAsync(store);
            }
            else
            {
                client = CPU.DefaultManager.MobileServiceClient;
            }

            // Each manager holds its own table handle over the same shared store.
            itemTable = client.GetSyncTable<T>();
        }

        /// <summary>
        /// A static initializer runs once for each closed generic type, so
        /// ModelManager&lt;Project&gt; and ModelManager&lt;User&gt; each get one instance but share
        /// the client.
        /// </summary>
        public static ModelManager<T> DefaultManager { get; private set; } = new ModelManager<T>();

        /// <summary>
        /// Returns true if a usable session exists or a new login succeeds. On any failure it stops
        /// the remaining sync managers and alerts the user.
        /// </summary>
        public async Task<bool> Login()
        {
            try
            {
                // Reuses the cached user while its token has more than 15 minutes left, which
                // avoids a network login on every push or pull.
                if (!IsTokenNullExpired(CPU.DefaultManager.ServiceUser))
                {
                    client.CurrentUser = CPU.DefaultManager.ServiceUser;
                    return true;
                }

                // A missing "email" or "password" key makes the indexer throw, and the catch below
                // turns that into a failed login.
                string email = App.Current.Properties["email"] as string;
                string password = App.Current.Properties["password"] as string;

                JObject obj = new JObject
                {
                    ["email"] = email ?? string.Empty,
                    ["password_digest"] = password ?? string.Empty
                };

                // The "custom" provider receives the stored email and password as a JSON body,
                // with missing values sent as empty strings.
                await client.LoginAsync("custom", obj);

                CPU.DefaultManager.ServiceUser = client.CurrentUser;
            }
            catch (Exception)
            {
                CPU.DefaultManager.GoOnWithSync = false;
                await ShowAlert(Time.Resx.AppResources.WrongLoginDataSynchronization);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Treats a missing user or token as expired. Otherwise it reads the JWT "exp" claim, which
        /// counts seconds since 1970-01-01 UTC, and reports the token expired when that moment is
        /// less than 15 minutes away; for example, a token expiring in 10 minutes returns true and
        /// forces a fresh login.
        /// </summary>
        bool IsTokenNullExpired(MobileServiceUser serviceUser)
        {
            if (serviceUser == null || serviceUser.MobileServiceAuthenticationToken == null)
            {
                return true;
            }

            Dictionary<string, string> claims = DecodeToken(serviceUser.MobileServiceAuthenticationToken);

            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            DateTime end = (start.AddSeconds(Convert.ToDouble(claims["exp"]))).ToLocalTime();

            return DateTime.Now.AddMinutes(15) > end;
        }

        /// <summary>
        /// Returns the claims from the middle, payload segment of a JWT. That segment uses
        /// base64url, so '-' and '_' are mapped back to '+' and '/'.
        /// </summary>
        public Dictionary<string, string> DecodeToken(string authenticationToken)
        {
            string payload = authenticationToken.Split('.')[1];
            payload = payload.Replace('-', '+').Replace('_', '/');

            // Base64url drops padding, so '=' is appended until the length is a multiple of 4; for
            // example, a 22-character payload gets two characters added to reach 24.
            while (payload.Length % 4 != 0)
            {
                payload += "=";
            }

            byte[] payloadBytes = Convert.FromBase64String(payload);

            string jsonPayload = Encoding.UTF8.GetString(payloadBytes, 0, payloadBytes.Length);

            Dictionary<string, string> claims = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonPayload);

            return claims;
        }

        /// <summary>
        /// Optionally runs a full sync first, then reads every local row with a non-null Id. Any
        /// exception yields null instead of a collection, so callers must check for null.
        /// </summary>
        public async Task<ObservableCollection<T>> GetItemsAsync(bool syncItems = false)
        {
            try
            {
                if (syncItems)
                    await this.SyncAsync();

                IEnumerable<T> items = await this.itemTable
                    .Where(item => item.Id != null)
                    .ToEnumerableAsync();

                return new ObservableCollection<T>(items);
            }
            catch (MobileServiceInvalidOperationException)
            {
                return null;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Reads only the local store and never contacts the server.
        /// </summary>
        public async Task<T> GetItemAsync(string id)
        {
            return await this.itemTable.LookupAsync(id);
        }

        /// <summary>
        /// A null Id means the item has never been stored, so it is inserted; anything else is
        /// treated as an update of an existing row.
        /// </summary>
        public async Task SaveTaskAsync(T item, bool autoSync = true)
        {
            if (item.Id == null)
            {
                await this.itemTable.InsertAsync(item);
            }
            else
            {
                await this.itemTable.UpdateAsync(item);
            }

            if (autoSync)
                await this.AutoSync();
        }

        /// <summary>
        /// Deletes locally and queues the delete, which reaches the server only on a later push.
        /// </summary>
        public async Task DeleteTaskAsync(T item, bool autoSync = true)
        {
            await this.itemTable.DeleteAsync(item);

            if (autoSync)
                await this.AutoSync();
        }

        /// <summary>
        /// Runs only when the Default record exists and is archived, the user has logged in, a
        /// previous sync time is stored and internet access is available.
        /// </summary>
        async Task AutoSync()
        {
            if (CPU.DefaultManager.Default != null &&
                CPU.DefaultManager.Default.Archived &&
                App.Current.Properties.ContainsKey("email") &&
                App.Current.Properties.ContainsKey("lastsync") &&
                Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                MainPage appMainPage = App.Current.MainPage as MainPage;
                Page oldPage = appMainPage.Detail;
                // Shows the AutoSyncRunning page in the detail area while the sync runs. The
                // previous page is restored afterwards.
                appMainPage.Detail = new AutoSyncRunning();

                try
                {
                    // The token cancels after 2000 ms, so an unreachable server aborts the probe
                    // quickly instead of blocking the UI.
                    CancellationTokenSource autoSyncCTS = new CancellationTokenSource(2000);

                    HttpResponseMessage httpresponsemassage = await client.InvokeApiAsync("version", null, System.Net.Http.HttpMethod.Get, null, null, autoSyncCTS.Token);

                    if (httpresponsemassage.StatusCode != HttpStatusCode.OK)
                        throw new Exception("No HttpStatusCode.OK");

                    DateTime lastSync = DateTime.Parse(App.Current.Properties["lastsync"] as string, null, DateTimeStyles.RoundtripKind);
                    // If more than 12 hours have passed since the last full sync, every table is
                    // pushed and pulled. Otherwise it only pushes pending changes, and lastsync is
                    // left unchanged.
                    if ((DateTime.UtcNow - lastSync).TotalHours > 12)
                    {
                        await this.SyncAsync();
                    }
                    else
                    {
                        await this.PushPullAsync(false);
                    }
                }
                catch (Exception) {; }

                appMainPage.Detail = oldPage;
            }
        }

        /// <summary>
        /// The order of this list is the order in which SyncAsync processes the tables.
        /// </summary>
        List<IModelManagerInterface> GetAllModelManagers()
        {
            return new List<IModelManagerInterface>{
                ModelManager<Default>.DefaultManager,
                ModelManager<Project>.DefaultManager,
                ModelManager<Quest>.DefaultManager,
                ModelManager<TimeRecord>.DefaultManager,
                ModelManager<User>.DefaultManager,
                ModelManager<WorkTimeModel>.DefaultManager,
            };
        }

        public async Task SyncAsync()
        {
            if (!App.Current.Properties.ContainsKey("email"))
            {
                return; //Sync only if user is logged in
            }

            // Resets the flag at the start. A version mismatch, failed login or duplicate-email
            // conflict in any manager sets it false, and the managers after it are skipped.
            CPU.DefaultManager.GoOnWithSync = true;

            foreach (IModelManagerInterface manager in GetAllModelManagers())
            {
                if (CPU.DefaultManager.GoOnWithSync) await manager.PushPullAsync(true);
            }

            // Reloads the Default record after all tables have been pulled.
            await CPU.DefaultManager.LoadDefault();
        }

        /// <summary>
        /// Calls the server's "version" API and accepts the server if its returned text contains
        /// any of the listed version strings; for example, "5.4.6" matches, while "5.5.0" shows the
        /// update alert and stops the sync.
        /// </summary>
        public async Task<bool> ClientAppVersionMatchesServer()
        {
            try
            {
                JToken versionSrv = await client.InvokeApiAsync("version", HttpMethod.Get, null);

                string[] clientversionbreakingsPatches = new string[] { "5.4.4", "5.4.5", "5.4.6", "5.4.7", "5.4.8", "5.4.9" };

                if (!clientversionbreakingsPatches.Any(versionSrv.ToString().Contains))
                {
                    CPU.DefaultManager.GoOnWithSync = false;
                    await ShowAlert(Time.Resx.AppResources.UpdateAppSynchronization);
                }
                else
                {
                    return true;
                }
            }
            catch (Exception err)
            {
                CPU.DefaultManager.GoOnWithSync = false;
                await ShowAlert(err.Message);
            }
            return false;
        }

        /// <summary>
        /// Every push or pull is checked against the server version and a valid login first, and it
        /// returns quietly if either fails.
        /// </summary>
        public async Task PushPullAsync(bool runPull = true)
        {
            if (!await ClientAppVersionMatchesServer())
            {
                return;
            }

            if (!await Login())
            {
                return;
            }

            ReadOnlyCollection<MobileServiceTableOperationError> syncErrors = null;
            try
            {
                //try to push all changes
                await client.SyncContext.PushAsync();

                //then pull all changes
                if (runPull) await itemTable.PullAsync("allItems", itemTable.CreateQuery());

            }
            catch (MobileServicePushFailedException exc)
            {
                if (exc.PushResult != null)
                {
                    syncErrors = exc.PushResult.Errors;
                }
            }
            catch (Exception)
            {
                // Any other failure returns before lastsync is updated, so the next AutoSync still
                // sees the older time.
                return;
            }

            if (syncErrors != null)
            {
                MobileServiceTableOperationKind insert = MobileServiceTableOperationKind.Insert;
                MobileServiceTableOperationKind update = MobileServiceTableOperationKind.Update;
                MobileServiceTableOperationKind delete = MobileServiceTableOperationKind.Delete;

                foreach (MobileServiceTableOperationError error in syncErrors)
                {
                    // An update or delete that the server rejected with its own copy of the row is
                    // resolved by discarding the local change and keeping the server's version.
                    bool versionError = (error.OperationKind == update || error.OperationKind == delete) && error.Result != null;
                    if (versionError)
                    {
                        await error.CancelAndUpdateItemAsync(error.Result);
                    }

                    // A 409 conflict on inserting or updating a User is treated as a duplicate
                    // email. The operation stays queued, the sync stops, and the alert names the
                    // user.
                    bool emailNotUniqueError = (error.OperationKind == insert || error.OperationKind == update) && error.TableName == "User" && error.Status == HttpStatusCode.Conflict;
                    if (emailNotUniqueError)
                    {
                        CPU.DefaultManager.GoOnWithSync = false;
                        await error.UpdateOperationAsync(error.Item);
                        await ShowAlert(Time.Resx.AppResources.EmailNotUniqueModelManager + "\n\n" + error.Item["name"]?.ToString() + "\n\n" + Time.Resx.AppResources.EmailNotUniquePartTwoModelManager);
                    }

                    // All other push errors are cancelled, and the local row is rewritten from the
                    // failed operation's item.
                    if (!versionError && !emailNotUniqueError)
                    {
                        await error.CancelAndUpdateItemAsync(error.Item);
                    }
                }
            }

            // Only a pass that pulled records a sync time. It is written in round-trip "o" format
            // so AutoSync can parse it back with RoundtripKind.
            if (runPull)
            {
                App.Current.Properties["lastsync"] = DateTime.UtcNow.ToString("o");
                await App.Current.SavePropertiesAsync();
            }
        }

        /// <summary>
        /// Shows a warning alert on the application's main page with the localized title and OK
        /// button, and completes when the user dismisses it.
        /// </summary>
        async Task ShowAlert(string message)
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Time.Resx.AppResources.Warning, message, Time.Resx.AppResources.OK);
        }

    }
}

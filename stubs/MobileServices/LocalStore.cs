// Stands in for Microsoft.WindowsAzure.MobileServices.SQLiteStore (NuGet
// Microsoft.Azure.Mobile.Client.SQLiteStore, not served). Each defined table is a table of the
// SQLite file (id, JSON of the item) in MobileServiceClient.DefaultDatabasePath, through the
// served Microsoft.Data.Sqlite.
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.SQLiteStore
{
    public class MobileServiceSQLiteStore
    {
        readonly string path;
        readonly List<string> tables = new List<string>();

        public MobileServiceSQLiteStore(string fileName)
        {
            path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(MobileServiceClient.DefaultDatabasePath, fileName);
        }

        /// <summary>
        /// Only the type's name is recorded. The real store maps each property to a column of its
        /// own, whereas here each row holds the whole item as one JSON text under its id.
        /// </summary>
        public void DefineTable<T>()
        {
            tables.Add(typeof(T).Name);
        }

        /// <summary>
        /// Only one table per defined type is made. The real store also keeps tables of pending
        /// operations, but here nothing is queued to wait for a push.
        /// </summary>
        internal void Initialize()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            foreach (string table in tables)
                Execute("CREATE TABLE IF NOT EXISTS [" + table + "] (id TEXT PRIMARY KEY, item TEXT NOT NULL)");
        }

        internal IEnumerable<JObject> ReadAll(string table)
        {
            var items = new List<JObject>();
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT item FROM [" + table + "]";
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        items.Add(Parse(reader.GetString(0)));
            }
            return items;
        }

        internal JObject Lookup(string table, string id)
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT item FROM [" + table + "] WHERE id = $id";
                command.Parameters.AddWithValue("$id", id);
                return command.ExecuteScalar() is string json ? Parse(json) : null;
            }
        }

        internal void Insert(string table, JObject item) =>
            Execute("INSERT INTO [" + table + "] (id, item) VALUES ($id, $item)", item.Value<string>("id"), item.ToString(Formatting.None));

        internal void Update(string table, JObject item) =>
            Execute("INSERT OR REPLACE INTO [" + table + "] (id, item) VALUES ($id, $item)", item.Value<string>("id"), item.ToString(Formatting.None));

        internal void Delete(string table, string id) =>
            Execute("DELETE FROM [" + table + "] WHERE id = $id", id);

        static JObject Parse(string json) => JObject.Parse(json);

        SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            return connection;
        }

        void Execute(string sql, string id = null, string item = null)
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (id != null) command.Parameters.AddWithValue("$id", id);
                if (item != null) command.Parameters.AddWithValue("$item", item);
                command.ExecuteNonQuery();
            }
        }
    }
}

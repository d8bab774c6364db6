// Stand-in of the phone's local database engine: one database is one JSON file in the application's
// isolated store, holding its schema version and, per table, its columns, identity counter and rows.
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace System.Data.Linq
{
    /// <summary>
    /// Only the Data Source setting of the connection string is used here, so settings such as
    /// Password or Max Database Size are ignored, and a source starting with appdata:, which LINQ
    /// to SQL on the phone opens read-only from the installation folder, is looked up as a plain
    /// isolated-store name.
    /// </summary>
    internal static class DatabaseFile
    {
        internal static readonly object Lock = new object();

        /// <summary>"Data Source=isostore:/NAME" names the file NAME in the isolated store.</summary>
        internal static string FileName(string connectionString)
        {
            string source = connectionString.Split(';')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim()).FirstOrDefault();
            if (source == null)
                throw new ArgumentException("The connection string names no Data Source.");
            return source.StartsWith("isostore:", StringComparison.OrdinalIgnoreCase) ? source.Substring("isostore:".Length).TrimStart('/') : source;
        }

        internal static bool Exists(string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                return store.FileExists(file);
        }

        internal static JsonObject Read(string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(file))
                    throw new InvalidOperationException("The database file cannot be found: " + file);
                using (var stream = store.OpenFile(file, FileMode.Open, FileAccess.Read))
                    return JsonNode.Parse(stream).AsObject();
            }
        }

        internal static void Write(string file, JsonObject database)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(file, FileMode.Create, FileAccess.Write))
            using (var writer = new Utf8JsonWriter(stream))
                database.WriteTo(writer);
        }

        internal static void Delete(string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                store.DeleteFile(file);
        }

        internal static string TableName(Type rowType)
        {
            var table = rowType.GetCustomAttribute<TableAttribute>();
            if (table == null)
                throw new InvalidOperationException("The type " + rowType.Name + " is not mapped as a table.");
            return table.Name ?? rowType.Name;
        }

        internal static List<PropertyInfo> Columns(Type rowType)
        {
            // Only properties count as columns in this stub, while LINQ to SQL also maps fields
            // that carry a Column attribute.
            return rowType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.GetCustomAttribute<ColumnAttribute>() != null).ToList();
        }

        internal static JsonObject Table(JsonObject database, Type rowType)
        {
            var table = database["tables"][TableName(rowType)];
            if (table == null)
                throw new InvalidOperationException("The specified table does not exist. [ " + TableName(rowType) + " ]");
            return table.AsObject();
        }

        internal static JsonObject NewTable(Type rowType)
        {
            return new JsonObject
            {
                ["columns"] = new JsonArray(Columns(rowType).Select(c => (JsonNode)c.Name).ToArray()),
                ["identity"] = 0,
                ["rows"] = new JsonArray()
            };
        }

        internal static JsonObject ToRow(object entity)
        {
            var row = new JsonObject();
            foreach (var column in Columns(entity.GetType()))
                row[column.Name] = JsonSerializer.SerializeToNode(column.GetValue(entity), column.PropertyType);
            return row;
        }

        internal static void FromRow(JsonObject row, object entity)
        {
            foreach (var column in Columns(entity.GetType()))
            {
                if (!row.ContainsKey(column.Name))
                    throw new InvalidOperationException("The column name is not valid. [ Column name = " + column.Name + " ]");
                var value = row[column.Name];
                column.SetValue(entity, value == null ? (column.PropertyType.IsValueType ? Activator.CreateInstance(column.PropertyType) : null)
                    : value.Deserialize(column.PropertyType));
            }
        }

        internal static PropertyInfo Key(Type rowType)
        {
            return Columns(rowType).Single(c => c.GetCustomAttribute<ColumnAttribute>().IsPrimaryKey);
        }
    }
}

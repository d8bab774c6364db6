// Stand-in of the phone's schema updater (Microsoft.Phone.Data.Linq): reads and stamps the schema version
// stored with the database file and adds columns to its tables, all written by Execute.
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Text.Json.Nodes;

namespace Microsoft.Phone.Data.Linq
{
    /// <summary>
    /// Unlike the phone's DatabaseSchemaUpdater, this stub offers only AddColumn and has no
    /// AddTable, AddIndex or AddAssociation.
    /// </summary>
    public sealed class DatabaseSchemaUpdater
    {
        private readonly DataContext context;
        private readonly List<(Type Row, string Column)> addedColumns = new List<(Type, string)>();

        internal DatabaseSchemaUpdater(DataContext context)
        {
            this.context = context;
            lock (DatabaseFile.Lock)
                DatabaseSchemaVersion = DatabaseFile.Read(context.FileName)["version"].GetValue<int>();
        }

        public int DatabaseSchemaVersion { get; set; }

        public void AddColumn<T>(string columnPropertyName)
        {
            if (typeof(T).GetProperty(columnPropertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) == null)
                throw new InvalidOperationException(typeof(T).Name + " maps no member " + columnPropertyName);
            addedColumns.Add((typeof(T), columnPropertyName));
        }

        public void Execute()
        {
            lock (DatabaseFile.Lock)
            {
                var database = DatabaseFile.Read(context.FileName);
                foreach (var (row, column) in addedColumns)
                {
                    var table = DatabaseFile.Table(database, row);
                    table["columns"].AsArray().Add(column);
                    foreach (var stored in table["rows"].AsArray())
                        stored.AsObject()[column] = null;
                }
                database["version"] = DatabaseSchemaVersion;
                DatabaseFile.Write(context.FileName, database);
                addedColumns.Clear();
            }
        }
    }

    public static class Extensions
    {
        public static DatabaseSchemaUpdater CreateDatabaseSchemaUpdater(this DataContext dataContext)
        {
            return new DatabaseSchemaUpdater(dataContext);
        }
    }
}

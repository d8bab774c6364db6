// Stand-in of LINQ to SQL's DataContext over the phone's local database (see DatabaseFile): the Table<T>
// fields of a derived context are set up on construction, queries run as LINQ to Objects over the stored
// rows, and SubmitChanges writes inserts (with generated identity keys), changes to loaded rows and deletes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        internal readonly string FileName;
        private readonly List<ITable> tables = new List<ITable>();

        public DataContext(string connectionString)
        {
            FileName = DatabaseFile.FileName(connectionString);
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                {
                    var table = (ITable)Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
                    field.SetValue(this, table);
                    tables.Add(table);
                }
            }
        }

        public bool DatabaseExists()
        {
            lock (DatabaseFile.Lock)
                return DatabaseFile.Exists(FileName);
        }

        public void CreateDatabase()
        {
            lock (DatabaseFile.Lock)
            {
                if (DatabaseFile.Exists(FileName))
                    throw new InvalidOperationException("The database file already exists: " + FileName);
                var all = new JsonObject();
                foreach (var table in tables)
                    all[DatabaseFile.TableName(table.RowType)] = DatabaseFile.NewTable(table.RowType);
                DatabaseFile.Write(FileName, new JsonObject { ["version"] = 0, ["tables"] = all });
            }
        }

        public void DeleteDatabase()
        {
            lock (DatabaseFile.Lock)
                DatabaseFile.Delete(FileName);
        }

        public void SubmitChanges()
        {
            lock (DatabaseFile.Lock)
            {
                var database = DatabaseFile.Read(FileName);
                foreach (var table in tables)
                    table.Submit(database);
                DatabaseFile.Write(FileName, database);
            }
        }

        public void Dispose()
        {
        }
    }

    internal interface ITable
    {
        Type RowType { get; }
        void Submit(JsonObject database);
    }
}

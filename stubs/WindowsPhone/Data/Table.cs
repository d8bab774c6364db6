// Stand-in of LINQ to SQL's Table<T>: reading it returns the rows stored in the database file, one object per
// primary key for the life of its DataContext; inserts and deletes wait for SubmitChanges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json.Nodes;

namespace System.Data.Linq
{
    /// <summary>
    /// Unlike LINQ to SQL's Table&lt;TEntity&gt;, this stub has no Attach, AttachAll,
    /// InsertAllOnSubmit or DeleteAllOnSubmit, and its queries read the whole table from the file
    /// and filter it in memory rather than being translated to SQL.
    /// </summary>
    public sealed class Table<TEntity> : IQueryable<TEntity>, ITable where TEntity : class
    {
        private readonly DataContext context;
        private readonly IQueryable<TEntity> query;
        private readonly PropertyInfo key = DatabaseFile.Key(typeof(TEntity));
        /// <summary>Objects loaded by this context, by key, with the row as it was read or last written.</summary>
        private readonly Dictionary<string, (TEntity Entity, string Row)> loaded = new Dictionary<string, (TEntity, string)>();
        private readonly List<TEntity> inserts = new List<TEntity>();
        private readonly List<TEntity> deletes = new List<TEntity>();

        internal Table(DataContext context)
        {
            this.context = context;
            query = new EnumerableQuery<TEntity>(new Rows(this));
        }

        public Type RowType => typeof(TEntity);
        public Type ElementType => typeof(TEntity);
        public Expression Expression => query.Expression;
        public IQueryProvider Provider => query.Provider;

        public IEnumerator<TEntity> GetEnumerator() => Load().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void InsertOnSubmit(TEntity entity)
        {
            lock (DatabaseFile.Lock)
                inserts.Add(entity);
        }

        public void DeleteOnSubmit(TEntity entity)
        {
            // This stub queues any entity for deletion, even one its context never loaded, and
            // later deletes by key, whereas LINQ to SQL throws for an entity that has not been
            // attached.
            lock (DatabaseFile.Lock)
                deletes.Add(entity);
        }

        private List<TEntity> Load()
        {
            lock (DatabaseFile.Lock)
            {
                var result = new List<TEntity>();
                foreach (JsonObject row in DatabaseFile.Table(DatabaseFile.Read(context.FileName), typeof(TEntity))["rows"].AsArray())
                {
                    string id = row[key.Name].ToJsonString();
                    if (!loaded.TryGetValue(id, out var entry))
                    {
                        var entity = (TEntity)Activator.CreateInstance(typeof(TEntity), true);
                        DatabaseFile.FromRow(row, entity);
                        entry = (entity, DatabaseFile.ToRow(entity).ToJsonString());
                        loaded[id] = entry;
                    }
                    result.Add(entry.Entity);
                }
                return result;
            }
        }

        void ITable.Submit(JsonObject database)
        {
            var table = DatabaseFile.Table(database, typeof(TEntity));
            var rows = table["rows"].AsArray();
            var columns = table["columns"].AsArray().Select(c => c.GetValue<string>()).ToList();
            // A delete or an update whose stored row is already gone is skipped here without
            // error, unlike LINQ to SQL, which raises a ChangeConflictException when no row is
            // found.
            foreach (var entity in deletes)
            {
                string id = JsonValueOf(key.GetValue(entity));
                var row = rows.FirstOrDefault(r => r[key.Name].ToJsonString() == id);
                if (row != null)
                    rows.Remove(row);
                loaded.Remove(id);
            }
            foreach (var (id, entry) in loaded.ToList())
            {
                var current = DatabaseFile.ToRow(entry.Entity);
                string currentJson = current.ToJsonString();
                if (currentJson == entry.Row)
                    continue;
                var row = rows.FirstOrDefault(r => r[key.Name].ToJsonString() == id)?.AsObject();
                if (row != null)
                    Write(row, current, columns);
                loaded[id] = (entry.Entity, currentJson);
            }
            foreach (var entity in inserts)
            {
                if (key.GetCustomAttribute<System.Data.Linq.Mapping.ColumnAttribute>().IsDbGenerated)
                {
                    int identity = table["identity"].GetValue<int>() + 1;
                    table["identity"] = identity;
                    key.SetValue(entity, Convert.ChangeType(identity, key.PropertyType));
                }
                var row = new JsonObject();
                foreach (var column in columns)
                    row[column] = null;
                var values = DatabaseFile.ToRow(entity);
                Write(row, values, columns);
                rows.Add(row);
                loaded[JsonValueOf(key.GetValue(entity))] = (entity, values.ToJsonString());
            }
            inserts.Clear();
            deletes.Clear();
        }

        private static void Write(JsonObject row, JsonObject values, List<string> columns)
        {
            foreach (var (name, value) in values)
            {
                if (!columns.Contains(name))
                    throw new InvalidOperationException("The column name is not valid. [ Column name = " + name + " ]");
                row[name] = value?.DeepClone();
            }
        }

        private static string JsonValueOf(object value) => System.Text.Json.JsonSerializer.SerializeToNode(value).ToJsonString();

        /// <summary>What queries enumerate: the stored rows as they are when the query runs.</summary>
        private sealed class Rows : IEnumerable<TEntity>
        {
            private readonly Table<TEntity> table;
            public Rows(Table<TEntity> table) { this.table = table; }
            public IEnumerator<TEntity> GetEnumerator() => table.Load().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}

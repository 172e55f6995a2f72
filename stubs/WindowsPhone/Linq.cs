// Stand-in for the Windows Phone SDK's LINQ to SQL (System.Data.Linq, .Mapping), not the SDK: called members only.
// The local database is the file that "Data Source=isostore:/NAME" names in the app's isolated storage,
// plain XML of each row's [Column] properties.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using System.Data.Linq.Mapping;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        readonly string file;
        readonly Dictionary<Type, List<object>> tables = new Dictionary<Type, List<object>>();
        readonly List<object> inserts = new List<object>(), deletes = new List<object>();

        /// <summary>Fills the public Table&lt;T&gt; fields, as LINQ to SQL does, and reads the rows already in the file.</summary>
        public DataContext(string fileOrConnection)
        {
            file = fileOrConnection.Substring(fileOrConnection.IndexOf("isostore:/", StringComparison.Ordinal) + "isostore:/".Length);
            foreach (var field in GetType().GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Table<>)))
            {
                tables[field.FieldType.GetGenericArguments()[0]] = new List<object>();
                field.SetValue(this, Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null));
            }
            if (!DatabaseExists())
                return;
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(file, FileMode.Open))
                foreach (var row in XElement.Load(stream).Elements())
                {
                    var type = tables.Keys.First(t => t.Name == row.Name.LocalName);
                    object entity = Activator.CreateInstance(type);
                    foreach (var column in Columns(type))
                        if (row.Element(column.Name) != null)
                            column.SetValue(entity, Convert.ChangeType(row.Element(column.Name).Value, column.PropertyType, CultureInfo.InvariantCulture));
                    tables[type].Add(entity);
                }
        }

        static IEnumerable<PropertyInfo> Columns(Type type) => type.GetProperties().Where(p => p.IsDefined(typeof(ColumnAttribute)));

        internal IEnumerable<object> Rows(Type type) => tables[type].ToList();

        internal void Queue(object entity, bool insert) => (insert ? inserts : deletes).Add(entity);

        public bool DatabaseExists()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                return store.FileExists(file);
        }

        /// <summary>
        /// Writes the current tables even when the file already exists, where LINQ to SQL throws
        /// for a database that already exists.
        /// </summary>
        public void CreateDatabase() => Write();

        /// <summary>Applies the queued deletes and inserts, gives each inserted row its IsDbGenerated key (highest + 1) and writes the file.</summary>
        public void SubmitChanges()
        {
            foreach (var entity in deletes)
                tables[entity.GetType()].Remove(entity);
            foreach (var entity in inserts)
            {
                var rows = tables[entity.GetType()];
                foreach (var key in Columns(entity.GetType()).Where(c => c.GetCustomAttribute<ColumnAttribute>().IsDbGenerated))
                    key.SetValue(entity, rows.Select(r => (int)key.GetValue(r)).DefaultIfEmpty(0).Max() + 1);
                rows.Add(entity);
            }
            inserts.Clear();
            deletes.Clear();
            Write();
        }

        void Write()
        {
            var database = new XElement("Database", tables.SelectMany(table => table.Value.Select(row => new XElement(table.Key.Name,
                Columns(table.Key).Select(c => new { c.Name, Value = c.GetValue(row) }).Where(c => c.Value != null)
                    .Select(c => new XElement(c.Name, Convert.ToString(c.Value, CultureInfo.InvariantCulture)))))));
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(file, FileMode.Create))
                database.Save(stream);
        }

        /// <summary>
        /// Holds nothing to release, and the context stays usable after Dispose, unlike LINQ to
        /// SQL's.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Queries run over the rows submitted so far.</summary>
    public sealed class Table<TEntity> : IQueryable<TEntity> where TEntity : class
    {
        readonly DataContext context;

        internal Table(DataContext context) { this.context = context; }

        IQueryable<TEntity> Query => context.Rows(typeof(TEntity)).Cast<TEntity>().ToList().AsQueryable();
        public Type ElementType => typeof(TEntity);
        public Expression Expression => Query.Expression;
        public IQueryProvider Provider => Query.Provider;

        public void InsertOnSubmit(TEntity entity) => context.Queue(entity, true);

        public void DeleteOnSubmit(TEntity entity) => context.Queue(entity, false);

        public IEnumerator<TEntity> GetEnumerator() => Query.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace System.Data.Linq.Mapping
{
    public enum AutoSync { OnInsert }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public string DbType { get; set; }
        public bool CanBeNull { get; set; }
        public AutoSync AutoSync { get; set; }
    }
}

// Stand-in for Dot.StreamObject, the framework's data layer, which the repository lacks:
// entities mapped by [AttributeMapping] onto the tables of the database that the connection
// string names, through the ADO.NET provider that its providerName names.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get; set; } = "";
    }

    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    /// <summary>A group of terms that all hold, and of child groups of which one holds.</summary>
    public class Condition
    {
        internal const string Contains = "instr(lower({0}), lower({1})) > 0";
        private readonly List<Tuple<string, string, object>> _terms = new List<Tuple<string, string, object>>();
        private readonly List<Condition> _groups = new List<Condition>();

        public void Equals(string column, object value) { _terms.Add(Tuple.Create(column, "{0} = {1}", value)); }
        public void GreaterThan(string column, object value) { _terms.Add(Tuple.Create(column, "{0} > {1}", value)); }
        public void LessThan(string column, object value) { _terms.Add(Tuple.Create(column, "{0} < {1}", value)); }

        public void Expression(string column, string data)
        {
            if (!string.IsNullOrEmpty(column))
                _terms.Add(Tuple.Create(column, Contains, (object)data));
        }

        public Condition NewCondition()
        {
            Condition group = new Condition();
            _groups.Add(group);
            return group;
        }

        internal string Sql(Func<string, string> column, List<object> args)
        {
            List<string> parts = new List<string>();
            foreach (Tuple<string, string, object> term in _terms)
            {
                args.Add(term.Item3);
                parts.Add(string.Format(term.Item2, column(term.Item1), "@p" + (args.Count - 1)));
            }
            List<string> any = _groups.Select(g => g.Sql(column, args)).Where(s => s != "").ToList();
            if (any.Count > 0)
                parts.Add("((" + string.Join(") OR (", any) + "))");
            return string.Join(" AND ", parts);
        }
    }

    public class CriteriaRetrieve
    {
        internal readonly Type EntityType;
        internal readonly Condition Root = new Condition();
        internal readonly List<Tuple<string, bool>> Orders = new List<Tuple<string, bool>>();

        public CriteriaRetrieve(Type entityType) { EntityType = entityType; }

        /// <summary>Most rows to retrieve; 0 = no limit.</summary>
        public int Top { get; set; }

        public Condition NewCondition() { return Root; }

        public void OrderBy(string column, bool ascending) { Orders.Add(Tuple.Create(column, ascending)); }
    }

    public class StreamContext
    {
        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;
        private DbConnection _connection;
        private DbTransaction _transaction;
        private bool _writeable;

        /// <summary>Values of the SQL that ZZQLite made, for the QueryRows that runs it.</summary>
        internal object[] PendingArgs = new object[0];

        public StreamContext(string dbName)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[dbName ?? ""];
            if (settings == null)
                throw new ConfigurationErrorsException("No connection string named '" + dbName + "'");
            _factory = DbProviderFactories.GetFactory(settings.ProviderName);
            _connectionString = settings.ConnectionString;
        }

        /// <summary>True opens a connection with a transaction that Commit keeps and Close rolls back.</summary>
        public bool Writeable
        {
            get { return _writeable; }
            set
            {
                _writeable = value;
                if (value && _connection == null)
                {
                    _connection = Connect();
                    _transaction = _connection.BeginTransaction();
                }
            }
        }

        public void Commit() { End(true); }

        public void RollBack() { End(false); }

        public void Close()
        {
            _writeable = false;
            End(false);
            if (_connection != null)
                _connection.Close();
            _connection = null;
        }

        private void End(bool commit)
        {
            if (_transaction == null)
                return;
            if (commit) _transaction.Commit(); else _transaction.Rollback();
            _transaction = _writeable ? _connection.BeginTransaction() : null;
        }

        private DbConnection Connect()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            connection.Open();
            return connection;
        }

        /// <summary>Runs SQL with its values as parameters @p0, @p1, ...; a context that is not
        /// writeable opens and closes a connection for each call, so it holds no lock between calls.</summary>
        private T Run<T>(string sql, IList<object> args, Func<DbCommand, T> work)
        {
            DbConnection connection = _connection ?? Connect();
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Transaction = _transaction;
                    for (int i = 0; i < args.Count; i++)
                    {
                        DbParameter parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        parameter.Value = DbValue(args[i]);
                        command.Parameters.Add(parameter);
                    }
                    return work(command);
                }
            }
            finally
            {
                if (connection != _connection)
                    connection.Close();
            }
        }

        internal List<object[]> Query(string sql, IList<object> args, int top = 0, List<string> names = null)
        {
            return Run(sql, args, command =>
            {
                List<object[]> rows = new List<object[]>();
                using (DbDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; names != null && i < reader.FieldCount; i++)
                        names.Add(reader.GetName(i));
                    while ((top <= 0 || rows.Count < top) && reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows;
            });
        }

        internal List<object[]> Rows(string sql, params object[] args) { return Query(sql, args); }

        /// <summary>The first value of the first row as text, "" when there is none.</summary>
        internal string Scalar(string sql, params object[] args)
        {
            List<object[]> rows = Query(sql, args, 1);
            return rows.Count == 0 ? "" : Convert.ToString(rows[0][0], CultureInfo.InvariantCulture);
        }

        internal int Execute(string sql, params object[] args) { return Run(sql, args, command => command.ExecuteNonQuery()); }

        private static object DbValue(object value)
        {
            if (value == null || (value is DateTime && (DateTime)value == DateTime.MinValue)) return DBNull.Value;
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return value;
        }

        private static object ClrValue(object value, Type type)
        {
            if (value == null || value is DBNull)
                return type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(bool)) return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (type == typeof(DateTime) && value is string) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>A column name from a caller, plain or qualified by the table, accepted only when
        /// it is one of the columns; returned plain.</summary>
        internal static string Column(string name, string table, IEnumerable<string> columns)
        {
            string plain = name.StartsWith(table + ".", StringComparison.OrdinalIgnoreCase) ? name.Substring(table.Length + 1) : name;
            string found = columns.FirstOrDefault(c => string.Equals(c, plain, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                throw new ArgumentException("'" + name + "' is not a column of " + table);
            return found;
        }

        private class EntityMap
        {
            public string Table;
            public List<Tuple<PropertyInfo, string>> Columns = new List<Tuple<PropertyInfo, string>>();
            public List<Tuple<PropertyInfo, string>> Keys;

            public string Column(string name) { return StreamContext.Column(name, Table, Columns.Select(c => c.Item2)); }
        }

        private EntityMap Map(Type type)
        {
            EntityMap map = new EntityMap();
            foreach (PropertyInfo property in type.GetProperties())
            {
                AttributeMapping mapping = property.GetCustomAttribute<AttributeMapping>();
                if (mapping == null) continue;
                map.Table = mapping.TableName;
                map.Columns.Add(Tuple.Create(property, mapping.ColumnName));
            }
            HashSet<string> keys = new HashSet<string>(
                Rows("SELECT COLUMN_NAME FROM ZZCOLUMN WHERE TABLE_NAME = @p0 AND PK_COLUMN_BIT = 1", map.Table)
                    .Select(r => Convert.ToString(r[0])), StringComparer.OrdinalIgnoreCase);
            map.Keys = map.Columns.Where(c => keys.Contains(c.Item2)).ToList();
            if (map.Keys.Count == 0)
                throw new ConfigurationErrorsException("ZZCOLUMN marks no key column of " + map.Table);
            return map;
        }

        private List<EntityObject> Retrieve(EntityMap map, Type type, string where, List<object> args, string order, int top)
        {
            string sql = "SELECT " + string.Join(", ", map.Columns.Select(c => c.Item2)) + " FROM " + map.Table
                + (where == "" ? "" : " WHERE " + where) + order + (top > 0 ? " LIMIT " + top : "");
            List<EntityObject> entities = new List<EntityObject>();
            foreach (object[] row in Query(sql, args))
            {
                EntityObject entity = (EntityObject)Activator.CreateInstance(type);
                Fill(map, entity, row);
                entities.Add(entity);
            }
            return entities;
        }

        private static void Fill(EntityMap map, EntityObject entity, object[] row)
        {
            for (int i = 0; i < map.Columns.Count; i++)
                map.Columns[i].Item1.SetValue(entity, ClrValue(row[i], map.Columns[i].Item1.PropertyType));
            entity.Verified = true;
        }

        private List<EntityObject> Retrieve(CriteriaRetrieve criteria, int top)
        {
            EntityMap map = Map(criteria.EntityType);
            List<object> args = new List<object>();
            string where = criteria.Root.Sql(map.Column, args);
            string order = criteria.Orders.Count == 0 ? "" : " ORDER BY "
                + string.Join(", ", criteria.Orders.Select(o => map.Column(o.Item1) + (o.Item2 ? " ASC" : " DESC")));
            return Retrieve(map, criteria.EntityType, where, args, order, top);
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return Retrieve(criteria, criteria.Top).Cast<T>().ToList();
        }

        /// <summary>The first entity that the criteria match, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            return Retrieve(criteria, 1).FirstOrDefault();
        }

        /// <summary>Fills the entity from its row, found by its key, and sets Verified when found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            EntityMap map = Map(entity.GetType());
            List<object> args = map.Keys.Select(k => k.Item1.GetValue(entity)).ToList();
            string sql = "SELECT " + string.Join(", ", map.Columns.Select(c => c.Item2)) + " FROM " + map.Table + KeyWhere(map);
            List<object[]> rows = Query(sql, args, 1);
            if (rows.Count > 0)
                Fill(map, entity, rows[0]);
        }

        private static string KeyWhere(EntityMap map)
        {
            return " WHERE " + string.Join(" AND ", map.Keys.Select((k, i) => k.Item2 + " = @p" + i));
        }

        /// <summary>Inserts an entity that is not Verified, updates one that is.</summary>
        public void SaveChanges(EntityObject entity)
        {
            EntityMap map = Map(entity.GetType());
            List<object> args = map.Keys.Select(k => k.Item1.GetValue(entity)).ToList();
            if (entity.Verified)
            {
                List<Tuple<PropertyInfo, string>> rest = map.Columns.Except(map.Keys).ToList();
                args.AddRange(rest.Select(c => c.Item1.GetValue(entity)));
                Execute("UPDATE " + map.Table + " SET "
                    + string.Join(", ", rest.Select((c, i) => c.Item2 + " = @p" + (map.Keys.Count + i))) + KeyWhere(map), args.ToArray());
            }
            else
            {
                Execute("INSERT INTO " + map.Table + " (" + string.Join(", ", map.Columns.Select(c => c.Item2)) + ") VALUES ("
                    + string.Join(", ", map.Columns.Select((c, i) => "@p" + i)) + ")",
                    map.Columns.Select(c => c.Item1.GetValue(entity)).ToArray());
                entity.Verified = true;
            }
        }

        public void DeleteEntity(EntityObject entity)
        {
            EntityMap map = Map(entity.GetType());
            Execute("DELETE FROM " + map.Table + KeyWhere(map), map.Keys.Select(k => k.Item1.GetValue(entity)).ToArray());
        }
    }

    /// <summary>The rows of a query; the values of SQL that ZZQLite made come through the context.</summary>
    public class QueryRows
    {
        private readonly StreamContext _trans;
        private List<object[]> _rows = new List<object[]>();
        private int _position;

        public QueryRows(StreamContext trans) { _trans = trans; }

        public string CommandText { get; set; } = "";

        /// <summary>Most rows to read; 0 = no limit.</summary>
        public int Top { get; set; }

        public void Open()
        {
            object[] args = _trans.PendingArgs;
            _trans.PendingArgs = new object[0];
            _rows = _trans.Query(CommandText, args, Top);
            _position = 0;
        }

        public bool EOF { get { return _position >= _rows.Count; } }

        public object this[int index] { get { return _rows[_position][index]; } }

        public void MoveNext() { _position++; }

        public void Close() { _rows = new List<object[]>(); }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG;

        public static void Debug(string file, string text)
        {
            if (IXLELIN_DEBUG_LOG)
                Trace.WriteLine(file + ": " + text);
        }

        public static void Error(string file, Exception e) { Trace.TraceError(file + ": " + e); }

        public static void Error(string file, string text) { Trace.TraceError(file + ": " + text); }
    }
}

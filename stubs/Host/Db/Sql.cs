// Stand-in for the host program's SQL registry (Quest.Toad.Db.Sql, CommonSql) and SQL template
// functions (SqlFunction): only what the ODBC plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Quest.Toad.Db
{
	public class Sql
	{
		public class SqlVersion
		{
			public SqlVersion(string sql, string database, string version, string category)
			{
				Sql = sql;
				Database = database;
				Version = version;
				Category = category;
			}

			public string Sql { get; private set; }
			public string Database { get; private set; }
			public string Version { get; private set; }
			public string Category { get; private set; }
		}

		private static readonly Dictionary<string, Sql> registry = new Dictionary<string, Sql>();
		private static readonly ConditionalWeakTable<Connection, string> categories = new ConditionalWeakTable<Connection, string>();
		private readonly List<SqlVersion> versions = new List<SqlVersion>();

		public event DynamicSQLHandler DynamicSQLGeneration;

		public Sql(Type owner, string name, string description)
		{
			Owner = owner;
			Name = name;
			Description = description;
			lock (registry)
				registry[name] = this;
		}

		public Type Owner { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }

		public List<SqlVersion> Versions
		{
			get { return versions; }
		}

		public static string[] AvailableSql
		{
			get
			{
				lock (registry)
				{
					var names = new List<string>(registry.Keys);
					names.Sort(StringComparer.OrdinalIgnoreCase);
					return names.ToArray();
				}
			}
		}

		public static Sql Get(string name)
		{
			Sql sql;
			lock (registry)
				return registry.TryGetValue(name, out sql) ? sql : null;
		}

		public void Add(string sql, string provider, string version)
		{
			Add(sql, provider, version, null);
		}

		public void Add(string sql, string provider, string version, string category)
		{
			lock (versions)
				versions.Add(new SqlVersion(sql, provider, version, category));
		}

		// A statement stored under the connection's DBMS (the category) comes first; otherwise the handlers of
		// DynamicSQLGeneration run on arguments that hold the statement stored for the connection's type alone,
		// and may keep or replace it. Of the stored versions, the highest not above the server's is taken, else
		// the first.
		public string String(IConnection connection)
		{
			var conn = connection as Connection;
			string type = conn != null ? conn.Type : null;
			List<SqlVersion> categorized = Stored(type, v => v.Category != null);
			if (categorized.Count > 0)
			{
				string category = Category(conn);
				string sql = Newest(categorized.FindAll(v => v.Category == category), connection.Version);
				if (sql != null)
					return sql;
			}
			var args = new DynamicSqlArgs(conn) { Sql = Newest(Stored(type, v => v.Category == null), connection.Version) };
			var handler = DynamicSQLGeneration;
			if (handler != null)
				handler(this, args);
			return args.Sql;
		}

		private List<SqlVersion> Stored(string type, Predicate<SqlVersion> match)
		{
			lock (versions)
				return versions.FindAll(v => string.Equals(v.Database, type, StringComparison.OrdinalIgnoreCase) && match(v));
		}

		private static string Newest(List<SqlVersion> candidates, DatabaseVersion server)
		{
			SqlVersion best = null;
			DatabaseVersion bestVersion = null;
			foreach (SqlVersion v in candidates)
			{
				var ver = new DatabaseVersion(v.Version ?? "0");
				if (server != null && ver.CompareTo(server) > 0)
					continue;
				if (best == null || ver.CompareTo(bestVersion) > 0)
				{
					best = v;
					bestVersion = ver;
				}
			}
			if (best == null && candidates.Count > 0)
				best = candidates[0];
			return best != null ? best.Sql : null;
		}

		// The DBMS of a connection, as its data source names its product; asked once a connection.
		private static string Category(Connection connection)
		{
			return categories.GetValue(connection, c =>
			{
				IDbConnection db = c.Db();
				try
				{
					DataTable information = ((DbConnection)db).GetSchema(DbMetaDataCollectionNames.DataSourceInformation);
					return information.Rows[0][DbMetaDataColumnNames.DataSourceProductName] as string;
				}
				finally
				{
					c.Release(db);
				}
			});
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public static class CommonSql
	{
		public static readonly Sql ChangeCurrentDatabase = new Sql(typeof(CommonSql), "ChangeCurrentDatabase", "Change the current database");
		public static readonly Sql ColumnHistogramBottom = new Sql(typeof(CommonSql), "ColumnHistogramBottom", "Least frequent column values");
		public static readonly Sql ColumnHistogramTop = new Sql(typeof(CommonSql), "ColumnHistogramTop", "Most frequent column values");
		public static readonly Sql SelectTableData = new Sql(typeof(CommonSql), "SelectTableData", "Select the data of a table");
		public static readonly Sql SelectTableDataLimited = new Sql(typeof(CommonSql), "SelectTableDataLimited", "Select a limited number of rows of a table");
		public static readonly Sql TableRowCount = new Sql(typeof(CommonSql), "TableRowCount", "Count the rows of a table");
	}

	public abstract class SqlFunction
	{
		private static readonly Dictionary<string, SqlFunction> functions = new Dictionary<string, SqlFunction>(StringComparer.OrdinalIgnoreCase);
		private static readonly Regex Token = new Regex(@"\{\{\s*(?<name>\w+)\s*\((?<arg>.*?)\)\s*\}\}|\?", RegexOptions.Singleline);

		protected SqlFunction(string name)
		{
			Name = name;
			lock (functions)
				functions[name] = this;
		}

		public string Name { get; private set; }

		public abstract string ImplementCall(Connection conn, string function, string par);

		public abstract string DescribeCall(string function);

		// Expands {{Quote(?)}}, {{StringQuote(?)}}, {{Unquote(?)}} and registered {{Name(arg)}} calls, where
		// each ? takes the next parameter; a bare ? left over takes the next parameter as a bind value.
		public static string EvaluateSql(Connection conn, string sql, object[] parameters, out IDataParameter[] bindings)
		{
			var binds = new List<IDataParameter>();
			int next = 0;
			if (parameters == null)
				parameters = new object[0];
			string result = Token.Replace(sql ?? string.Empty, m =>
			{
				if (m.Value == "?")
				{
					if (next >= parameters.Length)
						return m.Value;
					IDataParameter p = conn.CreateParameter(null, null);
					if (p == null)
						return m.Value;
					conn.AssignParameterValue(p, parameters[next++]);
					binds.Add(p);
					return m.Value;
				}
				string name = m.Groups["name"].Value;
				string arg = m.Groups["arg"].Value.Trim();
				if (arg == "?")
				{
					object value = next < parameters.Length ? parameters[next++] : null;
					arg = value == null ? string.Empty : value.ToString();
				}
				switch (name.ToUpperInvariant())
				{
					case "QUOTE":
						return conn.Scheme.Quote(conn, arg, true);
					case "STRINGQUOTE":
						return conn.Scheme.Quote(conn, arg, false);
					case "UNQUOTE":
						return arg;
				}
				SqlFunction function;
				lock (functions)
					functions.TryGetValue(name, out function);
				return function != null ? function.ImplementCall(conn, name, arg) : m.Value;
			});
			bindings = binds.ToArray();
			return result;
		}
	}
}

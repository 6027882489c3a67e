// Stand-in for the host program's SQL registry (Quest.Toad.Db.Sql, CommonSql) and SQL template
// functions (SqlFunction): only what the ODBC plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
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

		// The handlers of DynamicSQLGeneration come first; then the stored version for the connection's
		// type with the highest version not above the server's.
		public string String(IConnection connection)
		{
			var handler = DynamicSQLGeneration;
			if (handler != null)
			{
				var args = new DynamicSqlArgs(connection as Connection);
				handler(this, args);
				if (args.Sql != null)
					return args.Sql;
			}
			var conn = connection as Connection;
			string type = conn != null ? conn.Type : null;
			var candidates = new List<SqlVersion>();
			lock (versions)
			{
				foreach (SqlVersion v in versions)
					if (string.Equals(v.Database, type, StringComparison.OrdinalIgnoreCase))
						candidates.Add(v);
			}
			if (candidates.Count == 0)
				return null;
			if (candidates.Count == 1)
				return candidates[0].Sql;
			DatabaseVersion server = connection.Version;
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
			return (best ?? candidates[0]).Sql;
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

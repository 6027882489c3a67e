// Stand-in for the host program's connection interface, connect options, provider and small Db types
// (Quest.Toad.Db), with the cross-query mapping of table references: only what the ODBC plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

using Quest.Toad.Exceptions;
using Quest.Toad.Trl;

namespace Quest.Toad.Db
{
	public interface IConnection
	{
		ToadDataAdapter Adapter(IDbConnection connection, Sql sql, params object[] parameter);
		ToadDataAdapter Adapter(IDbConnection connection, ITrlParser parser, string sql);
		ToadDataAdapter Adapter(IDbConnection connection, string sql, params object[] parameter);
		void Cancel();
		ConnectionCapabilities Capabilities { get; }
		void ChangeSchema(IDbConnection connection, string schema);
		bool CheckForTransactions();
		void Commit();
		void CommitConnection(IDbConnection connection);
		ConnectMediator ConnectOptions { get; }
		IDbConnection Db(ConnectionType type);
		string LastSchema { get; }
		string Name { get; }
		void RefreshChildren(ITrl trl);
		void Release(IDbConnection connection);
		void Rollback();
		void RollbackConnection(IDbConnection connection);
		ITrl SchemaTrl { get; }
		TrlScheme Scheme { get; }
		ITrl TypeTrl { get; }
		string TypeTrlPath { get; }
		DatabaseVersion Version { get; }
	}

	public class ConnectionProvider
	{
		public virtual string Type
		{
			get { return null; }
		}

		public virtual string ConnectString(ConnectMediator mediator)
		{
			return null;
		}

		public virtual Connection CreateConnection(ConnectMediator mediator)
		{
			return null;
		}
	}

	public class ConnectMediator
	{
		public string Name { get; set; }
		public string ProviderType { get; set; }
		public string Database { get; set; }
		public string Password { get; set; }

		public string Xml
		{
			get
			{
				return string.Format("<Connection Name=\"{0}\" Provider=\"{1}\" Database=\"{2}\" />",
					SecurityElement.Escape(Name ?? string.Empty), SecurityElement.Escape(ProviderType ?? string.Empty),
					SecurityElement.Escape(Database ?? string.Empty));
			}
		}

		// A copy of the options, of the same class, that can be changed without touching the original.
		public static ConnectMediator CreateInstance(ConnectMediator source)
		{
			return (ConnectMediator)source.MemberwiseClone();
		}
	}

	public class ConnectionCapabilities
	{
		private readonly bool[] flags;

		public ConnectionCapabilities(bool a1, bool a2, bool a3, bool a4, bool a5, bool a6, bool hasOwner, bool a8, bool a9,
			bool a10, bool heterogeneous, bool a12, bool readOnly)
		{
			flags = new[] { a1, a2, a3, a4, a5, a6, hasOwner, a8, a9, a10, heterogeneous, a12, readOnly };
		}

		public bool HasOwner
		{
			get { return flags[6]; }
		}

		public bool Heterogeneous
		{
			get { return flags[10]; }
		}
	}

	public class ConnectionLostArgs : EventArgs
	{
		public ConnectionLostArgs(IDbConnection connection)
		{
			Connection = connection;
		}

		public IDbConnection Connection { get; private set; }
		public bool Reconnect { get; set; }
	}

	public enum ConnectionType
	{
		Ado,
		Background,
		Current,
		Data,
		Default,
		Full,
		Internal,
		Live,
		Normal,
		OdbcQueryData,
		OdbcSchemaData,
		Opened,
		Pooled,
		Query,
		Read,
		ReadOnlyShared,
		Schema,
		Special,
		StateBrowsing,
		System
	}

	public enum IncludePasswordEnum
	{
		EscapePassword,
		ExcludePassword,
		Include,
		MaskPassword
	}

	public enum ToadObjectType
	{
		Table,
		IndexKey
	}

	public class DatabaseException : BaseException
	{
		public DatabaseException(string message)
			: base(message)
		{
		}

		public DatabaseException(string message, IConnection connection)
			: base(message)
		{
			Connection = connection;
		}

		public DatabaseException(string message, IConnection connection, Exception inner)
			: base(message, inner)
		{
			Connection = connection;
		}

		public DatabaseException(string message, Exception inner, IConnection connection, IDbConnection dbConnection, string sql)
			: base(message, inner)
		{
			Connection = connection;
		}

		public DatabaseException(string message, int errorCode, IConnection connection)
			: base(message)
		{
			Connection = connection;
			HResult = errorCode;
		}

		public IConnection Connection { get; private set; }
	}

	public sealed class DynamicSqlArgs : EventArgs
	{
		public DynamicSqlArgs(Connection connection)
		{
			Connection = connection;
		}

		public Connection Connection { get; private set; }
		public string Sql { get; set; }
	}

	public delegate void DynamicSQLHandler(object sender, DynamicSqlArgs args);

	public class SpecialExecuteContext
	{
		public enum SpecialExecuteProcessing
		{
			Normal,
			Complete
		}

		public SpecialExecuteContext(Quest.QP5.Chunk chunk, Connection connection, IDbConnection dbConnection)
		{
			Chunk = chunk;
			Connection = connection;
			DbConnection = dbConnection;
		}

		public Quest.QP5.Chunk Chunk { get; private set; }
		public Connection Connection { get; set; }
		public IDbConnection DbConnection { get; private set; }
		public SpecialExecuteProcessing Processing { get; set; }
		public string Sql { get; private set; }

		public void SetSql(string sql)
		{
			Sql = sql;
		}
	}

	// A table reference of a cross query: <connection>.<schema>.<object>, its first part the name of an open
	// connection.
	public class StatementTableReference
	{
		public StatementTableReference(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public Connection GetConnection(CrossQueryMapping mapping)
		{
			string name = CrossQueryMapping.Identifiers(Name)[0];
			Connection connection = Connection.FindOpen(name);
			if (connection == null)
				throw new DatabaseException(string.Format("No open connection is named {0}.", name), mapping.Connection);
			return connection;
		}

		// The object in its connection: the last part names it, a middle part its schema.
		public ITrl GetObjectTrl(CrossQueryMapping mapping)
		{
			Connection connection = GetConnection(mapping);
			List<string> parts = CrossQueryMapping.Identifiers(Name);
			string schema = parts.Count > 2 ? parts[1] : string.Empty;
			return connection.Scheme.ImplementTrl("TABLE", schema, parts[parts.Count - 1], null, null, connection);
		}
	}

	public abstract class CrossQueryMapping
	{
		private const string Part = @"(?:""(?:[^""]|"""")*""|\[[^\]]*\]|`(?:[^`]|``)*`|[\w$#]+)";
		private const string Name = Part + @"(?:\.(?:" + Part + ")?)*";
		private const string Alias = @"(?:\s+(?:AS\s+)?(?!(?:WHERE|JOIN|INNER|LEFT|RIGHT|FULL|CROSS|OUTER|ON|GROUP|ORDER|HAVING|UNION)\b)[\w$#]+)?";
		// The names after FROM (each of its comma list) and after JOIN.
		private static readonly Regex References = new Regex(@"\bFROM\s+(?<ref>" + Name + ")" + Alias + @"(?:\s*,\s*(?<ref>" + Name + ")" + Alias + @")*|\bJOIN\s+(?<ref>" + Name + ")",
			RegexOptions.IgnoreCase);

		protected CrossQueryMapping(Connection connection)
		{
			Connection = connection;
		}

		public Connection Connection { get; private set; }

		protected virtual string GenerateReference(StatementTableReference reference, out Connection newConnection)
		{
			newConnection = null;
			return reference.Name;
		}

		// The statement with each table reference replaced by the name GenerateReference gives it; the
		// connection to run it on is the first one a reference names (null: the cross-query connection).
		public string MapStatement(Quest.QP5.Chunk chunk, out Connection newConnection)
		{
			newConnection = null;
			var captures = new List<Capture>();
			foreach (Match match in References.Matches(chunk.Text))
				foreach (Capture capture in match.Groups["ref"].Captures)
					captures.Add(capture);
			captures.Sort((a, b) => b.Index.CompareTo(a.Index));
			var sql = new StringBuilder(chunk.Text);
			foreach (Capture capture in captures)
			{
				Connection connection;
				string mapped = GenerateReference(new StatementTableReference(capture.Value), out connection);
				sql.Remove(capture.Index, capture.Length).Insert(capture.Index, mapped);
				if (connection != null)
					newConnection = connection;
			}
			return sql.ToString();
		}

		protected List<string> UnquotedIdentifiers(StatementTableReference reference)
		{
			return Identifiers(reference.Name);
		}

		// The dot-separated parts of a name, each without its quotes ("", [] or ``).
		internal static List<string> Identifiers(string name)
		{
			var parts = new List<string>();
			foreach (Match part in Regex.Matches(name ?? string.Empty, "(?:^|\\.)(" + Part + ")?"))
			{
				string value = part.Groups[1].Value;
				if (value.Length > 1 && (value[0] == '"' || value[0] == '`'))
					value = value.Substring(1, value.Length - 2).Replace(new string(value[0], 2), value[0].ToString());
				else if (value.Length > 1 && value[0] == '[')
					value = value.Substring(1, value.Length - 2);
				parts.Add(value);
			}
			return parts;
		}
	}
}

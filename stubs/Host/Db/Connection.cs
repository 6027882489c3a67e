// Stand-in for the host program's connection base (Quest.Toad.Db.Connection): the connect life cycle,
// a plain pool of provider connections, transactions and the virtual members the ODBC plug-in overrides.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;

using DevExpress.XtraEditors.Repository;

using Quest.FastData;
using Quest.QP5;
using Quest.Toad.Parser;
using Quest.Toad.Trl;

namespace Quest.Toad.Db
{
	public abstract class Connection : IConnection, IDisposable
	{
		private sealed class PoolEntry
		{
			public IDbConnection Db;
			public bool InUse;
			public object Transaction;
			public readonly object Sync = new object();
		}

		// The host's connection manager: the open connections, which cross queries address by name.
		private static readonly List<Connection> openConnections = new List<Connection>();
		private readonly List<PoolEntry> pool = new List<PoolEntry>();
		private readonly ConnectionProvider provider;
		private readonly ConnectMediator connectOptions;
		private Quest.Toad.Db.DatabaseVersion version;
		private bool open;
		private bool autoCommit;

		protected Connection(ConnectionProvider provider, ConnectMediator connectOptions)
		{
			this.provider = provider;
			this.connectOptions = connectOptions;
			AutoCommit = true;
		}

		public ConnectionProvider Provider
		{
			get { return provider; }
		}

		public ConnectMediator ConnectOptions
		{
			get { return connectOptions; }
		}

		public string ConnectString
		{
			get { return provider != null ? provider.ConnectString(connectOptions) : null; }
		}

		public string Name
		{
			get { return connectOptions != null ? connectOptions.Name : null; }
		}

		public string Description
		{
			get { return Name; }
		}

		public string LastSchema { get; set; }

		// A change applies to the pooled connections at once: each ends its transaction (committing, as ODBC does when
		// auto-commit is turned on) and begins the next in the new mode.
		public bool AutoCommit
		{
			get { return autoCommit; }
			set
			{
				if (autoCommit == value)
					return;
				autoCommit = value;
				List<PoolEntry> entries;
				lock (pool)
					entries = new List<PoolEntry>(pool);
				foreach (PoolEntry e in entries)
					CommitConnection(e.Db);
			}
		}

		public bool UseUnChunkParser { get; set; }

		public bool Open
		{
			get { return open; }
		}

		public string TypeTrlPath
		{
			get { return TrlParser.Encode(string.IsNullOrEmpty(Name) ? "Connection" : Name) + "/"; }
		}

		public Quest.Toad.Db.DatabaseVersion Version
		{
			get
			{
				if (version == null)
					version = DatabaseVersion();
				return version;
			}
		}

		// The host's connect: DoBeforeConnect, one pooled connection created and opened, DoAfterConnect.
		public void Connect()
		{
			DoBeforeConnect();
			IDbConnection first = Db();
			Release(first);
			open = true;
			try
			{
				DoAfterConnect();
			}
			catch
			{
				Close();
				throw;
			}
			lock (openConnections)
				openConnections.Add(this);
		}

		internal static Connection FindOpen(string name)
		{
			lock (openConnections)
				return openConnections.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public void Close()
		{
			List<PoolEntry> entries;
			lock (pool)
			{
				entries = new List<PoolEntry>(pool);
				pool.Clear();
			}
			foreach (PoolEntry entry in entries)
			{
				try
				{
					if (entry.Transaction is IDbTransaction)
						RollbackTransaction(entry.Db, entry.Transaction, false);
				}
				catch (Exception)
				{
				}
				CloseConnection(entry.Db);
			}
			open = false;
			version = null;
			lock (openConnections)
				openConnections.Remove(this);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				Close();
		}

		#region Pool
		public IDbConnection Db()
		{
			return Db(ConnectionType.Default);
		}

		public IDbConnection Db(ConnectionType type)
		{
			PoolEntry entry = null;
			lock (pool)
			{
				foreach (PoolEntry e in pool)
				{
					if (!e.InUse)
					{
						e.InUse = true;
						entry = e;
						break;
					}
				}
			}
			if (entry != null)
			{
				if (entry.Db.State != ConnectionState.Open)
					EnsureOpenConnection(entry.Db, AutoCommit);
				return entry.Db;
			}
			IDbConnection connection = CreateConnection();
			OpenConnection(connection);
			entry = new PoolEntry { Db = connection, InUse = true };
			entry.Transaction = BeginTransaction(connection);
			lock (pool)
				pool.Add(entry);
			return connection;
		}

		public void Release(IDbConnection connection)
		{
			PoolEntry entry = Find(connection);
			if (entry != null)
				entry.InUse = false;
		}

		private PoolEntry Find(IDbConnection connection)
		{
			lock (pool)
			{
				foreach (PoolEntry e in pool)
					if (ReferenceEquals(e.Db, connection))
						return e;
			}
			return null;
		}

		public object SyncObject(IDbConnection connection)
		{
			PoolEntry entry = Find(connection);
			return entry != null ? entry.Sync : connection;
		}

		public List<IDbConnection> LockAllConnections()
		{
			var result = new List<IDbConnection>();
			List<PoolEntry> entries;
			lock (pool)
				entries = new List<PoolEntry>(pool);
			foreach (PoolEntry e in entries)
			{
				Monitor.Enter(e.Sync);
				result.Add(e.Db);
			}
			return result;
		}

		public void UnlockAllConnections(List<IDbConnection> connections)
		{
			foreach (IDbConnection c in connections)
			{
				PoolEntry e = Find(c);
				if (e != null && Monitor.IsEntered(e.Sync))
					Monitor.Exit(e.Sync);
			}
		}

		public void EnsureOpenConnection(IDbConnection connection, bool autoCommit)
		{
			if (connection.State == ConnectionState.Open)
				return;
			OpenConnection(connection);
			PoolEntry e = Find(connection);
			if (e != null)
				e.Transaction = BeginTransaction(connection);
		}

		public bool CheckRestartConnectionException(bool retry, Exception exception, IDbConnection connection)
		{
			if (connection == null || connection.State == ConnectionState.Open)
				return false;
			try
			{
				EnsureOpenConnection(connection, AutoCommit);
			}
			catch (Exception)
			{
				return false;
			}
			return connection.State == ConnectionState.Open;
		}

		public IDataReader Query(string sql)
		{
			IDbConnection connection = Db();
			try
			{
				IDbCommand command = connection.CreateCommand();
				command.CommandText = sql;
				return command.ExecuteReader();
			}
			finally
			{
				Release(connection);
			}
		}
		#endregion

		#region Transactions
		public bool AutoCommitEnabled(IDbConnection connection)
		{
			return AutoCommit;
		}

		public bool DefaultReadOnly()
		{
			return false;
		}

		// Whether a pooled connection's open transaction holds changes: on a native ODBC connection, where a statement
		// that changes data ran in it.
		public bool CheckForTransactions()
		{
			lock (pool)
			{
				foreach (PoolEntry e in pool)
				{
					var native = e.Db as Quest.Toad.NativeOdbc.NativeOdbcConnection;
					if (e.Transaction is IDbTransaction && (native == null || native.ChangesPending))
						return true;
				}
			}
			return false;
		}

		public void Commit()
		{
			List<PoolEntry> entries;
			lock (pool)
				entries = new List<PoolEntry>(pool);
			foreach (PoolEntry e in entries)
				CommitConnection(e.Db);
		}

		public void Rollback()
		{
			List<PoolEntry> entries;
			lock (pool)
				entries = new List<PoolEntry>(pool);
			foreach (PoolEntry e in entries)
				RollbackConnection(e.Db);
		}

		public void CommitConnection(IDbConnection connection)
		{
			PoolEntry e = Find(connection);
			if (e == null)
				return;
			CommitTransaction(connection, e.Transaction, true);
			e.Transaction = BeginTransaction(connection);
		}

		public void RollbackConnection(IDbConnection connection)
		{
			PoolEntry e = Find(connection);
			if (e == null)
				return;
			RollbackTransaction(connection, e.Transaction, true);
			e.Transaction = BeginTransaction(connection);
		}

		protected virtual object BeginTransaction(IDbConnection connection)
		{
			if (AutoCommit)
				return null;
			return connection.BeginTransaction();
		}

		protected virtual void CommitTransaction(IDbConnection connection, object transaction, bool explicitOrigin)
		{
			var tx = transaction as IDbTransaction;
			if (tx != null)
				tx.Commit();
		}

		protected virtual void RollbackTransaction(IDbConnection connection, object transaction, bool explicitOrigin)
		{
			var tx = transaction as IDbTransaction;
			if (tx != null)
				tx.Rollback();
		}
		#endregion

		#region Life cycle overrides
		protected abstract IDbConnection CreateConnection();

		protected virtual void OpenConnection(IDbConnection connection)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
		}

		protected virtual void CloseConnection(IDbConnection connection)
		{
			connection.Close();
		}

		protected virtual void DoBeforeConnect()
		{
		}

		protected virtual void DoAfterConnect()
		{
		}

		protected virtual Quest.Toad.Db.DatabaseVersion DatabaseVersion()
		{
			return new Quest.Toad.Db.DatabaseVersion(0, 0);
		}
		#endregion

		#region Adapters and reading
		protected virtual DbDataAdapter Adapter()
		{
			return null;
		}

		public ToadDataAdapter Adapter(IDbConnection connection, Sql sql, params object[] parameter)
		{
			return Adapter(connection, sql.String(this), parameter);
		}

		public virtual ToadDataAdapter Adapter(IDbConnection connection, ITrlParser parser, string sql)
		{
			return Adapter(connection, sql, parser.Schema, parser.DatabaseObject);
		}

		public virtual ToadDataAdapter Adapter(IDbConnection connection, string sql, params object[] parameter)
		{
			IDataParameter[] binds;
			string text = SqlFunction.EvaluateSql(this, sql, parameter, out binds);
			DbDataAdapter adapter = Adapter();
			if (adapter == null)
				return null;
			IDbCommand command = connection.CreateCommand();
			command.CommandText = text;
			foreach (IDataParameter p in binds)
				command.Parameters.Add(p);
			((IDbDataAdapter)adapter).SelectCommand = command;
			var result = new ToadDataAdapter(this, adapter);
			result.OriginalSql = sql;
			return result;
		}

		internal FastColumn CallCreateTableColumn(IDataReader reader, DataRow schemaRow, int columnIndex, FastReadOptions options)
		{
			return CreateTableColumn(reader, schemaRow, columnIndex, options);
		}

		protected virtual FastColumn CreateTableColumn(IDataReader reader, DataRow schemaRow, int columnIndex, FastReadOptions options)
		{
			return new FastColumn((string)schemaRow["ColumnName"], (Type)schemaRow["DataType"]);
		}

		public virtual void ReadRow(IDataReader reader, FastTable datatable, FastReadOptions options, ToadDataAdapter.PrePostProcessHandler prePostProcessHandler)
		{
			var values = new object[reader.FieldCount];
			reader.GetValues(values);
			if (prePostProcessHandler != null)
			{
				var args = new ToadDataAdapter.PrePostProcessArgs(values, datatable);
				prePostProcessHandler(datatable, args);
				if (args.Data == null)
					return;
				datatable.AddRowAccepted(args.Data as object[]);
			}
			else
				datatable.AddRowAccepted(values);
		}

		protected virtual object CommandBuilder(IDbDataAdapter adapter)
		{
			return null;
		}

		public virtual void PrepareCommandBuilder(object commandBuilder)
		{
		}

		protected virtual IDbCommand GetFullInsertCommand(object commandBuilder)
		{
			return null;
		}

		// The grid's way to the builder and the insert command when it saves edited rows.
		public object GetCommandBuilder(IDbDataAdapter adapter)
		{
			return CommandBuilder(adapter);
		}

		public IDbCommand GetInsertCommand(object commandBuilder)
		{
			return GetFullInsertCommand(commandBuilder);
		}

		public virtual IDbCommand GetDeleteCommand(DataTable changes, object commandBuilder)
		{
			return null;
		}

		public virtual IDbCommand GetUpdateCommand(DataTable changes, object commandBuilder)
		{
			return null;
		}

		public virtual string PrepareSqlText(string sql, ChunkTypes chunkType)
		{
			return sql;
		}

		public virtual void SpecialExecute(SpecialExecuteContext context)
		{
		}

		public virtual void Cancel(IDbCommand command)
		{
			command.Cancel();
		}

		public void Cancel()
		{
		}

		public virtual void ChangeSchema(IDbConnection connection, string schema)
		{
			connection.ChangeDatabase(schema);
		}

		public void RefreshChildren(ITrl trl)
		{
		}
		#endregion

		#region Parameters
		public virtual void AssignParameterType(IDataParameter parameter, string datatype, string other)
		{
		}

		public virtual void AssignParameterValue(IDataParameter parameter, object value)
		{
			parameter.Value = value ?? DBNull.Value;
		}

		public virtual IDataParameter CreateParameter(string datatype, string other)
		{
			return null;
		}

		public virtual IDataParameter CloneParameter(IDataParameter parameter)
		{
			return parameter;
		}

		public virtual string GetDataTypeName(IDataParameter parameter)
		{
			return parameter.DbType.ToString();
		}

		public virtual string[] GetDataTypeNames()
		{
			return new string[0];
		}

		public virtual string GetOtherInformation(IDataParameter parameter)
		{
			return string.Empty;
		}

		public virtual string ParameterMarker
		{
			get { return "?"; }
		}

		public virtual string ParameterName(string fieldName)
		{
			return ParameterMarker;
		}

		public virtual string BindingString(string fieldName)
		{
			return ParameterMarker;
		}

		public virtual string UnnamedBinding(int index)
		{
			return ParameterMarker;
		}

		public virtual IDataParameter[] GetRunParameters(ITrl procedure)
		{
			return new IDataParameter[0];
		}

		public virtual string GetRunBlock(ITrl procedure, IDataParameter[] parameters)
		{
			return string.Empty;
		}

		protected virtual MethodBase GetCustomParseSupport(Type type)
		{
			return null;
		}

		public virtual RepositoryItem GetRepositoryItem(FastColumn column, PersistentRepository repository)
		{
			return null;
		}

		public virtual RepositoryItem GetRepositoryItem(IDataParameter parameter, PersistentRepository repository)
		{
			return null;
		}
		#endregion

		#region Literals
		public virtual bool SupportInsertUsingBindings
		{
			get { return true; }
		}

		public virtual bool GenerateInsertValues(object row, StringBuilder builder, TrlCollection trlColumns)
		{
			return false;
		}

		public bool TryDecimalNumber(object value, out string number, NumberFormatInfo format)
		{
			number = null;
			if (value is decimal)
				number = ((decimal)value).ToString(format);
			else if (value is double)
				number = ((double)value).ToString("R", format);
			else if (value is float)
				number = ((float)value).ToString("R", format);
			return number != null;
		}

		public bool ValueToSQLLiteral(object value, out bool quote, out string literal, bool useCurrentCulture)
		{
			quote = false;
			literal = null;
			if (value == null || value is DBNull)
			{
				literal = "null";
				return true;
			}
			if (value is bool)
			{
				literal = (bool)value ? "1" : "0";
				return true;
			}
			if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is decimal || value is double || value is float)
			{
				literal = Convert.ToString(value, useCurrentCulture ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
				return true;
			}
			if (value is Guid || value is char)
			{
				quote = true;
				literal = value.ToString();
				return true;
			}
			return false;
		}

		public virtual bool TryDateTimeColumnValue(object value, out string dateTimeString, ITrlDatatype columnTrl, string formatString, bool useCurrentCulture)
		{
			dateTimeString = null;
			if (!(value is DateTime))
				return false;
			dateTimeString = ((DateTime)value).ToString(string.IsNullOrEmpty(formatString) ? "u" : formatString,
				useCurrentCulture ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
			return true;
		}
		#endregion

		#region Descriptive members
		public virtual string Type
		{
			get { return provider != null ? provider.Type : null; }
		}

		public virtual string DbType
		{
			get { return Type; }
		}

		public virtual string DefaultSchema
		{
			get { return null; }
		}

		public virtual ConnectionCapabilities Capabilities
		{
			get { return new ConnectionCapabilities(false, false, false, false, false, false, false, false, false, false, false, false, DefaultReadOnly()); }
		}

		public virtual TrlScheme Scheme
		{
			get { return null; }
		}

		public virtual ITrl TypeTrl
		{
			get { return null; }
		}

		public virtual ITrl SchemaTrl
		{
			get { return null; }
		}

		public virtual IParser Parser
		{
			get { return null; }
		}

		public virtual string ServerDescription
		{
			get { return Description; }
		}

		public virtual string SupportBundleInfo
		{
			get { return string.Empty; }
		}

		public virtual string StatementTerminator
		{
			get { return ";"; }
			set { }
		}

		public virtual bool BatchSupported
		{
			get { return false; }
		}

		public virtual string BatchTerminator
		{
			get { return null; }
			set { }
		}

		public virtual string ConnectionIdentifier(IDbConnection connection)
		{
			return null;
		}

		public virtual string GetSimpleStringDatatype(int size)
		{
			return size == -1 ? "VARCHAR" : string.Format("VARCHAR({0})", size);
		}

		public virtual string GetDateTimeDatatype()
		{
			return "TIMESTAMP";
		}

		public virtual string GetTimeDatatype()
		{
			return "TIME";
		}

		public virtual string GetIntegerDatatype()
		{
			return "INT";
		}

		public virtual string GetBigIntegerDatatype()
		{
			return "BIGINT";
		}

		public virtual string GetCommandDisplayText(string commandText, bool maskPassword)
		{
			return commandText;
		}

		public virtual bool IsODBCDriverInstalled()
		{
			return false;
		}

		public virtual string GetODBCString(string schema, IncludePasswordEnum includePassword)
		{
			return ConnectString;
		}
		#endregion

		#region Explain plan
		public virtual bool CanExplain()
		{
			return false;
		}

		public virtual string ExplainPlan
		{
			get { return null; }
		}

		public virtual string ExplainPlanColDefs
		{
			get { return null; }
		}

		public virtual DataTable ExplainPlanDataSet
		{
			get { return null; }
		}

		public virtual string ExplainPlanMetaData
		{
			get { return null; }
		}

		public virtual string GenerateExplainPlan(string sql, string currentSchema, object[] parameters)
		{
			return string.Empty;
		}

		public virtual void LoadExplainPlan(string plan)
		{
		}

		public virtual void SaveExplainPlan(string fileName)
		{
		}
		#endregion
	}
}

// Stand-in for the host program's native ODBC connection (Quest.Toad.NativeOdbc.NativeOdbcConnection):
// only what the ODBC plug-in calls. Compile-level for now: the members that need the driver throw until
// the unixODBC calls are written; the info blocks and flags are filled when the connection opens.

using System;
using System.Data;
using System.Data.Common;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Parser;

namespace Quest.Toad.NativeOdbc
{
	public class NativeOdbcConnection : DbConnection
	{
		private const string Pending = "unixODBC call pending";

		[Flags]
		public enum TableTypes
		{
			Table = 0x01,
			View = 0x02,
			SystemTable = 0x04,
			SystemView = 0x08,
			Synonym = 0x10,
			Link = 0x20,
			Regions = 0x40,
			Views = 0x80
		}

		private string _connectionString;
		private readonly bool _returnExtraResultSetInfo;
		private ConnectionState _state = ConnectionState.Closed;

		public NativeOdbcConnection(string connectString, bool returnExtraResultSetInfo)
		{
			_connectionString = connectString;
			_returnExtraResultSetInfo = returnExtraResultSetInfo;
		}

		public event EventHandler<ConnectionLostArgs> ConnectionLost;

		public IParser Parser { get; set; }

		#region Connection life cycle

		public override string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}

		public override ConnectionState State
		{
			get { return _state; }
		}

		public override void Open()
		{
			throw new NotImplementedException(Pending);
		}

		public override void Close()
		{
			_state = ConnectionState.Closed;
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotImplementedException(Pending);
		}

		protected override DbCommand CreateDbCommand()
		{
			throw new NotImplementedException(Pending);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new NotImplementedException(Pending);
		}

		public void SetAutoCommit(bool autoCommit)
		{
			throw new NotImplementedException(Pending);
		}

		public void SetIsolationOption(global::Quest.Toad.Db.OdbcAPI.TXN_ISOLATION_OPTION option)
		{
			throw new NotImplementedException(Pending);
		}

		#endregion

		#region Connection attributes

		public override string Database
		{
			get { throw new NotImplementedException(Pending); }
		}

		public override string DataSource
		{
			get { throw new NotImplementedException(Pending); }
		}

		public override string ServerVersion
		{
			get { throw new NotImplementedException(Pending); }
		}

		public string CurrentSchema
		{
			get { throw new NotImplementedException(Pending); }
		}

		#endregion

		#region SQLGetInfo blocks and flags (filled on open)

		public DBMSInformation DBMSInformation { get; private set; }
		public DriverInformation DriverInformation { get; private set; }
		public DataSourceInformation DataSourceInformation { get; private set; }
		public SupportedSQLInformation SupportedSQLInformation { get; private set; }
		public InfoBlock SqlLimitsInformation { get; private set; }
		public InfoBlock ScalarFunctionInformation { get; private set; }

		public bool HasCatalogSupport { get; private set; }
		public bool HasOwner { get; private set; }

		public bool IsAS400 { get; private set; }
		public bool IsInformix { get; private set; }
		public bool IsJetEngineConnection { get; private set; }
		public bool IsNetezza { get; private set; }
		public bool IsPostgreSQL { get; private set; }
		public bool IsRecital { get; private set; }
		public bool IsSSPS { get; private set; }
		public bool IsUniVerse { get; private set; }
		public bool IsVertica { get; private set; }
		public bool IsVisualFoxPro { get; private set; }

		#endregion

		#region Statements

		public FastTable ExecuteSQL(string sql)
		{
			throw new NotImplementedException(Pending);
		}

		#endregion

		#region Catalog calls

		public FastTable GetSchemaList()
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetOwnerList(string catalog)
		{
			throw new NotImplementedException(Pending);
		}

		public string GetTableTypes(bool includeSystem)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetTables(string schema, TableTypes types)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetColumns(string catalog, string schema, string table)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetPrimaryKeys(string schema, string table)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetForeignKeys(string schema, string table, global::Quest.Toad.Db.OdbcAPI.ForeignKeyType type)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetForeignKeys(string schema, string table, global::Quest.Toad.NativeOdbc.OdbcAPI.ForeignKeyType type)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetIndexes(string schema, string table)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetTablePrivileges(string schema, string table)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetProcedures(string schema)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetProcedureColumns(string schema, string procedure)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetProjectionList(string schema)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetProjectionColumns(string schema, string projection)
		{
			throw new NotImplementedException(Pending);
		}

		public FastTable GetSupportedDataTypes()
		{
			throw new NotImplementedException(Pending);
		}

		public override DataTable GetSchema(string collectionName)
		{
			return GetSchema(collectionName, null);
		}

		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			throw new NotImplementedException(Pending);
		}

		#endregion
	}
}

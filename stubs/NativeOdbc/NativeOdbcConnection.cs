// Stand-in for the host program's native ODBC connection (Quest.Toad.NativeOdbc.NativeOdbcConnection): only what the
// ODBC plug-in calls. Statements, readers, parameters and transactions go through the framework's
// System.Data.Odbc connection it wraps; SQLGetInfo, the catalog calls and the connection attributes go straight to
// unixODBC on that connection's HDBC. Every value comes from the driver.

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Parser;
using Odbc = System.Data.Odbc;

namespace Quest.Toad.NativeOdbc
{
	public class NativeOdbcConnection : DbConnection
	{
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

		private static readonly FieldInfo HandleField = typeof(Odbc.OdbcConnection).GetField("_connectionHandle", BindingFlags.NonPublic | BindingFlags.Instance);

		// GetSchema collections: restriction names (the catalog-function argument order) and identifier parts.
		private static readonly string[][] Collections =
		{
			new[] { "MetaDataCollections", "0" },
			new[] { "DataSourceInformation", "0" },
			new[] { "DataTypes", "0" },
			new[] { "Restrictions", "0" },
			new[] { "ReservedWords", "0" },
			new[] { "Columns", "4", "Catalog", "Schema", "Table", "Column" },
			new[] { "Indexes", "4", "Catalog", "Schema", "Table", "Index" },
			new[] { "Procedures", "3", "Catalog", "Schema", "Procedure", "ProcedureType" },
			new[] { "ProcedureColumns", "4", "Catalog", "Schema", "Procedure", "Column" },
			new[] { "ProcedureParameters", "4", "Catalog", "Schema", "Procedure", "Column" },
			new[] { "Tables", "3", "Catalog", "Schema", "Table" },
			new[] { "Views", "3", "Catalog", "Schema", "Table" }
		};

		private string _connectionString;
		private Odbc.OdbcConnection _inner;
		private IntPtr _hdbc;
		private NativeOdbcTransaction _transaction;
		private bool _isolationOptionSet;
		private string _patternEscape;

		public NativeOdbcConnection(string connectString, bool returnExtraResultSetInfo)
		{
			_connectionString = connectString;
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
			get { return _inner == null ? ConnectionState.Closed : _inner.State; }
		}

		internal Odbc.OdbcConnection Inner
		{
			get { return _inner; }
		}

		internal Odbc.OdbcTransaction InnerTransaction
		{
			get { return _transaction == null ? null : _transaction.Inner; }
		}

		public override void Open()
		{
			// A second Open here disposes the wrapped connection and opens a new one, where
			// OdbcConnection.Open on a connection that is already open throws
			// InvalidOperationException.
			if (_inner != null)
				_inner.Dispose();
			_inner = new Odbc.OdbcConnection(_connectionString);
			try
			{
				_inner.Open();
			}
			catch (Odbc.OdbcException e)
			{
				throw Wrap(e);
			}
			_hdbc = ((SafeHandle)HandleField.GetValue(_inner)).DangerousGetHandle();
			ReadInformation();
		}

		public override void Close()
		{
			_transaction = null;
			_hdbc = IntPtr.Zero;
			if (_inner != null)
				_inner.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _inner != null)
			{
				Close();
				_inner.Dispose();
			}
			base.Dispose(disposing);
		}

		// SQL_ATTR_CURRENT_CATALOG, where the first name part of the locations is a catalog; otherwise there is no
		// database to change to.
		public override void ChangeDatabase(string databaseName)
		{
			// Null or empty names, names equal to the current one, and drivers whose locations do
			// not start with a catalog return here without a call. OdbcConnection.ChangeDatabase
			// hands the name to the driver as the current catalog in every case.
			if (string.IsNullOrEmpty(databaseName) || !HasCatalogSupport || !CatalogFirst || databaseName == Database)
				return;
			SetAttribute(109, databaseName);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OdbcCommand { Connection = this };
		}

		// A transaction keeps the isolation option set on the connection (SetIsolationOption); only without one does
		// it set the level asked for.
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			try
			{
				EnsureOpen();
				_transaction = new NativeOdbcTransaction(this, _inner.BeginTransaction(_isolationOptionSet ? IsolationLevel.Unspecified : isolationLevel));
				return _transaction;
			}
			catch (Exception e) when (DriverError(e) != null)
			{
				Inspect(DriverError(e));
				throw Wrap(DriverError(e));
			}
		}

		// Whether a statement that returns no rows (a change) ran in the open transaction.
		public bool ChangesPending
		{
			get { return _transaction != null && _transaction.Changed; }
		}

		internal void Changed()
		{
			if (_transaction != null)
				_transaction.Changed = true;
		}

		internal void EndTransaction(NativeOdbcTransaction transaction)
		{
			if (_transaction == transaction)
				_transaction = null;
		}

		// SQL_ATTR_AUTOCOMMIT.
		public void SetAutoCommit(bool autoCommit)
		{
			SetAttribute(102, (IntPtr)(autoCommit ? 1 : 0));
		}

		// SQL_ATTR_TXN_ISOLATION.
		public void SetIsolationOption(global::Quest.Toad.Db.OdbcAPI.TXN_ISOLATION_OPTION option)
		{
			SetAttribute(108, (IntPtr)(long)(uint)option);
			_isolationOptionSet = true;
		}

		private void SetAttribute(int attribute, IntPtr value)
		{
			Check(OdbcNative.SQLSetConnectAttrW(Hdbc, attribute, value, -5), OdbcNative.SQL_HANDLE_DBC, _hdbc);
		}

		private void SetAttribute(int attribute, string value)
		{
			Check(OdbcNative.SQLSetConnectAttrW(Hdbc, attribute, value, OdbcNative.SQL_NTS), OdbcNative.SQL_HANDLE_DBC, _hdbc);
		}

		#endregion

		#region Errors

		private void EnsureOpen()
		{
			if (_inner == null || _hdbc == IntPtr.Zero || _inner.State != ConnectionState.Open)
				throw new InvalidOperationException("The connection is not open.");
		}

		private IntPtr Hdbc
		{
			get
			{
				EnsureOpen();
				return _hdbc;
			}
		}

		private void Check(short rc, short handleType, IntPtr handle)
		{
			if (OdbcNative.Failed(rc))
				throw Lost(OdbcNative.Error(handleType, handle, rc));
		}

		internal NativeOdbcException Wrap(Odbc.OdbcException e)
		{
			Odbc.OdbcError error = e.Errors.Count > 0 ? e.Errors[0] : null;
			return new NativeOdbcException(error == null ? e.Message : error.Message, error == null ? null : error.SQLState, e);
		}

		// The driver error inside an exception of the wrapped connection (it wraps it when it finds the link gone).
		internal static Odbc.OdbcException DriverError(Exception e)
		{
			return e as Odbc.OdbcException ?? e.InnerException as Odbc.OdbcException;
		}

		internal NativeOdbcException Lost(NativeOdbcException e)
		{
			if (IsLinkFailure(e.SqlState))
				RaiseConnectionLost();
			return e;
		}

		// Raises ConnectionLost when the wrapped connection closed itself on the error (it does so when it finds the link
		// gone) or the driver reports a link failure.
		internal void Inspect(Odbc.OdbcException e)
		{
			bool lost = _inner != null && _hdbc != IntPtr.Zero && _inner.State != ConnectionState.Open;
			foreach (Odbc.OdbcError error in e.Errors)
				lost |= IsLinkFailure(error.SQLState);
			if (lost)
				RaiseConnectionLost();
		}

		// 08S01: communication link failure; 08003: connection not open.
		private static bool IsLinkFailure(string sqlState)
		{
			return sqlState == "08S01" || sqlState == "08003";
		}

		private void RaiseConnectionLost()
		{
			var handler = ConnectionLost;
			if (handler != null)
				handler(this, new ConnectionLostArgs(this));
		}

		#endregion

		#region Connection attributes

		// The current catalog, where the first name part of the locations is a catalog.
		public override string Database
		{
			// Empty unless the first name part is a catalog, where OdbcConnection.Database gives
			// the driver's current catalog for any driver.
			get { return _inner == null || !CatalogFirst ? string.Empty : _inner.Database; }
		}

		public override string DataSource
		{
			get { return _inner == null ? string.Empty : _inner.DataSource; }
		}

		public override string ServerVersion
		{
			get
			{
				EnsureOpen();
				return _inner.ServerVersion;
			}
		}

		// ODBC has no call that names the current schema.
		public string CurrentSchema
		{
			get { return string.Empty; }
		}

		#endregion

		#region SQLGetInfo blocks and flags (read on open)

		public DBMSInformation DBMSInformation { get; private set; }
		public DriverInformation DriverInformation { get; private set; }
		public DataSourceInformation DataSourceInformation { get; private set; }
		public SupportedSQLInformation SupportedSQLInformation { get; private set; }
		public InfoBlock SqlLimitsInformation { get; private set; }
		public InfoBlock ScalarFunctionInformation { get; private set; }

		public bool HasCatalogSupport { get; private set; }
		public bool HasOwner { get; private set; }
		private bool _hasSchemas;

		// The first name part of the locations is a catalog: for drivers with owners, and for drivers without schemas.
		private bool CatalogFirst
		{
			get { return HasOwner || !_hasSchemas; }
		}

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

		private void ReadInformation()
		{
			DBMSInformation = InfoBlock.Read<DBMSInformation>(_hdbc, "DBMSName=17s DBMSVersion=18s DatabaseName=16s");
			DriverInformation = InfoBlock.Read<DriverInformation>(_hdbc, "DriverName=6s DriverVersion=7s DriverSupportedODBCVersion=77s DriverManagerODBCVersion=10s");
			DataSourceInformation = InfoBlock.Read<DataSourceInformation>(_hdbc, "DataSourceName=2s ServerName=13s UserName=47s CatalogTerm=42s SchemaTerm=39s TableTerm=45s ProcedureTerm=40s TransactionIsolationOption=26 TransactionIsolationsSupported=72 TransactionCapable=46");
			SupportedSQLInformation = InfoBlock.Read<SupportedSQLInformation>(_hdbc, "CreateView=134 IdentifierQuoteChar=29s IdentifierCase=28 QuotedIdentifierCase=93 Procedures=21s CatalogName=10003s CatalogUsage=92 SchemaUsage=91 GroupBy=88 OrderByColumnsInSelect=90s SearchPatternEscape=14s Keywords=89s");
			SqlLimitsInformation = InfoBlock.Read<InfoBlock>(_hdbc, "MaxBinaryLiteralLen=112 MaxCatalogNameLen=34 MaxCharLiteralLen=108 MaxColumnNameLen=30 MaxColumnsInGroupBy=97 MaxColumnsInIndex=98 MaxColumnsInOrderBy=99 MaxColumnsInSelect=100 MaxColumnsInTable=101 MaxCursorNameLen=31 MaxIdentifierLen=10005 MaxIndexSize=102 MaxProcedureNameLen=33 MaxRowSize=104 MaxRowSizeIncludesLong=103s MaxSchemaNameLen=32 MaxStatementLen=105 MaxTableNameLen=35 MaxTablesInSelect=106 MaxUserNameLen=107");
			ScalarFunctionInformation = InfoBlock.Read<InfoBlock>(_hdbc, "ConvertFunctions=48 NumericFunctions=49 StringFunctions=50 SystemFunctions=51 TimeDateFunctions=52 TimeDateAddIntervals=109 TimeDateDiffIntervals=110");

			object schemaUsage = OdbcNative.GetInfo(_hdbc, 91, false);
			object catalogUsage = OdbcNative.GetInfo(_hdbc, 92, false);
			_hasSchemas = schemaUsage != null && (uint)schemaUsage != 0;
			// Catalogs count where the driver takes them in a table definition (SQL_CU_TABLE_DEFINITION): with schemas
			// too, names are three-part (catalog, owner, object). Other drivers qualify by one part, the schema where
			// they have them (a catalog only in statements, as PostgreSQL's current database, does not count).
			HasCatalogSupport = "Y".Equals(OdbcNative.GetInfo(_hdbc, 10003, true)) && catalogUsage != null && ((uint)catalogUsage & 2) != 0;
			HasOwner = HasCatalogSupport && _hasSchemas;
			_patternEscape = (string)OdbcNative.GetInfo(_hdbc, 14, true) ?? string.Empty;

			string dbms = DBMSInformation.DBMSName ?? string.Empty;
			string driver = DriverInformation.DriverName ?? string.Empty;
			IsAS400 = Has(dbms, "DB2/400") || Has(dbms, "AS/400");
			IsInformix = Has(dbms, "Informix");
			IsJetEngineConnection = Has(driver, "odbcjt") || Has(driver, "aceodbc");
			IsNetezza = Has(dbms, "Netezza");
			IsPostgreSQL = Has(dbms, "PostgreSQL");
			IsRecital = Has(dbms, "Recital");
			IsSSPS = Has(dbms, "SPSS");
			IsUniVerse = Has(dbms, "UniVerse");
			IsVertica = Has(dbms, "Vertica");
			IsVisualFoxPro = Has(dbms, "Visual FoxPro") || Has(driver, "vfpodbc");
		}

		private static bool Has(string text, string part)
		{
			return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		#endregion

		#region Statements

		// Runs the statement through a reader; SQL NULL becomes null in the FastTable.
		public FastTable ExecuteSQL(string sql)
		{
			try
			{
				using (DbCommand command = CreateCommand())
				{
					command.CommandText = sql;
					using (DbDataReader reader = command.ExecuteReader())
					{
						var table = new DataTable("Result");
						for (int i = 0; i < reader.FieldCount; i++)
						{
							string name = reader.GetName(i);
							while (table.Columns.Contains(name))
								name += "_";
							table.Columns.Add(name, reader.GetFieldType(i));
						}
						var values = new object[reader.FieldCount];
						while (reader.Read())
						{
							reader.GetValues(values);
							table.Rows.Add(values);
						}
						return ToFast(table);
					}
				}
			}
			catch (Exception e) when (DriverError(e) != null)
			{
				throw Wrap(DriverError(e));
			}
		}

		#endregion

		#region Catalog calls

		// Runs one catalog function on a statement handle of its own and reads its result set.
		private DataTable Catalog(string name, string columns, Func<IntPtr, short> call)
		{
			IntPtr hstmt;
			Check(OdbcNative.SQLAllocHandle(OdbcNative.SQL_HANDLE_STMT, Hdbc, out hstmt), OdbcNative.SQL_HANDLE_DBC, _hdbc);
			try
			{
				OdbcNative.Check(call(hstmt), OdbcNative.SQL_HANDLE_STMT, hstmt);
				return OdbcNative.Fetch(hstmt, name, columns);
			}
			catch (NativeOdbcException e)
			{
				throw Lost(e);
			}
			finally
			{
				OdbcNative.SQLFreeHandle(OdbcNative.SQL_HANDLE_STMT, hstmt);
			}
		}

		// The result columns of the catalog functions, by position.
		private const string TablesColumns = "TABLE_CAT TABLE_SCHEM TABLE_NAME TABLE_TYPE REMARKS";
		private const string ColumnsColumns = "TABLE_CAT TABLE_SCHEM TABLE_NAME COLUMN_NAME DATA_TYPE TYPE_NAME COLUMN_SIZE BUFFER_LENGTH DECIMAL_DIGITS NUM_PREC_RADIX NULLABLE REMARKS COLUMN_DEF SQL_DATA_TYPE SQL_DATETIME_SUB CHAR_OCTET_LENGTH ORDINAL_POSITION IS_NULLABLE";
		private const string StatisticsColumns = "TABLE_CAT TABLE_SCHEM TABLE_NAME NON_UNIQUE INDEX_QUALIFIER INDEX_NAME TYPE ORDINAL_POSITION COLUMN_NAME ASC_OR_DESC CARDINALITY PAGES FILTER_CONDITION";
		private const string PrimaryKeysColumns = "TABLE_CAT TABLE_SCHEM TABLE_NAME COLUMN_NAME KEY_SEQ PK_NAME";
		private const string ForeignKeysColumns = "PKTABLE_CAT PKTABLE_SCHEM PKTABLE_NAME PKCOLUMN_NAME FKTABLE_CAT FKTABLE_SCHEM FKTABLE_NAME FKCOLUMN_NAME KEY_SEQ UPDATE_RULE DELETE_RULE FK_NAME PK_NAME DEFERRABILITY";
		private const string PrivilegesColumns = "TABLE_CAT TABLE_SCHEM TABLE_NAME GRANTOR GRANTEE PRIVILEGE IS_GRANTABLE";
		private const string ProceduresColumns = "PROCEDURE_CAT PROCEDURE_SCHEM PROCEDURE_NAME NUM_INPUT_PARAMS NUM_OUTPUT_PARAMS NUM_RESULT_SETS REMARKS PROCEDURE_TYPE";
		private const string ProcedureColumnsColumns = "PROCEDURE_CAT PROCEDURE_SCHEM PROCEDURE_NAME COLUMN_NAME COLUMN_TYPE DATA_TYPE TYPE_NAME COLUMN_SIZE BUFFER_LENGTH DECIMAL_DIGITS NUM_PREC_RADIX NULLABLE REMARKS COLUMN_DEF SQL_DATA_TYPE SQL_DATETIME_SUB CHAR_OCTET_LENGTH ORDINAL_POSITION IS_NULLABLE";
		private const string TypeInfoColumns = "TYPE_NAME DATA_TYPE COLUMN_SIZE LITERAL_PREFIX LITERAL_SUFFIX CREATE_PARAMS NULLABLE CASE_SENSITIVE SEARCHABLE UNSIGNED_ATTRIBUTE FIXED_PREC_SCALE AUTO_UNIQUE_VALUE LOCAL_TYPE_NAME MINIMUM_SCALE MAXIMUM_SCALE SQL_DATA_TYPE SQL_DATETIME_SUB NUM_PREC_RADIX INTERVAL_PRECISION";

		private static FastTable ToFast(DataTable table)
		{
			var fast = new FastTable(table);
			foreach (FastRow row in fast.Rows)
			{
				for (int i = 0; i < fast.Columns.Count; i++)
				{
					if (row[i] is DBNull)
						row[i] = null;
				}
			}
			return fast;
		}

		// Puts catalog and schema in the slots the driver has: with owners both as given; otherwise the one name part
		// goes in the schema slot where the driver has schemas, else in the catalog slot. Empty means no restriction.
		private void Place(ref string catalog, ref string schema)
		{
			if (string.IsNullOrEmpty(catalog))
				catalog = null;
			if (string.IsNullOrEmpty(schema))
				schema = null;
			if (HasOwner)
				return;
			string name = catalog ?? schema;
			catalog = !_hasSchemas && HasCatalogSupport ? name : null;
			schema = _hasSchemas ? name : null;
		}

		// An exact name for a pattern argument: the driver's escape before '_', '%' and the escape itself.
		private string Exact(string name)
		{
			if (name == null || _patternEscape.Length == 0)
				return name;
			return name.Replace(_patternEscape, _patternEscape + _patternEscape).Replace("_", _patternEscape + "_").Replace("%", _patternEscape + "%");
		}

		// Catalogs for drivers with owners, else schemas where the driver has them, else catalogs: the first name part
		// of the plug-in's locations. A driver
		// that enumerates neither gives the distinct values over its tables (an empty name where they have none).
		public FastTable GetSchemaList()
		{
			string column = CatalogFirst ? "TABLE_CAT" : "TABLE_SCHEM";
			string catalog = column == "TABLE_CAT" ? "%" : "", schema = column == "TABLE_CAT" ? "" : "%";
			DataTable names = Catalog("Schemas", TablesColumns, s => OdbcNative.SQLTablesW(s, catalog, OdbcNative.SQL_NTS, schema, OdbcNative.SQL_NTS, "", OdbcNative.SQL_NTS, null, 0));
			if (names.Rows.Count == 0)
				names = Catalog("Schemas", TablesColumns, s => OdbcNative.SQLTablesW(s, null, 0, null, 0, null, 0, null, 0));
			return Names(names, column, null, true);
		}

		// The schemas (owners) of a catalog.
		public FastTable GetOwnerList(string catalog)
		{
			DataTable names = Catalog("Owners", TablesColumns, s => OdbcNative.SQLTablesW(s, "", OdbcNative.SQL_NTS, "%", OdbcNative.SQL_NTS, "", OdbcNative.SQL_NTS, null, 0));
			return Names(names, "TABLE_SCHEM", HasCatalogSupport && !string.IsNullOrEmpty(catalog) ? catalog : null, false);
		}

		// The distinct values of one column as a one-column table NAME; catalog keeps the rows of that catalog.
		private static FastTable Names(DataTable rows, string column, string catalog, bool keepEmpty)
		{
			var names = new DataTable(rows.TableName);
			names.Columns.Add("NAME", typeof(string));
			var seen = new HashSet<string>();
			foreach (DataRow row in rows.Rows)
			{
				string name = row[column] as string ?? string.Empty;
				string rowCatalog = row["TABLE_CAT"] as string;
				if ((keepEmpty || name.Length > 0) && (catalog == null || string.IsNullOrEmpty(rowCatalog) || rowCatalog == catalog) && seen.Add(name))
					names.Rows.Add(name);
			}
			return ToFast(names);
		}

		// The distinct TABLE_TYPE values the driver reports, joined by ','; without system types unless asked.
		public string GetTableTypes(bool includeSystem)
		{
			DataTable types = Catalog("TableTypes", TablesColumns, s => OdbcNative.SQLTablesW(s, "", OdbcNative.SQL_NTS, "", OdbcNative.SQL_NTS, "", OdbcNative.SQL_NTS, "%", OdbcNative.SQL_NTS));
			var names = new List<string>();
			foreach (DataRow row in types.Rows)
			{
				string type = row["TABLE_TYPE"] as string;
				if (!string.IsNullOrEmpty(type) && !names.Contains(type) && (includeSystem || !type.StartsWith("SYSTEM", StringComparison.OrdinalIgnoreCase)))
					names.Add(type);
			}
			return string.Join(",", names.ToArray());
		}

		// schema is a name of GetSchemaList.
		public FastTable GetTables(string schema, TableTypes types)
		{
			string catalog = schema, owner = null;
			Place(ref catalog, ref owner);
			var list = new List<string>();
			if ((types & (TableTypes.Table | TableTypes.Regions)) != 0)
				list.Add("'TABLE'");
			if ((types & (TableTypes.View | TableTypes.Views)) != 0)
				list.Add("'VIEW'");
			if ((types & TableTypes.SystemTable) != 0)
				list.Add("'SYSTEM TABLE'");
			if ((types & TableTypes.SystemView) != 0)
				list.Add("'SYSTEM VIEW'");
			if ((types & TableTypes.Synonym) != 0)
				list.Add("'SYNONYM'");
			if ((types & TableTypes.Link) != 0)
				list.Add("'LINK','ALIAS'");
			string typeList = string.Join(",", list.ToArray());
			string catalogPattern = Exact(catalog), schemaPattern = Exact(owner);
			return ToFast(Catalog("Tables", TablesColumns, s => OdbcNative.SQLTablesW(s, catalogPattern, OdbcNative.Len(catalogPattern), schemaPattern, OdbcNative.Len(schemaPattern), null, 0, typeList, OdbcNative.Len(typeList))));
		}

		public FastTable GetColumns(string catalog, string schema, string table)
		{
			Place(ref catalog, ref schema);
			string schemaPattern = Exact(schema), tablePattern = Exact(table);
			return ToFast(Catalog("Columns", ColumnsColumns, s => OdbcNative.SQLColumnsW(s, catalog, OdbcNative.Len(catalog), schemaPattern, OdbcNative.Len(schemaPattern), tablePattern, OdbcNative.Len(tablePattern), null, 0)));
		}

		// schema is the table's owner (or, without one, the first name part of its location).
		public FastTable GetPrimaryKeys(string schema, string table)
		{
			string catalog = null;
			Place(ref catalog, ref schema);
			return ToFast(Catalog("PrimaryKeys", PrimaryKeysColumns, s => OdbcNative.SQLPrimaryKeysW(s, catalog, OdbcNative.Len(catalog), schema, OdbcNative.Len(schema), table, OdbcNative.Len(table))));
		}

		public FastTable GetForeignKeys(string schema, string table, global::Quest.Toad.Db.OdbcAPI.ForeignKeyType type)
		{
			return ForeignKeys(schema, table, false);
		}

		// Referenced: the keys of other tables that refer to this table; Export/Exported: this table's own keys.
		public FastTable GetForeignKeys(string schema, string table, global::Quest.Toad.NativeOdbc.OdbcAPI.ForeignKeyType type)
		{
			return ForeignKeys(schema, table, type == global::Quest.Toad.NativeOdbc.OdbcAPI.ForeignKeyType.Referenced);
		}

		private FastTable ForeignKeys(string schema, string table, bool referenced)
		{
			string catalog = null;
			Place(ref catalog, ref schema);
			if (referenced)
				return ToFast(Catalog("ForeignKeys", ForeignKeysColumns, s => OdbcNative.SQLForeignKeysW(s, catalog, OdbcNative.Len(catalog), schema, OdbcNative.Len(schema), table, OdbcNative.Len(table), null, 0, null, 0, null, 0)));
			return ToFast(Catalog("ForeignKeys", ForeignKeysColumns, s => OdbcNative.SQLForeignKeysW(s, null, 0, null, 0, null, 0, catalog, OdbcNative.Len(catalog), schema, OdbcNative.Len(schema), table, OdbcNative.Len(table))));
		}

		// schema is the table's owner. All indexes (SQL_INDEX_ALL), statistics as kept (SQL_QUICK).
		public FastTable GetIndexes(string schema, string table)
		{
			string catalog = null;
			Place(ref catalog, ref schema);
			return ToFast(Catalog("Indexes", StatisticsColumns, s => OdbcNative.SQLStatisticsW(s, catalog, OdbcNative.Len(catalog), schema, OdbcNative.Len(schema), table, OdbcNative.Len(table), 1, 0)));
		}

		// schema is the table's owner.
		public FastTable GetTablePrivileges(string schema, string table)
		{
			string catalog = null;
			Place(ref catalog, ref schema);
			string schemaPattern = Exact(schema), tablePattern = Exact(table);
			return ToFast(Catalog("TablePrivileges", PrivilegesColumns, s => OdbcNative.SQLTablePrivilegesW(s, catalog, OdbcNative.Len(catalog), schemaPattern, OdbcNative.Len(schemaPattern), tablePattern, OdbcNative.Len(tablePattern))));
		}

		// schema is a name of GetSchemaList.
		public FastTable GetProcedures(string schema)
		{
			string catalog = schema, owner = null;
			Place(ref catalog, ref owner);
			string schemaPattern = Exact(owner);
			return ToFast(Catalog("Procedures", ProceduresColumns, s => OdbcNative.SQLProceduresW(s, catalog, OdbcNative.Len(catalog), schemaPattern, OdbcNative.Len(schemaPattern), null, 0)));
		}

		// With COLUMN_TYPE_NAME after COLUMN_TYPE: the parameter direction named after the ODBC constant.
		public FastTable GetProcedureColumns(string schema, string procedure)
		{
			string catalog = schema, owner = null;
			Place(ref catalog, ref owner);
			string schemaPattern = Exact(owner), procedurePattern = Exact(procedure);
			DataTable table = Catalog("ProcedureColumns", ProcedureColumnsColumns, s => OdbcNative.SQLProcedureColumnsW(s, catalog, OdbcNative.Len(catalog), schemaPattern, OdbcNative.Len(schemaPattern), procedurePattern, OdbcNative.Len(procedurePattern), null, 0));
			int ordinal = table.Columns.IndexOf("COLUMN_TYPE");
			if (ordinal >= 0)
			{
				table.Columns.Add("COLUMN_TYPE_NAME", typeof(string)).SetOrdinal(ordinal + 1);
				string[] names = { "Unknown", "Input", "InputOutput", "ResultColumn", "Output", "ReturnValue" };
				foreach (DataRow row in table.Rows)
				{
					object type = row[ordinal];
					if (!(type is DBNull) && Convert.ToInt32(type) >= 0 && Convert.ToInt32(type) < names.Length)
						row[ordinal + 1] = names[Convert.ToInt32(type)];
				}
			}
			return ToFast(table);
		}

		// Projections, from the v_catalog system views of the DBMS that has them; elsewhere the driver's error.
		public FastTable GetProjectionList(string schema)
		{
			return ExecuteSQL("SELECT * FROM v_catalog.projections" + (string.IsNullOrEmpty(schema) ? string.Empty : " WHERE projection_schema = " + Literal(schema)) + " ORDER BY projection_schema, projection_name");
		}

		public FastTable GetProjectionColumns(string schema, string projection)
		{
			return ExecuteSQL("SELECT * FROM v_catalog.projection_columns WHERE projection_name = " + Literal(projection) + (string.IsNullOrEmpty(schema) ? string.Empty : " AND table_schema = " + Literal(schema)) + " ORDER BY column_position");
		}

		private static string Literal(string value)
		{
			return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
		}

		// SQLGetTypeInfo(SQL_ALL_TYPES).
		public FastTable GetSupportedDataTypes()
		{
			return ToFast(Catalog("DataTypes", TypeInfoColumns, s => OdbcNative.SQLGetTypeInfoW(s, 0)));
		}

		#endregion

		#region GetSchema

		public override DataTable GetSchema(string collectionName)
		{
			return GetSchema(collectionName, null);
		}

		// ADO.NET's ODBC collections; restrictions go to the catalog function as given (patterns where ODBC takes them).
		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			string[] collection = Array.Find(Collections, c => string.Equals(c[0], collectionName, StringComparison.OrdinalIgnoreCase));
			if (collection == null)
				throw new ArgumentException("The requested collection (" + collectionName + ") is not defined.");
			var r = new string[4];
			if (restrictionValues != null)
			{
				if (restrictionValues.Length > collection.Length - 2)
					throw new ArgumentException("More restrictions were provided than the requested schema (" + collection[0] + ") supports.");
				Array.Copy(restrictionValues, r, restrictionValues.Length);
			}
			DataTable table;
			switch (collection[0])
			{
				case "MetaDataCollections":
					table = new DataTable(collection[0]);
					table.Columns.Add("CollectionName", typeof(string));
					table.Columns.Add("NumberOfRestrictions", typeof(int));
					table.Columns.Add("NumberOfIdentifierParts", typeof(int));
					foreach (string[] c in Collections)
						table.Rows.Add(c[0], c.Length - 2, int.Parse(c[1]));
					return table;
				case "Restrictions":
					table = new DataTable(collection[0]);
					table.Columns.Add("CollectionName", typeof(string));
					table.Columns.Add("RestrictionName", typeof(string));
					table.Columns.Add("RestrictionDefault", typeof(string));
					table.Columns.Add("RestrictionNumber", typeof(int));
					foreach (string[] c in Collections)
					{
						for (int i = 2; i < c.Length; i++)
							table.Rows.Add(c[0], c[i], null, i - 1);
					}
					return table;
				case "DataSourceInformation":
					return DataSourceInformationSchema();
				case "DataTypes":
					return DataTypesSchema();
				case "ReservedWords":
					table = new DataTable(collection[0]);
					table.Columns.Add("ReservedWord", typeof(string));
					foreach (string word in (SupportedSQLInformation.Keywords ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						table.Rows.Add(word.Trim());
					return table;
				case "Columns":
					return Catalog(collection[0], ColumnsColumns, s => OdbcNative.SQLColumnsW(s, r[0], OdbcNative.Len(r[0]), r[1], OdbcNative.Len(r[1]), r[2], OdbcNative.Len(r[2]), r[3], OdbcNative.Len(r[3])));
				case "Indexes":
					// SQL_TABLE_STAT rows are statistics, not indexes.
					table = Catalog(collection[0], StatisticsColumns, s => OdbcNative.SQLStatisticsW(s, r[0], OdbcNative.Len(r[0]), r[1], OdbcNative.Len(r[1]), r[2], OdbcNative.Len(r[2]), 1, 0));
					return Keep(table, row => !"0".Equals(row["TYPE"].ToString()) && (r[3] == null || r[3].Equals(row["INDEX_NAME"] as string)));
				case "Procedures":
					table = Catalog(collection[0], ProceduresColumns, s => OdbcNative.SQLProceduresW(s, r[0], OdbcNative.Len(r[0]), r[1], OdbcNative.Len(r[1]), r[2], OdbcNative.Len(r[2])));
					return Keep(table, row => r[3] == null || r[3] == row["PROCEDURE_TYPE"].ToString());
				case "ProcedureColumns":
				case "ProcedureParameters":
					// SQL_RESULT_COL (3) rows are result columns, the others parameters.
					bool columns = collection[0] == "ProcedureColumns";
					table = Catalog(collection[0], ProcedureColumnsColumns, s => OdbcNative.SQLProcedureColumnsW(s, r[0], OdbcNative.Len(r[0]), r[1], OdbcNative.Len(r[1]), r[2], OdbcNative.Len(r[2]), r[3], OdbcNative.Len(r[3])));
					return Keep(table, row => "3".Equals(row["COLUMN_TYPE"].ToString()) == columns);
				default:
					string type = collection[0] == "Tables" ? "TABLE" : "VIEW";
					return Catalog(collection[0], TablesColumns, s => OdbcNative.SQLTablesW(s, r[0], OdbcNative.Len(r[0]), r[1], OdbcNative.Len(r[1]), r[2], OdbcNative.Len(r[2]), type, OdbcNative.SQL_NTS));
			}
		}

		private static DataTable Keep(DataTable table, Predicate<DataRow> keep)
		{
			foreach (DataRow row in table.Select())
			{
				if (!keep(row))
					table.Rows.Remove(row);
			}
			return table;
		}

		private DataTable DataSourceInformationSchema()
		{
			// Seven columns only, where OdbcConnection's DataSourceInformation collection also has
			// the identifier, parameter-name and statement-separator pattern columns.
			var table = new DataTable("DataSourceInformation");
			table.Columns.Add("DataSourceProductName", typeof(string));
			table.Columns.Add("DataSourceProductVersion", typeof(string));
			table.Columns.Add("IdentifierCase", typeof(IdentifierCase));
			table.Columns.Add("QuotedIdentifierCase", typeof(IdentifierCase));
			table.Columns.Add("GroupByBehavior", typeof(GroupByBehavior));
			table.Columns.Add("OrderByColumnsInSelect", typeof(bool));
			table.Columns.Add("ParameterMarkerFormat", typeof(string));
			object groupBy = OdbcNative.GetInfo(_hdbc, 88, false);
			var behaviors = new[] { GroupByBehavior.NotSupported, GroupByBehavior.ExactMatch, GroupByBehavior.MustContainAll, GroupByBehavior.Unrelated, GroupByBehavior.Unrelated };
			table.Rows.Add(DBMSInformation.DBMSName, DBMSInformation.DBMSVersion, Case(28), Case(93),
				groupBy == null || (uint)groupBy >= behaviors.Length ? GroupByBehavior.Unknown : behaviors[(uint)groupBy],
				"Y".Equals(OdbcNative.GetInfo(_hdbc, 90, true)), "?");
			return table;
		}

		// SQL_IC_UPPER/LOWER/MIXED are insensitive, SQL_IC_SENSITIVE sensitive.
		private IdentifierCase Case(ushort infoType)
		{
			object value = OdbcNative.GetInfo(_hdbc, infoType, false);
			if (value == null || (uint)value == 0)
				return IdentifierCase.Unknown;
			return (uint)value == 3 ? IdentifierCase.Sensitive : IdentifierCase.Insensitive;
		}

		// SQLGetTypeInfo in the common DataTypes columns.
		private DataTable DataTypesSchema()
		{
			// Fifteen columns only, where OdbcConnection's DataTypes collection also has columns
			// such as DataType, IsBestMatch, IsLong, IsFixedLength and NativeDataType.
			DataTable info = Catalog("TypeInfo", TypeInfoColumns, s => OdbcNative.SQLGetTypeInfoW(s, 0));
			var table = new DataTable("DataTypes");
			table.Columns.Add("TypeName", typeof(string));
			table.Columns.Add("ProviderDbType", typeof(int));
			table.Columns.Add("ColumnSize", typeof(long));
			table.Columns.Add("CreateParameters", typeof(string));
			table.Columns.Add("IsAutoIncrementable", typeof(bool));
			table.Columns.Add("IsCaseSensitive", typeof(bool));
			table.Columns.Add("IsFixedPrecisionScale", typeof(bool));
			table.Columns.Add("IsNullable", typeof(bool));
			table.Columns.Add("IsSearchable", typeof(bool));
			table.Columns.Add("IsSearchableWithLike", typeof(bool));
			table.Columns.Add("IsUnsigned", typeof(bool));
			table.Columns.Add("MaximumScale", typeof(short));
			table.Columns.Add("MinimumScale", typeof(short));
			table.Columns.Add("LiteralPrefix", typeof(string));
			table.Columns.Add("LiteralSuffix", typeof(string));
			foreach (DataRow row in info.Rows)
			{
				string searchable = row["SEARCHABLE"].ToString();
				table.Rows.Add(row["TYPE_NAME"], row["DATA_TYPE"], row["COLUMN_SIZE"], row["CREATE_PARAMS"], Flag(row["AUTO_UNIQUE_VALUE"]),
					Flag(row["CASE_SENSITIVE"]), Flag(row["FIXED_PREC_SCALE"]), Flag(row["NULLABLE"]), searchable == "2" || searchable == "3",
					searchable == "1" || searchable == "3", Flag(row["UNSIGNED_ATTRIBUTE"]), row["MAXIMUM_SCALE"], row["MINIMUM_SCALE"],
					row["LITERAL_PREFIX"], row["LITERAL_SUFFIX"]);
			}
			return table;
		}

		private static object Flag(object value)
		{
			return value is DBNull ? value : (value.ToString() == "1");
		}

		#endregion
	}
}

/*
 * Builds, caches and queries a record of what an ODBC driver supports, storing each probe's
 * outcome in a DataSet so callers can read flags or dump the whole set as XML. GetMetaData borrows
 * the connection's current native connection and forms a cache key from the DSN, driver name and
 * driver version. It builds one OdbcMetaData per key, whose constructor runs the schema providers
 * through GetSchema and SaveSupport to fill the MetaDataAvailability table. The availability
 * properties and VerifyDriverSupport later read that table through GetMetadataFlag, while
 * GetDataTypeNames works apart from the cache, merging a fixed per-DBMS type list with the type
 * names the driver reports. Every native connection taken with Db is handed back with Release in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Security;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc
{
	public sealed class OdbcMetaData
	{
		/// <summary>
		/// Names of metadata collections; each provider's MetaDataType is one of these and becomes
		/// the key of its row in the availability table.
		/// </summary>
		private const string MetaDataCollections = "MetaDataCollections";
		private const string DataSourceInformation = "DataSourceInformation";
		private const string DataTypes = "DataTypes";
		private const string Restrictions = "Restrictions";
		private const string ReservedWords = "ReservedWords";

		/// <summary>
		/// Availability table and its three columns: the collection or feature name, whether it was
		/// read, and a note on why not.
		/// </summary>
		private const string MetaDataAvailability = "MetaDataAvailability";
		private const string MetaDataTypeCol = "MetaDataType";
		private const string AvailableCol = "Available";
		private const string DetailsCol = "Details";

		/// <summary>
		/// Shared by all connections and keyed by the id built in GetMetaData, so connections with
		/// the same DSN, driver name and driver version reuse one instance.
		/// </summary>
		private static readonly Dictionary<string, OdbcMetaData> MetaDataCache = new Dictionary<string, OdbcMetaData>();

		/// <summary>
		/// Sorted list whose key and value are the same item, which makes it a sorted set; keys use
		/// the list's default comparer, so for strings case matters and adding an existing item
		/// throws.
		/// </summary>
		private sealed class EasyList<TType> : SortedList<TType, TType>
		{

			public EasyList()
			{
			}

			public EasyList(IDictionary<TType, TType> rhs) : base(rhs)
			{
			}

			public void Add(TType value)
			{
				Add(value, value);
			}
		}

		/// <summary>
		/// Base type names; each per-DBMS list below starts as a copy of these and removes what
		/// that DBMS lacks.
		/// </summary>
		private static readonly EasyList<string> BasicOdbcDataTypes = new EasyList<string>();
		private static readonly SortedDictionary<string, EasyList<string>> DataTypeSupport;
		
		static OdbcMetaData()
		{
			BasicOdbcDataTypes.Add("BIGINT");
			BasicOdbcDataTypes.Add("BINARY");
			BasicOdbcDataTypes.Add("BIT");
			BasicOdbcDataTypes.Add("CHAR");
			BasicOdbcDataTypes.Add("CHARACTER");
			BasicOdbcDataTypes.Add("DATE");
			BasicOdbcDataTypes.Add("DATETIME");
			BasicOdbcDataTypes.Add("DEC");
			BasicOdbcDataTypes.Add("DECIMAL");
			BasicOdbcDataTypes.Add("DOUBLE");
			BasicOdbcDataTypes.Add("IMAGE");
			BasicOdbcDataTypes.Add("INT");
			BasicOdbcDataTypes.Add("INTEGER");
			BasicOdbcDataTypes.Add("NCHAR");
			BasicOdbcDataTypes.Add("NTEXT");
			BasicOdbcDataTypes.Add("NUMERIC");
			BasicOdbcDataTypes.Add("NVARCHAR");
			BasicOdbcDataTypes.Add("REAL");
			BasicOdbcDataTypes.Add("SMALLDATETIME");
			BasicOdbcDataTypes.Add("SMALLINT");
			BasicOdbcDataTypes.Add("TEXT");
			BasicOdbcDataTypes.Add("TIME");
			BasicOdbcDataTypes.Add("TIMESTAMP");
			BasicOdbcDataTypes.Add("TINYINT");
			BasicOdbcDataTypes.Add("UNIQUEIDENTIFIER");
			BasicOdbcDataTypes.Add("VARBINARY");
			BasicOdbcDataTypes.Add("VARCHAR");

			// Keys match ignoring case, so a DBMS type reported as "mysql" finds the "MySQL"
			// entry.
			DataTypeSupport = new SortedDictionary<string, EasyList<string>>(StringComparer.CurrentCultureIgnoreCase);

			// Each list starts as a copy of the 27 basic names; for example, the Microsoft SQL
			// Server list below drops DATE, DOUBLE and TIME and keeps 24.
			EasyList<string> dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("BIGINT");
			dataTypes.Remove("DEC");
			dataTypes.Remove("DECIMAL");
			dataTypes.Remove("DOUBLE");
			dataTypes.Remove("IMAGE");
			dataTypes.Remove("NCHAR");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("NVARCHAR");
			dataTypes.Remove("SMALLDATETIME");
			dataTypes.Remove("TINYINT");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			DataTypeSupport.Add("EXCEL", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("IMAGE");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("NVARCHAR");
			dataTypes.Remove("SMALLDATETIME");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			dataTypes.Remove("VARBINARY");
			dataTypes.Remove("VARCHAR");
			DataTypeSupport.Add("MySQL", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("BIGINT");
			dataTypes.Remove("BINARY");
			dataTypes.Remove("BIT");
			dataTypes.Remove("DATETIME");
			dataTypes.Remove("IMAGE");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("NVARCHAR");
			dataTypes.Remove("SMALLDATETIME");
			dataTypes.Remove("TEXT");
			dataTypes.Remove("TIME");
			dataTypes.Remove("TINYINT");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			dataTypes.Remove("VARBINARY");
			DataTypeSupport.Add("Oracle", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("DATE");
			dataTypes.Remove("DOUBLE");
			dataTypes.Remove("TIME");
			DataTypeSupport.Add("Microsoft SQL Server", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("BIGINT");
			dataTypes.Remove("DEC");
			dataTypes.Remove("DECIMAL");
			dataTypes.Remove("NCHAR");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("NVARCHAR");
			dataTypes.Remove("SMALLDATETIME");
			dataTypes.Remove("TINYINT");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			DataTypeSupport.Add("ACCESS", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			DataTypeSupport.Add("TEXT", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("BIGINT");
			dataTypes.Remove("DOUBLE");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			// Both keys refer to the same list instance; readers copy it before changing it.
			DataTypeSupport.Add("SQL Server", dataTypes);
			DataTypeSupport.Add("SQL Anywhere", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("BIGINT");
			dataTypes.Remove("BINARY");
			dataTypes.Remove("DATETIME");
			dataTypes.Remove("IMAGE");
			dataTypes.Remove("NCHAR");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("NVARCHAR");
			dataTypes.Remove("SMALLDATETIME");
			dataTypes.Remove("TEXT");
			dataTypes.Remove("TINYINT");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			dataTypes.Remove("VARBINARY");
			DataTypeSupport.Add("DB2/NT", dataTypes);

			dataTypes = new EasyList<string>(BasicOdbcDataTypes);
			dataTypes.Remove("BIGINT");
			dataTypes.Remove("BINARY");
			dataTypes.Remove("BIT");
			dataTypes.Remove("DATETIME");
			dataTypes.Remove("DOUBLE");
			dataTypes.Remove("IMAGE");
			dataTypes.Remove("NTEXT");
			dataTypes.Remove("SMALLDATETIME");
			dataTypes.Remove("TIME");
			dataTypes.Remove("TIMESTAMP");
			dataTypes.Remove("TINYINT");
			dataTypes.Remove("UNIQUEIDENTIFIER");
			dataTypes.Remove("VARBINARY");
			DataTypeSupport.Add("Informix", dataTypes);
		}

		/// <summary>
		/// Returns the sorted union of the known list for conn's DBMS type, which is empty when
		/// that type is not in the table, and the TYPE_NAME values the driver reports.
		/// </summary>
		public static string[] GetDataTypeNames(OdbcToadConnection conn)
		{
			EasyList<string> dataTypes;
			if (DataTypeSupport.ContainsKey(conn.OdbcDBType))
			{
				// Copied so that adding driver types never changes the shared static list.
				dataTypes = new EasyList<string>(DataTypeSupport[conn.OdbcDBType]);
			}
			else
			{
				dataTypes = new EasyList<string>();
			}

			NativeOdbcConnection odbcConn = (NativeOdbcConnection) conn.Db(ConnectionType.Current);
			FastData.FastTable dtSchema;
			try
			{
				dtSchema = odbcConn.GetSupportedDataTypes();
			}
			finally
			{
				// The native connection is released as soon as the type table is fetched; its rows
				// are read afterwards without it.
				conn.Release(odbcConn);
			}

			foreach (FastData.FastRow row in dtSchema.Rows)
			{
				string typeName = row["TYPE_NAME"] as string;
				// Null or empty names and names already present are skipped; the check is
				// case-sensitive, so a driver name "int" is added beside "INT".
				if (!string.IsNullOrEmpty(typeName) && !dataTypes.ContainsKey(typeName))
				{
					dataTypes.Add(typeName);
				}
			}

			// Values come out in key order, so the returned array is sorted by the list's
			// comparer.
			string[] dataTypeNames = new string[dataTypes.Count];

			for (int i = 0; i < dataTypes.Count; i++)
			{
				dataTypeNames[i] = dataTypes.Values[i];
			}
			return dataTypeNames;
		}

		public static OdbcMetaData GetMetaData(OdbcToadConnection odbcConn)
		{
			return GetMetaData(odbcConn, true);
		}

		/// <summary>
		/// When useOdbcNative is true, an open native connection is required and ArgumentException
		/// is thrown otherwise; the public overload always passes true.
		/// </summary>
		private static OdbcMetaData GetMetaData(OdbcToadConnection odbcConn, bool useOdbcNative)
		{
			if (odbcConn == null)
			{
				throw new ArgumentNullException("odbcConn");
			}

			NativeOdbcConnection nativeConn = (NativeOdbcConnection) odbcConn.Db(ConnectionType.Current);
			if (useOdbcNative)
			{
				if (nativeConn == null || !nativeConn.State.Equals(ConnectionState.Open))
				{
					throw new ArgumentException("The Toad ODBC connection must have an open native connection.", "odbcConn");
				}
			}
			OdbcMetaData metaData = null;
			try
			{
				string id;
				// A second Db call is made to read the connection string and driver information;
				// it is released in its own finally before the cache lookup.
				NativeOdbcConnection conn = (NativeOdbcConnection) odbcConn.Db(ConnectionType.Current);
				try
				{
					ConnectionStringParser connString = new ConnectionStringParser(conn.ConnectionString);
					// Example: DSN "Sales", driver name "d.dll" and version "1.0" give the key
					// "Sales_d.dll_1.0_OdbcApi", which WriteXml also uses in its file name.
					id = string.Concat(connString.Dsn, "_", conn.DriverInformation.DriverName, "_", conn.DriverInformation.DriverVersion, "_OdbcApi");
				}
				finally
				{
					odbcConn.Release(conn);
				}
				if (MetaDataCache.ContainsKey(id))
				{
					metaData = MetaDataCache[id];
				}

				// On a cache miss the instance is built from nativeConn and stored under its
				// _driverId, which equals id.
				if (metaData == null)
				{
					metaData = new OdbcMetaData(nativeConn, id);
					MetaDataCache[metaData._driverId] = metaData;
				}
			}
			finally
			{
				// The nativeConn from the first Db call is released only here, after construction,
				// because the constructor reads from it.
				if (nativeConn != null)
				{
					odbcConn.Release(nativeConn);
				}
			}
			return metaData;
		}

		private readonly DataSet _metaDataSet;

		/// <summary>
		/// The availability table is created first, so GetSchema and SaveSupport always have a
		/// table to append to, even when conn is null.
		/// </summary>
		private OdbcMetaData(NativeOdbcConnection conn, string driverId)
		{
			_metaDataSet = new DataSet();
			_driverId = driverId;
			DataTable available = _metaDataSet.Tables.Add(MetaDataAvailability);
			DataColumnCollection columns = available.Columns;
			columns.Add(MetaDataTypeCol, Type.GetType("System.String"));
			columns.Add(AvailableCol, Type.GetType("System.Boolean"));
			columns.Add(DetailsCol, Type.GetType("System.String"));
			if (conn != null)
			{
				// Each provider adds a row to the availability table and, on success, its schema
				// table to the DataSet; failures are recorded rather than thrown.
				GetSchema(new OdbcNativeDataTypes(conn));
				GetSchema(new OdbcNativeReservedWords(conn));
				GetSchema(new OdbcNetSchema(conn, DataSourceInformation));
				_supportsProcedures = conn.SupportedSQLInformation.Procedures == "Y";
				// CreateView is a bitmask, and views count as supported only when the
				// CV_CREATE_VIEW bit is set.
				_supportsViews = (conn.SupportedSQLInformation.CreateView & OdbcAPI.CREATE_VIEW.CV_CREATE_VIEW) > 0;
				_hasDatabases = true;
				_dbType = conn.DBMSInformation.DBMSName;
				// Falls back to the driver name when the driver reports no DBMS name.
				if (string.IsNullOrEmpty(_dbType))
				{
					_dbType = conn.DriverInformation.DriverName;
				}
			}
			// These run after _dbType is set because the not-supported message quotes it; with a
			// null conn both rows are written as false before the constructor throws below.
			SaveSupport("Procedures", _supportsProcedures);
			SaveSupport("Views", _supportsViews);

			if (string.IsNullOrEmpty(_dbType))
			{
				throw new InvalidOperationException("Database type must be supplied for ODBC driver.");
			}
		}

		/// <summary>
		/// A named source of one schema table; GetSchema reads Schema inside a try, so any provider
		/// may throw.
		/// </summary>
		private abstract class SchemaTableProvider
		{
			public readonly string MetaDataType;
			public abstract DataTable Schema { get; }

			public SchemaTableProvider(string metaDataType)
			{
				MetaDataType = metaDataType;
			}
		}

		/// <summary>
		/// Reads a collection through the ADO.NET DbConnection.GetSchema call, using the collection
		/// name as given.
		/// </summary>
		private sealed class OdbcNetSchema : SchemaTableProvider
		{
			private readonly DbConnection _conn;

			public OdbcNetSchema(DbConnection conn, string metaDataType) : base(metaDataType)
			{
				_conn = conn;
			}

			public override DataTable Schema
			{
				get { return _conn.GetSchema(MetaDataType); }
			}
		}

		private abstract class OdbcNativeSchema : SchemaTableProvider
		{
			protected NativeOdbcConnection _conn;
			protected static readonly char[] Delimiter = new char[] { ',' };

			public OdbcNativeSchema(NativeOdbcConnection conn, string metaDataType) : base(metaDataType)
			{
				_conn = conn;
			}
		}

		/// <summary>
		/// Converts the driver's type table into a DataTable named DataTypes so it can be added to
		/// the DataSet.
		/// </summary>
		private sealed class OdbcNativeDataTypes : OdbcNativeSchema
		{
			public OdbcNativeDataTypes(NativeOdbcConnection conn) : base(conn, DataTypes)
			{
				_conn = conn;
			}

			public override DataTable Schema
			{
				get
				{
					FastData.FastTable odbcSchema = _conn.GetSupportedDataTypes();
					odbcSchema.TableName = DataTypes;
					FastData.IFastConversion convertor = new FastData.DefaultFastConversion();
					return odbcSchema.GetDataTable(convertor);
				}
			}
		}

		private sealed class OdbcNativeReservedWords : OdbcNativeSchema
		{
			public OdbcNativeReservedWords(NativeOdbcConnection conn) : base(conn, ReservedWords) { }

			public override DataTable Schema
			{
				get
				{
					DataTable reservedWords = new DataTable(ReservedWords);
					reservedWords.Columns.Add("DataType", typeof(string));
                    // Adds the fixed keyword list first and then the driver's own comma-separated
                    // keywords; rows are not deduplicated, so a word in both lists appears twice.
                    ParseDelimited(reservedWords, "ABSOLUTE,ACTION,ADA,ADD,ALL,ALLOCATE,ALTER,AND,ANY,ARE,AS,ASC,ASSERTION,AT,AUTHORIZATION,AVG,BEGIN," +
                        "BETWEEN,BIT,BIT_LENGTH,BOTH,BY,CASCADE,CASCADED,CASE,CAST,CATALOG,CHAR,CHAR_LENGTH,CHARACTER,CHARACTER_LENGTH,CHECK," +
                        "CLOSE,COALESCE,COLLATE,COLLATION,COLUMN,COMMIT,CONNECT,CONNECTION,CONSTRAINT,CONSTRAINTS,CONTINUE,CONVERT,CORRESPONDING," +
                        "COUNT,CREATE,CROSS,CURRENT,CURRENT_DATE,CURRENT_TIME,CURRENT_TIMESTAMP,CURRENT_USER,CURSOR,DATE,DAY,DEALLOCATE," +
                        "DEC,DECIMAL,DECLARE,DEFAULT,DEFERRABLE,DEFERRED,DELETE,DESC,DESCRIBE,DESCRIPTOR,DIAGNOSTICS,DISCONNECT,DISTINCT," +
                        "DOMAIN,DOUBLE,DROP,ELSE,END,END-EXEC,ESCAPE,EXCEPT,EXCEPTION,EXEC,EXECUTE,EXISTS,EXTERNAL,EXTRACT,FALSE,FETCH,FIRST," +
                        "FLOAT,FOR,FOREIGN,FORTRAN,FOUND,FROM,FULL,GET,GLOBAL,GO,GOTO,GRANT,GROUP,HAVING,HOUR,IDENTITY,IMMEDIATE,IN,INCLUDE," +
                        "INDEX,INDICATOR,INITIALLY,INNER,INPUT,INSENSITIVE,INSERT,INT,INTEGER,INTERSECT,INTERVAL,INTO,IS,ISOLATION,JOIN,KEY," +
                        "LANGUAGE,LAST,LEADING,LEFT,LEVEL,LIKE,LOCAL,LOWER,MATCH,MAX,MIN,MINUTE,MODULE,MONTH,NAMES,NATIONAL,NATURAL,NCHAR," +
                        "NEXT,NO,NONE,NOT,NULL,NULLIF,NUMERIC,OCTET_LENGTH,OF,ON,ONLY,OPEN,OPTION,OR,ORDER,OUTER,OUTPUT,OVERLAPS,PAD,PARTIAL," +
                        "PASCAL,PLI,POSITION,PRECISION,PREPARE,PRESERVE,PRIMARY,PRIOR,PRIVILEGES,PROCEDURE,PUBLIC,READ,REAL,REFERENCES,RELATIVE," +
                        "RESTRICT,REVOKE,RIGHT,ROLLBACK,ROWS,SCHEMA,SCROLL,SECOND,SECTION,SELECT,SESSION,SESSION_USER,SET,SIZE,SMALLINT,SOME," +
                        "SPACE,SQL,SQLCA,SQLCODE,SQLERROR,SQLSTATE,SQLWARNING,SUBSTRING,SUM,SYSTEM_USER,TABLE,TEMPORARY,THEN,TIME,TIMESTAMP," +
                        "TIMEZONE_HOUR,TIMEZONE_MINUTE,TO,TRAILING,TRANSACTION,TRANSLATE,TRANSLATION,TRIM,TRUE,UNION,UNIQUE,UNKNOWN,UPDATE," +
                        "UPPER,USAGE,USER,USING,VALUE,VALUES,VARCHAR,VARYING,VIEW,WHEN,WHENEVER,WHERE,WITH,WORK,WRITE,YEAR,ZONE");
					ParseDelimited(reservedWords, _conn.SupportedSQLInformation.Keywords);
					return reservedWords;
				}
			}

			/// <summary>
			/// Adds one row per comma-separated item; null or empty input adds nothing, and "A,,B"
			/// yields three rows, the middle one empty.
			/// </summary>
			private static void ParseDelimited(DataTable table, string delim)
			{
				if (!string.IsNullOrEmpty(delim))
				{
					string[] delimited = delim.Split(Delimiter);
					foreach (string item in delimited)
					{
						DataRow row = table.NewRow();
						row["DataType"] = item;
						table.Rows.Add(row);
					}
				}
			}
		}

		/// <summary>
		/// True only when GetSchema stored a non-empty DataTypes table.
		/// </summary>
		public bool HasDataTypes
		{
			get { return GetMetadataFlag(DataTypes); }
		}

		public bool HasDataSourceInfo
		{
			get { return GetMetadataFlag(DataSourceInformation); }
		}

		/// <summary>
		/// Asks the connection for its list of collections and reports whether one named feature is
		/// listed.
		/// </summary>
		private static bool GetSupportDotNet(OdbcConnection conn, string feature)
		{
			DataTable collection = conn.GetSchema();
			DataRow[] dataTypesRows = collection.Select(string.Format("CollectionName = '{0}'", feature));

			return dataTypesRows != null && dataTypesRows.Length > 0;
		}

		private readonly bool _hasDatabases;

		/// <summary>
		/// Set to true whenever the constructor was given a connection, and left false otherwise.
		/// </summary>
		public bool HasDatabases
		{
			get { return _hasDatabases; }
		}

		private readonly string _dbType;

		public string DbType
		{
			get { return _dbType; }
		}

		private readonly string _driverId;
		private readonly bool _supportsViews;
		private readonly bool _supportsProcedures;

		/// <summary>
		/// True when any table row has a catalog; failing that, true when any row has a schema;
		/// false when neither column is filled.
		/// </summary>
		private static bool GetHasDatabases(OdbcConnection conn)
		{
			DataTable tables = GetSchemaWildcard("Tables", conn);
			DataRow[] tableCatRows = tables.Select("TABLE_CAT IS NOT NULL");

			if (tableCatRows == null || tableCatRows.Length <= 0)
			{
				DataRow[] tableSchemRows = tables.Select("TABLE_SCHEM IS NOT NULL");
				return tableSchemRows != null && tableSchemRows.Length > 0;
			}

			return true;
		}
		
		internal static DataTable GetSchemaWildcard(string schema, OdbcConnection conn)
		{
			DataTable dataTable;
			// Schema and catalog support for GetSchema is not detected accurately with OdbcClient, so try catalog, then schema, then none.
			try
			{
				// The first restriction is the catalog and the second the schema; if the catalog
				// wildcard returns no rows, the schema wildcard is tried next.
				dataTable = conn.GetSchema(schema, new string[] { "%" });
				if (dataTable.Rows.Count == 0)
				{
					dataTable = conn.GetSchema(schema, new string[] { null, "%" });
				}
			}
			catch (OdbcException)
			{
				// Also reached when the schema-wildcard retry above throws; that same call is then
				// tried once more before falling back to no restrictions.
				try
				{
					dataTable = conn.GetSchema(schema, new string[] { null, "%" });
				}
				catch (OdbcException)
				{
					dataTable = conn.GetSchema(schema);
				}
			}

			return dataTable;
		}
		
		/// <summary>
		/// The Conditional attribute removes calls to this method unless ALLWAYS_DUMP_ODBC_METADATA
		/// is defined when the calling code is compiled.
		/// </summary>
		[Conditional("ALLWAYS_DUMP_ODBC_METADATA")]
		private static void DumpNewMetaData(OdbcMetaData metaData)
		{
			metaData.WriteXml();
		}

		/// <summary>
		/// Writes the whole DataSet to Odbc\{driverId}_MetaData.xml under the application data
		/// directory, creating the folder if needed; it returns null only on SecurityException, and
		/// other I/O errors propagate.
		/// </summary>
		public FileInfo WriteXml()
		{
			DirectoryInfo directory = new DirectoryInfo(Global.ApplicationDataDirectory + "\\Odbc");
			FileInfo file = new FileInfo(string.Format("{0}\\{1}_MetaData.xml", directory.FullName, _driverId));
			try
			{
				if (!directory.Exists)
				{
					directory.Create();
				}
				_metaDataSet.WriteXml(file.FullName);
			}
			catch (SecurityException se)
			{
				Quest.Toad.NativeOdbc.Debug.WriteLine("Error writing " + file);
				Quest.Toad.NativeOdbc.Debug.WriteLine(se.ToString());
				file = null;
			}
			return file;
		}

		public bool SupportsViews
		{
			get { return _supportsViews; }
		}

		public bool SupportsProcedures
		{
			get { return _supportsProcedures; }
		}

		/// <summary>
		/// Always appends exactly one availability row; Available is true only when the provider
		/// returned a non-null table with at least one row and that table was added to the DataSet,
		/// otherwise Details holds the reason or the exception text.
		/// </summary>
		private void GetSchema(SchemaTableProvider tableProvider)
		{
			DataTable available = _metaDataSet.Tables[MetaDataAvailability];
			DataRow row = available.NewRow();
			row[MetaDataTypeCol] = tableProvider.MetaDataType;
			bool success = false;
			try
			{
				DataTable schema = tableProvider.Schema;
				if (schema != null && schema.Rows.Count > 0)
				{
					// This Add can itself throw, for example on a duplicate table name, and the
					// catch below then records that like a provider failure.
					_metaDataSet.Tables.Add(schema);
					success = true;
				}
				else
				{
					row[DetailsCol] = "No error reading " + tableProvider.MetaDataType + ", but the driver returned no results.";
				}
			}
			catch (Exception ex)
			{
				row[DetailsCol] = "Error reading " + tableProvider.MetaDataType + ":\n" + ex + "\n";
			}
			row[AvailableCol] = success;
			available.Rows.Add(row);
		}

		/// <summary>
		/// Records a feature row named "Supports " plus the feature, for example "Supports Views";
		/// only a false value gets a Details message.
		/// </summary>
		private void SaveSupport(string feature, bool available)
		{
			DataTable table = _metaDataSet.Tables[MetaDataAvailability];
			DataRow row = table.NewRow();
			row[MetaDataTypeCol] = "Supports " + feature;
			row[AvailableCol] = available;
			if (!available)
			{
				row[DetailsCol] = string.Format("{0} does not support {1}.", _dbType, feature.ToLower());
			}
			table.Rows.Add(row);
		}

		/// <summary>
		/// Reads the Available value of the first row whose MetaDataType equals flag; no row, or a
		/// value that does not parse as a bool (DBNull reads as an empty string), gives false.
		/// </summary>
		private bool GetMetadataFlag(string flag)
		{
			DataTable table = _metaDataSet.Tables[MetaDataAvailability];
			DataRow[] flags = table.Select("MetaDataType='" + flag + "'");
			if (flags.Length > 0)
			{
				bool result;
				object availableValue = flags[0][AvailableCol];
				if (availableValue != null && bool.TryParse(availableValue.ToString(), out result))
				{
					return result;
				}
			}
			return false;
		}

		/// <summary>
		/// True only when databases, data source information and data types are all present;
		/// otherwise, if displayWarning is set, the user sees a confirmation dialog, and the method
		/// still returns false.
		/// </summary>
		public bool VerifyDriverSupport(bool displayWarning)
		{
			bool result = HasDatabases && HasDataSourceInfo && HasDataTypes;
			if (!result)
			{
				if (displayWarning)
				{
					ConfirmationForm.Show(
						Confirmations.NotSupportedMetaData,
						ConfirmationButtons.OK,
						System.Drawing.SystemIcons.Question,
						Global.ApplicationTitle, Global.GetString(typeof(OdbcMetaData), "Some features may not be available for this ODBC connection without customization.")
						);
				}
			}
			return result;
		}

		/// <summary>
		/// Shows the warning dialog on failure.
		/// </summary>
		public bool VerifyDriverSupport()
		{
			return VerifyDriverSupport(true);
		}
	}
}

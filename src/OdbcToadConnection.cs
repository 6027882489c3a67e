/*
 * Adapts a native ODBC connection to the application's generic Connection base class. It opens and
 * checks native connections, then picks a parser dialect, SQL type names and parameter markers by
 * matching substrings of the DBMS name the driver reports. It also builds ODBC parameters and
 * converts values read into or written from result grids. The DBMS name is captured on the first
 * successful OpenConnection and the scheme definition in DoAfterConnect, so members that read
 * OdbcDBType or schemeDefinition need a connection to have been opened first. Most metadata reads
 * borrow a connection with Db and hand it back with Release in a finally block. For spreadsheet
 * sources it can query a copied file, and a nested mapping class rewrites cross-query table
 * references into ODBC-qualified names that it checks with a trial SELECT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Microsoft.Win32;

using Quest.FastData;
using Quest.QP5;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grid;
using Quest.Toad.Notification;
using Quest.Toad.NativeOdbc;
using Quest.Toad.NativeOdbc.OdbcTypes;
using Quest.Toad.Util;
using Quest.Toad.Parser;
using Quest.Toad.Processing;
using Quest.Toad.SupportBundle;
using Quest.Toad.Trl;

using Syncfusion.XlsIO;

namespace Quest.Toad.Odbc
{
	public sealed partial class OdbcToadConnection : Connection
	{
		/// <summary>
		/// Cached capabilities. Only GenerateCapabilities sets this, and only when it is given a
		/// real connection during OpenConnection. Until then the Capabilities getter builds a
		/// fresh, uncached instance on every call, with the owner flag assumed true.
		/// </summary>
		private ConnectionCapabilities _connectionCapabilities = null;
		/// <summary>
		/// Held for code-insight use by other members of the class; nothing in the members shown
		/// here assigns or reads it.
		/// </summary>
		internal LanguageDialect codeInsight;
		/// <summary>
		/// Maps each native connection made by CreateConnection to a sequential number taken from
		/// idSeed. Every access locks the dictionary itself, and CloseConnection removes the entry,
		/// so ConnectionIdentifier only knows connections that are still open.
		/// </summary>
		readonly Dictionary<IDbConnection, int> connectionID = new Dictionary<IDbConnection, int>();
		/// <summary>
		/// Assigned in DoAfterConnect. TypeTrl, SchemaTrl, ParameterMarker, StatementTerminator,
		/// BatchTerminator and BatchSupported all dereference it, so they can only be used after
		/// the connect sequence has run.
		/// </summary>
		private Quest.Toad.Odbc.Scheme.SchemeDefinition schemeDefinition;
		/// <summary>
		/// Incremented before use and under the connectionID lock, so the first connection created
		/// gets id 1, the next gets 2, and ids are never reused.
		/// </summary>
		private int idSeed;

		/// <summary>
		/// Created in the constructor and disposed in Dispose. Every explain-plan property and
		/// SaveExplainPlan read from this helper.
		/// </summary>
		private OdbcExplain odbcExplain;
		/// <summary>
		/// Filled lazily by GetDataTypeNames on the first call and returned unchanged afterwards.
		/// </summary>
		private string[] _dataTypeNames;
		/// <summary>
		/// Set once the driver information dialog has been accepted, so CheckDriver shows it only
		/// on the first open of this instance and not on reconnects.
		/// </summary>
		private bool _ignoreWarning;

		/// <summary>
		/// DBMS name as reported by SQLGetInfo
		/// </summary>
		private string _odbcdbtype;
		/// <summary>
		/// Holds the last warning shown while connecting: the missing-procedure error, the
		/// compatibility-mode notice or the no-named-regions notice. SupportBundleInfo prints it at
		/// the top of its report.
		/// </summary>
		private string _extraConnectionInfo = string.Empty;
		/// <summary>
		/// Caches the driver's schema term once it is non-empty. See ExtraColumnInfoName.
		/// </summary>
		private string _extraColumnInfo = string.Empty;
		/// <summary>
		/// Table types reported by the driver at open, split on commas. Items may keep surrounding
		/// spaces, which is why EnableSynonyms trims them. The field stays null when the driver
		/// returns nothing or the lookup fails.
		/// </summary>
		private string[] _odbcTableTypes;

		/// <summary>
		/// Per-type cache for GetCustomParseSupport. It also stores null results, so a type with
		/// neither a Parse(string) method nor a string constructor is only inspected by reflection
		/// once.
		/// </summary>
		private readonly Hashtable parseSupport = new Hashtable(50);

		/// <summary>
		/// Only the explain helper is created here. The DBMS name, table types, capabilities and
		/// scheme definition are all filled in later, during connect.
		/// </summary>
		public OdbcToadConnection(OdbcProvider connectionProvider, OdbcConnectMediator mediator)
			: base(connectionProvider, mediator)
		{
			odbcExplain = new OdbcExplain();
		}

		/// <summary>
		/// The base class is disposed first. The explain helper is disposed only on an explicit
		/// dispose, and the finally block clears the field even if that Dispose throws.
		/// </summary>
		protected override void Dispose(bool inDispose)
		{
			base.Dispose(inDispose);
			try
			{
				if (inDispose && odbcExplain != null)
					odbcExplain.Dispose();
			}
			finally
			{
				odbcExplain = null;
			}
		}

		public string ExtraColumnInfoName
		{
			// Returns what the data source calls the level above tables, read from the driver. A
			// non-empty answer is cached. When the driver reports none, the localized word "Owner"
			// is returned but nothing is cached, so the next call asks the driver again.
			get
			{
                if (!String.IsNullOrEmpty(_extraColumnInfo))
                    return _extraColumnInfo;
				var odbcConnection = (NativeOdbcConnection) Db(ConnectionType.Default);
				try
				{
					_extraColumnInfo = odbcConnection.DataSourceInformation.SchemaTerm;
				}
				finally
				{
					Release(odbcConnection);
				}
				return String.IsNullOrEmpty(_extraColumnInfo) ? Global.GetString(typeof(OdbcToadConnection), "Owner") : _extraColumnInfo;
			}
		}

        public bool SupportProcedureSource
        {
            // True when the reported DBMS name contains any of the five listed substrings,
            // compared case-insensitively. Any other name, including one the driver reports in a
            // form that matches none of them, gets false.
            get
            {
                if (OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    OdbcDBType.IndexOf("Teradata", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    OdbcDBType.IndexOf("PostgreSQL", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    OdbcDBType.IndexOf("DB2/400 SQL", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    return true;
                }
                return false;
            }
        }

		public bool IsFileBasedDatabase
		{
			// Treats the source as file based when the driver supports catalogs, reports no schema
			// term and lists exactly one schema. Any other count, including zero, gives false. The
			// borrowed connection is released even if the schema list call throws.
			get
			{
				var odbcConnection = (NativeOdbcConnection) Db(ConnectionType.Default);
				try
				{
					if (odbcConnection.HasCatalogSupport && string.IsNullOrEmpty(odbcConnection.DataSourceInformation.SchemaTerm))
					{
						var dt = odbcConnection.GetSchemaList();
						if (dt.Count == 1)
							return true;           
					}
				}
				finally
				{
					Release(odbcConnection);
				}
				return false;
			}
		}

        public override string DefaultSchema
		{
			// Precedence is the Database value from the connect options, then the native
			// connection's Database, then its CurrentSchema. Empty strings are skipped at each
			// step.
			get 
			{
				// use the connect options database attribute if specified.
				if (!String.IsNullOrEmpty(ConnectOptions.Database))
					return ConnectOptions.Database;
				var nativeConn = (NativeOdbcConnection) Db(ConnectionType.Default);
				try
				{
					return !string.IsNullOrEmpty(nativeConn.Database) ? nativeConn.Database : nativeConn.CurrentSchema;
				}
				finally
				{
					Release(nativeConn);
				}
			}
		}

        public override TrlScheme Scheme
		{
			// Returns a new scheme object on every call. The heterogeneous variant is used when
			// the capabilities carry the Heterogeneous flag.
			get
			{
				if (Capabilities.Heterogeneous)
					return new HeterogeneousOdbcScheme();
				return new OdbcScheme();

			}
		}

		public override ITrl TypeTrl
		{
			get
			{
				// The type TRL comes from the scheme definition, so this throws until
				// DoAfterConnect has set it.
				return schemeDefinition.CreateTypeTrl(this);
			}
		}

		public Quest.Toad.Odbc.Scheme.SchemeDefinition SchemeDefinition
		{
			get {return schemeDefinition;}
		}

		public override ITrl SchemaTrl
		{
			get
			{
				// Builds the schema-level TRL from the scheme definition's schema step. Its path
				// is TypeTrlPath with the step's Id appended, and the step's own base
				// implementation creates the object.
				var step = schemeDefinition.SchemaType;
				return step.BaseTrlImplementation.CreateTrl(this, TypeTrlPath + step.Id, step);
			}
		}

		public override IParser Parser
		{
			// Builds a new parser on every call. The dialect comes from the first substring test
			// that matches, in the order written, so the order matters: any name starting with
			// "AS" that matched none of the earlier tests gets the DB2 dialect. Names matching
			// nothing get the ORACLE dialect with ACCESS extensions. The heterogeneous extension
			// is added only on the ACCESS branch.
			get
			{
				Shell.Init(0);
				Shell shell = null;
				if (OdbcDBType.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					shell = new Shell(Language.ORACLE);
				}
				else if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					shell = new Shell(Language.ORACLE);
				}
				else if (OdbcDBType.IndexOf("DB2", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
					OdbcDBType.StartsWith("AS", StringComparison.InvariantCultureIgnoreCase))
				{
					shell = new Shell(Language.DB2);
				}
				else if (OdbcDBType.IndexOf("SQL Server", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					shell = new Shell(Language.TRANSACTSQL);
				}
				else if (OdbcDBType.IndexOf("Access", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					shell = new Shell(Language.BASIC);
					shell.SetLanguageExtensions(LanguageExtensions.ACCESS);
					if (Capabilities.Heterogeneous)
						shell.SetLanguageExtensions(LanguageExtensions.HETEROGENEOUSZERODOTJAZZY);
				}
				else if (OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					shell = new Shell(Language.NETEZZA);
				}             
				else
				{
					shell = new Shell(Language.ORACLE);
					shell.SetLanguageExtensions(LanguageExtensions.ACCESS);
				}
				shell.SetParseInfoVersion(ParseInfoVersion.VERSION200904);
				// Lines whose first non-blank character is a colon, optionally preceded by the
				// fixed keyword in the pattern written in any letter case, are treated as user
				// batch command lines rather than SQL.
				shell.UserBatchRegexp = "^([ \t]*[tT][oO][aA][dD])?[ \t]*:.*$";
				// Makes the parser recognise tokens such as :name as bind parameters.
				shell.ParameterPrefix = ":";
				// The unchunked wrapper is chosen by the UseUnChunkParser setting; otherwise the
				// standard chunking shell wrapper is returned.
				if (UseUnChunkParser)
					return new UnchunkedParserShell(shell);
				return new ParserShell(shell);
			}
		}

		public override string GetSimpleStringDatatype(int size)
		{
			// A size of -1 means no length is given. For example, 50 gives "VARCHAR(50)" and -1
			// gives plain "VARCHAR".
			if (size == -1)
				return "VARCHAR";
			return string.Format("VARCHAR({0})", size);
		}

		public override string GetDateTimeDatatype()
		{
			// One listed DBMS name gets DATETIME; every other name gets TIMESTAMP.
			if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "DATETIME";
			return "TIMESTAMP";
		}

		public override string GetTimeDatatype()
		{
			// The checks run in order, so a name matching the first substring never reaches the
			// second check. Names matching neither get the standard TIME type.
			if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "DATETIME HOUR TO SECOND";
			if (OdbcDBType.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "NVARCHAR2(30)";   // No TIME datatype, so using NVARCHAR2
			return "TIME";
		}

		public override string GetIntegerDatatype()
		{
			// The first group of three names gets INTEGER, the next name gets INT4, and anything
			// else falls back to INT.
			if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
				OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
				OdbcDBType.IndexOf("Teradata", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "INTEGER";
			if (OdbcDBType.IndexOf("POSTGRES", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "INT4";
			return "INT";
		}

		public override string GetBigIntegerDatatype()
		{
			// Each matched group gets its own 64-bit or wide numeric type name. Names that match
			// none of the groups get INT.
			if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
				OdbcDBType.IndexOf("POSTGRES", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "INT8";
			if (OdbcDBType.IndexOf("Teradata", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
				OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "BIGINT";
			if (OdbcDBType.IndexOf("ACCESS", StringComparison.InvariantCultureIgnoreCase) >= 0)
				return "DOUBLE";
			return "INT";
		}

		public override string SupportBundleInfo
		{
			// Builds a plain-text diagnostic report. It starts with the warning text saved during
			// connect, then lists values from a borrowed native connection. The driver name is
			// looked up from the DSN parsed out of the live connection string. The connection is
			// released before the text is returned, even if one of the reads throws.
			get
			{
				var sb = new StringBuilder();
				sb.AppendLine("********************************************************************************");
				sb.AppendLine("ODBC Extra Connection Information");
				sb.AppendLine("********************************************************************************");
				sb.AppendLine(_extraConnectionInfo);
				sb.AppendLine();
				var nativeConnection = (NativeOdbcConnection) Db();
				try
				{
					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC Connection Information");
					sb.AppendLine("********************************************************************************");
					sb.Append("Database: ");
					sb.AppendLine(nativeConnection.Database);

					sb.Append("Data Source: ");
					sb.AppendLine(nativeConnection.DataSource);

					sb.Append("Driver: ");
					sb.AppendLine(nativeConnection.DriverInformation.DriverName);

					sb.Append("Version: ");
					sb.AppendLine(nativeConnection.ServerVersion);

					sb.Append("ODBC Driver: ");
					var parser = new ConnectionStringParser(nativeConnection.ConnectionString);
					sb.AppendLine(OdbcUtils.GetODBCDriverForDSN(parser.Dsn));

					sb.Append("ODBC Username: ");
					sb.AppendLine(parser.Username);

					sb.AppendLine();
					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC DBMS Information");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(nativeConnection.DBMSInformation.ToString());

					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC Driver Information");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(nativeConnection.DriverInformation.ToString());

					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC Data Source Information");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(nativeConnection.DataSourceInformation.ToString());

					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC Supported SQL Information");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(nativeConnection.SupportedSQLInformation.ToString());

					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC SQL Limits Information");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(nativeConnection.SqlLimitsInformation.ToString());

					sb.AppendLine("********************************************************************************");
					sb.AppendLine("ODBC Scalar Function Information");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(nativeConnection.ScalarFunctionInformation.ToString());


					sb.AppendLine("********************************************************************************");
					sb.AppendLine("User ODBC.INI");
					sb.AppendLine("********************************************************************************");
					// Dumps the per-user DSN definitions, then the machine-wide DSNs, then the
					// installed driver definitions. These are the standard registry locations used
					// by the Windows ODBC driver manager.
					sb.AppendLine(SupportBundle.SupportBundle.GetRegistryInfo(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI")));
					sb.AppendLine("********************************************************************************");
					sb.AppendLine("System ODBC.INI");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(SupportBundle.SupportBundle.GetRegistryInfo(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI")));
					sb.AppendLine("********************************************************************************");
					sb.AppendLine("System ODBCINST.INI");
					sb.AppendLine("********************************************************************************");
					sb.AppendLine(SupportBundle.SupportBundle.GetRegistryInfo(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI")));
				}
				finally
				{
					Release(nativeConnection);
				}
				return sb.ToString();
			}
		}

		public override string PrepareSqlText(string sql, ChunkTypes chunkType)
		{
			if (((OdbcConnectMediator)ConnectOptions).StripComments)
			{
				var strippedSingleLine = new StringBuilder();
				foreach (string singleline in sql.Split('\n'))
				{
					string line = singleline;
					// Everything from the first "--" on the line to its end is dropped.
					if (singleline.Contains("--"))
					{
						line = singleline.Substring(0, singleline.IndexOf("--"));
					}
					// Splitting on '\n' leaves a trailing '\r' on CRLF input. It is trimmed
					// because AppendLine adds its own line ending.
					strippedSingleLine.AppendLine(line.TrimEnd('\n','\r'));
				}
				var strippedSlashStar = new StringBuilder();

				{   //AccessViolationException is thrown if we dont retype this string...
					string correctedLine = strippedSingleLine.ToString();
					bool inSlashStar = false;
					foreach (string singleline in correctedLine.Split('\n'))
					{
						if (!inSlashStar && singleline.Contains("/*"))
						{
							inSlashStar = true;
							int startIndex = singleline.IndexOf("/*");
							if (startIndex > 0)
							{
								strippedSlashStar.AppendLine(singleline.Substring(0, startIndex).TrimEnd('\n', '\r'));
							}
							if (singleline.Contains("*/") && singleline.IndexOf("*/", startIndex) < singleline.Length)
							{
								int endIndex = singleline.IndexOf("*/", startIndex) + 2;
								strippedSlashStar.AppendLine(singleline.Substring(endIndex, singleline.Length - endIndex).TrimEnd('\n', '\r'));
								inSlashStar = false;
							}
						}
						else if (inSlashStar && singleline.Contains("*/"))
						{
							int endIndex = singleline.IndexOf("*/") + 2;
							strippedSlashStar.AppendLine(singleline.Substring(endIndex, singleline.Length - endIndex).TrimEnd('\n', '\r'));
							inSlashStar = false;
						}
						else if (!inSlashStar)
						{
							strippedSlashStar.AppendLine(singleline.TrimEnd('\n', '\r'));
						}
					}
					// Trailing line breaks left by AppendLine are removed from the final text.
					return strippedSlashStar.ToString().TrimEnd('\n', '\r');
				}
			}
			return base.PrepareSqlText(sql, chunkType);
		}

		protected override object BeginTransaction(IDbConnection connection)
		{
			// The whole switch is done under the per-connection sync object. In auto-commit mode
			// the driver is set to autocommit and the boolean true is returned as a marker instead
			// of a transaction. Otherwise autocommit is turned off and a ReadCommitted transaction
			// is opened. A driver refusal is logged and null is returned. CommitTransaction and
			// RollbackTransaction act only on real IDbTransaction objects, so the true and null
			// markers are no-ops there.
			var nativeConnection = (NativeOdbcConnection)connection;
			object syncObject = SyncObject(connection);
			Lock.Acquire(syncObject);
			try
			{
				try
				{
					if (AutoCommit)
					{
						nativeConnection.SetAutoCommit(true);
						return true;
					}
					nativeConnection.SetAutoCommit(false);
					return connection.BeginTransaction(IsolationLevel.ReadCommitted);
				}
				catch (NativeOdbcException nativeOdbcException)
				{
					Debug.WriteLine("Begin Transaction not supported. " + nativeOdbcException.Message);
				}
			}
			finally
			{
				Lock.Release(syncObject);
			}
			return null;
		}

		public override string ParameterName(string fieldName)
		{
			// Every parameter name, binding and unnamed binding returns the same positional marker
			// from the scheme definition, so values must be supplied in statement order.
			return ParameterMarker; // Odbc does not support named parameters
		}

		public override string BindingString(string fieldName)
		{			
			return ParameterMarker;
		}

		public override string UnnamedBinding(int index)
		{			
			return ParameterMarker;
		}

		public override string ParameterMarker
		{
			get
			{
				return schemeDefinition.ParameterMarker;
			}
		}

		public override void ChangeSchema(IDbConnection conn, string database)
		{
			// Runs under the connection's sync object and opens the connection first if needed. If
			// ChangeDatabase fails, CheckRestartConnectionException decides whether to retry once.
			// When it returns false, the original error is not rethrown from here.
			object syncObject = SyncObject(conn);
			Lock.Acquire(syncObject);
			try
			{
				EnsureOpenConnection(conn, false);
				var odbcConn = (conn as NativeOdbcConnection);
				try
				{
					odbcConn.ChangeDatabase(database);
				}
				catch (Exception ex)
				{
					if (CheckRestartConnectionException(false, ex, conn))
					{
						odbcConn.ChangeDatabase(database);
					}
				}
			}
			finally
			{
				Lock.Release(syncObject);
			}
		}

		/// <summary>
		/// Makes the object's schema the current one on the connection, so that a script about
		/// the object runs where the object is.
		/// </summary>
		public void SelectDatabase(IDbConnection conn, ITrl trl)
		{
			// Nothing happens when the object's parser carries no schema name; the connection
			// keeps its current database.
			if (!string.IsNullOrEmpty(trl.Parser.Schema))
				ChangeSchema(conn, trl.Parser.Schema);
		}

		public override ConnectionCapabilities Capabilities
		{
			get
			{
				// Before any connection has opened, a temporary capabilities object is built on
				// each call and not stored.
				if (_connectionCapabilities == null)
					return GenerateCapabilities(null);
				return _connectionCapabilities;
			}
		}

		private ConnectionCapabilities GenerateCapabilities(IDbConnection dbConnection)
		{
			// The three variants differ only in the eleventh and twelfth flags. A connection named
			// "Heterogeneous Query Connection" with provider type Access gets true,false; other
			// Access or Excel connections get false,false; everything else gets false,true. The
			// seventh flag is the connection's HasOwner value, or true when no connection is
			// given. The result is cached only when a connection was supplied.
			var odbcConnection = (NativeOdbcConnection) dbConnection;
			bool owner = true;
			if (odbcConnection != null)
				owner = odbcConnection.HasOwner;

			ConnectionCapabilities cc;
			if (Provider.Type == "Access" && ConnectOptions.Name == "Heterogeneous Query Connection")
				cc = new ConnectionCapabilities(true, false, true, true, true, false, owner, false, true, false, true, false, DefaultReadOnly());
			else if (Provider.Type == "Access" || Provider.Type == "Excel")
				cc = new ConnectionCapabilities(true, false, true, true, true, false, owner, false, true, false, false, false, DefaultReadOnly());
			else
				cc = new ConnectionCapabilities(true, false, true, true, true, false, owner, false, true, false, false, true, DefaultReadOnly());
			if (odbcConnection != null)
				_connectionCapabilities = cc;
			return cc;
		}

		private void SybaseStoredProcedureCheck(IDbConnection conn)
		{
			// Applies only to an open native connection whose driver name equals the listed server
			// driver. It runs sp_version and accepts the connection if any row's Script value
			// starts with "ODBC MDA". Otherwise, including when the result table is null, it
			// closes the connection, shows an error, records the message and throws, which aborts
			// OpenConnection.
			if (conn.State.Equals(ConnectionState.Open) && conn is NativeOdbcConnection && ((NativeOdbcConnection)conn).DriverInformation.DriverName.Equals("Adaptive Server Enterprise", StringComparison.InvariantCultureIgnoreCase))
			{
				FastTable tmpTable = ((NativeOdbcConnection)conn).ExecuteSQL("exec sp_version");
				if (tmpTable != null)
				{
					foreach (FastRow r in tmpTable.Rows)
						if (r["Script"] != null && r["Script"].ToString().StartsWith("ODBC MDA", StringComparison.InvariantCultureIgnoreCase))
							return;
				}
				conn.Close();
				string errMsg = Global.GetString(typeof (OdbcToadConnection),
				                                 "The ODBC MDA procedures have not been installed on this database.  Please ask database administrator to install.");
				ConfirmationForm.Show(SystemIcons.Error, errMsg);
				_extraConnectionInfo = errMsg;
                throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "An error has occurred while establishing a connection to the server."), this);
			}
		}

        private void CheckIsolationLevel(IDbConnection connection)
        {
            // A configured isolation level of 0 means the driver's current setting is kept. Any
            // other value that differs from what the driver reports is cast unchanged to the ODBC
            // isolation option and applied.
            var c = (NativeOdbcConnection)connection;
            var currentIso = (uint)(c.DataSourceInformation.TransactionIsolationOption);
            var newIso = ((OdbcConnectMediator)ConnectOptions).IsolationLevel;
            if (newIso != 0 && newIso != currentIso)
            {
                c.SetIsolationOption((OdbcAPI.TXN_ISOLATION_OPTION)newIso);
            }
        }

		private void CheckDriver(IDbConnection connection)
		{
			// Shows the driver information dialog on the first open only. If the user cancels, the
			// connection is closed and a DatabaseException stops the open. Acceptance is
			// remembered so later opens skip the dialog.
			if (!_ignoreWarning)
			{
				if (!OdbcDriverInfoDialog.ShowDialog(connection))
				{
					connection.Close();
					throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "User canceled connection."), this);
				}
				_ignoreWarning = true;
			}
		}

		protected override void OpenConnection(IDbConnection connection)
		{
			// The order matters. The base open runs first, then the three checks, any of which can
			// close the connection and throw. After that the DBMS name is recorded, table types
			// are read, capabilities are cached and the parser is attached. NativeOdbcException is
			// rewrapped as DatabaseException, while exceptions that are already DatabaseException
			// pass through unchanged.
			try
			{
				base.OpenConnection(connection);
				if (connection.State.Equals(ConnectionState.Open))
				{
					CheckDriver(connection);
					SybaseStoredProcedureCheck(connection);
                    CheckIsolationLevel(connection);
					if (String.IsNullOrEmpty(_odbcdbtype))
						_odbcdbtype = ((NativeOdbcConnection)connection).DBMSInformation.DBMSName;
					try
					{
						// Reading table types is best effort: a failure is logged and the
						// connection still opens. An empty answer leaves any earlier list in
						// place.
						string tableTypes = ((NativeOdbcConnection)connection).GetTableTypes(false);
						if (tableTypes.Length > 0)
						{
							_odbcTableTypes = tableTypes.Split(',');
						}
					}
					catch (Exception ex)
					{
						Debug.WriteLine("Failed to obtain table types for connection.");
						Debug.WriteLine(ex.Message);
					}
					if (_connectionCapabilities == null)
						GenerateCapabilities(connection);

					((NativeOdbcConnection)connection).Parser = Parser;
				}
			}
			catch (NativeOdbcException nException)
			{
				throw new DatabaseException(nException.Message, this);
			}
		}

		void OdbcToadConnection_ConnectionLost(object sender, ConnectionLostArgs args)
		{
			// Subscribed in CreateConnection. If the native layer asks to reconnect, only that
			// connection is reopened with the current AutoCommit setting; otherwise the whole
			// connection object is closed.
			if (args.Reconnect)
			{
				EnsureOpenConnection(args.Connection, AutoCommit);
				return;
			}

			Close();
		}

		protected override void CommitTransaction(IDbConnection connection, object transaction, bool explicitOrigin)
		{
			// Commits only when autocommit is off on that connection and the object is a real
			// transaction. Failures of either exception type are logged and swallowed, so a driver
			// that cannot commit does not interrupt the caller.
			try
			{
				if (!AutoCommitEnabled(connection) && transaction is IDbTransaction)
					base.CommitTransaction(connection, transaction, explicitOrigin);
			}
			catch (InvalidOperationException e)
			{
				Debug.WriteLine("Commit Transaction failed or not supported - " + e.Message);
			}
			catch (NativeOdbcException e)
			{
				Debug.WriteLine("Commit Transaction failed or not supported - " + e.Message);
			}
		}

		protected override void RollbackTransaction(IDbConnection connection, object transaction, bool explicitOrigin)
		{
			// Rolls back under the same conditions as the commit. Only InvalidOperationException
			// is swallowed here; driver exceptions reach the caller.
			try
			{
                if (!AutoCommitEnabled(connection) && transaction is IDbTransaction)
                    base.RollbackTransaction(connection, transaction, explicitOrigin);
			}
			catch (InvalidOperationException)
			{
			}
		}

		public override void AssignParameterType(IDataParameter par, string datatype, string other)
		{
			// DbType defaults to String before any mapping. A few aliases are renamed first. For
			// example, "serial" is upper-cased to SERIAL, becomes "Int", parses to OdbcType.Int
			// and maps to DbType.Int32. A name that Enum.Parse cannot match throws
			// ArgumentException, which is caught, so the parameter keeps the settings made up to
			// that point.
			var p = (OdbcParameter) par;

            p.DbType = System.Data.DbType.String;
			if (datatype != null)
			{
				try
				{
					string upperDatatype = datatype.ToUpper();
					if (upperDatatype == "INTEGER" || upperDatatype == "COUNTER" || upperDatatype == "SERIAL")
						datatype = "Int";
					if (upperDatatype == "NUMBER" || upperDatatype == "CURRENCY")
						datatype = "Numeric";

					p.OdbcType = (OdbcAPI.OdbcType) Enum.Parse(typeof(OdbcAPI.OdbcType), datatype, true);
					// Several ODBC types map to a DbType with a different name; TinyInt, for
					// example, is mapped to Int16. Unlisted types fall to the default branch,
					// which tries a DbType member with the same name as the ODBC type.
					switch (p.OdbcType)
					{
                        case OdbcAPI.OdbcType.Binary:
                        case OdbcAPI.OdbcType.LongVarBinary:
                            p.DbType = System.Data.DbType.Binary;
                            break;
                        case OdbcAPI.OdbcType.Date:
                            p.DbType = System.Data.DbType.Date;
                            break;
                        case OdbcAPI.OdbcType.Bit:
                            p.DbType = System.Data.DbType.Boolean;
                            break;
                        case OdbcAPI.OdbcType.Char:
                        case OdbcAPI.OdbcType.NChar:
                        case OdbcAPI.OdbcType.NText:
                        case OdbcAPI.OdbcType.NVarChar:
                        case OdbcAPI.OdbcType.Text:
                        case OdbcAPI.OdbcType.VarChar:
                            p.DbType = System.Data.DbType.String;
                            break;
                        case OdbcAPI.OdbcType.Decimal:
                            p.DbType = System.Data.DbType.Decimal;
                            break;
                        case OdbcAPI.OdbcType.Double:
                            p.DbType = System.Data.DbType.Double;
                            break;
                        case OdbcAPI.OdbcType.SmallInt:
                            p.DbType = System.Data.DbType.Int16;
                            break;
                        case OdbcAPI.OdbcType.Int:
                            p.DbType = System.Data.DbType.Int32;
                            break;
                        case OdbcAPI.OdbcType.TinyInt:
                            p.DbType = System.Data.DbType.Int16;
                            break;
                        default:
                            p.DbType = (DbType) Enum.Parse(typeof(DbType), p.OdbcType.ToString(), true);
                            break;
					}
				}
				catch (ArgumentException) { }
			}

			if (other != null)
			{
				// The other string holds size, precision and scale separated by the invariant list
				// separator, which is a comma. For example, "10,5,2" gives Size 10, Precision 5
				// and Scale 2. Empty or unparsable parts are skipped. Precision and scale must fit
				// in a byte (0 to 255). GetOtherInformation writes the same layout, so the two
				// round-trip.
				string[] parts = other.Split(new[] { CultureInfo.InvariantCulture.TextInfo.ListSeparator }, StringSplitOptions.None);
				int tmpSize;
				if (parts.Length > 0 && parts[0].Length > 0 && Int32.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpSize))
				{
					p.Size = tmpSize;
				}
				byte tmpPrecision;
				if (parts.Length > 1 && parts[1].Length > 0 && Byte.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpPrecision))
				{
					p.Precision = tmpPrecision;
				}
				byte tmpScale;
				if (parts.Length > 2 && parts[2].Length > 0 && Byte.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpScale))
				{
					p.Scale = tmpScale;
				}
			}

		}

		public override IDataParameter CreateParameter(string datatype, string other)
		{
			// The new parameter goes through the same name and size parsing as
			// AssignParameterType.
			var tmpParameter = new OdbcParameter();
			AssignParameterType(tmpParameter, datatype, other);
			return tmpParameter;
		}

		public override string[] GetDataTypeNames()
		{
			// Type names are loaded from the driver metadata once per connection object.
			if (_dataTypeNames == null)
			{
				_dataTypeNames = OdbcMetaData.GetDataTypeNames(this);
			}
			return _dataTypeNames;
		}

		public override string GetDataTypeName(IDataParameter parameter)
		{
			// Returns the ODBC enum name, for example "Int", which AssignParameterType can parse
			// back.
			var p = (OdbcParameter) parameter;
			return p.OdbcType.ToString();
		}

		public override string GetOtherInformation(IDataParameter parameter)
		{
			var p = (OdbcParameter) parameter;
			var builder = new StringBuilder();
			// Produces size, precision and scale joined by the invariant comma. For example, Size
			// 10, Precision 5 and Scale 2 give "10,5,2".
			builder.AppendFormat(CultureInfo.InvariantCulture, "{1}{0}{2}{0}{3}", CultureInfo.InvariantCulture.TextInfo.ListSeparator, p.Size, p.Precision, p.Scale);
			return builder.ToString();
		}

		protected override DbDataAdapter Adapter()
		{
			// Used by the base class when it needs a bare adapter.
			return new OdbcDataAdapter();
		}

		public override ToadDataAdapter Adapter(IDbConnection connection,
		                                        ITrlParser parser,
		                                        string sql)
		{
			// The scheme's count of name parts decides what is passed to the base adapter. With 1
			// it passes only the object; with 2 the schema and object; with 3 the schema, the
			// parser's first extra part and the object. Any other count leaves the adapter null,
			// and null is returned.
			int nArgs = OdbcScheme.NumSchemaArgs(this, "", null);
			ToadDataAdapter tda = null;
			switch (nArgs)
			{
				case 1:
					tda = Adapter(connection, sql, parser.DatabaseObject);
					break;
				case 2:
					tda = Adapter(connection, sql, parser.Schema, parser.DatabaseObject);
					break;
				case 3:
					tda = Adapter(connection, sql, parser.Schema, parser.Extra[0], parser.DatabaseObject);
					break;
			}
			// The select command's row size comes from the configured block cursor size. For
			// connections flagged IsRecital that setting is first forced to 1 in the connect
			// options, so it stays 1 for every later adapter on this connection.
			if (tda != null && tda.DbDataAdapter != null)
			{
				var nativeOdbcConnection = connection as NativeOdbcConnection;
				if (nativeOdbcConnection != null && nativeOdbcConnection.IsRecital)
				{
					((OdbcConnectMediator)ConnectOptions).DefaultBlockCursorSize = 1;
				}
				((OdbcCommand)tda.DbDataAdapter.SelectCommand).RowSize = ((OdbcConnectMediator)ConnectOptions).DefaultBlockCursorSize;
			}
			return tda;
		}

		public override ToadDataAdapter Adapter(IDbConnection connection, string sql, params object[] parameter)
		{
			// The same row-size rule as the TRL overload is applied to adapters built directly
			// from SQL text.
			ToadDataAdapter tda = base.Adapter(connection, sql, parameter);
			if (tda != null && tda.DbDataAdapter != null)
			{
				var nativeOdbcConnection = connection as NativeOdbcConnection;
				if (nativeOdbcConnection != null && nativeOdbcConnection.IsRecital)
				{
					((OdbcConnectMediator)ConnectOptions).DefaultBlockCursorSize = 1;
				}
				((OdbcCommand)tda.DbDataAdapter.SelectCommand).RowSize = ((OdbcConnectMediator)ConnectOptions).DefaultBlockCursorSize;
			}
			return tda;
		}

		protected override object CommandBuilder(IDbDataAdapter adapter)
		{
            // UniVerse sources and adapters without select text are rejected before any lock is
            // taken.
            NativeOdbcConnection odbcConn = (NativeOdbcConnection)adapter.SelectCommand.Connection;
            if (odbcConn.IsUniVerse)
                throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "Not supported in UniVerse"));
			if (string.IsNullOrEmpty(adapter.SelectCommand.CommandText))
				throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "Command text is missing."));
			// The builder is created and its update command generated while the connection's sync
			// object is held, so schema reads for the builder do not overlap other work on that
			// connection. With SetAllValues false, updates set only changed columns.
			// OverwriteChanges makes the WHERE clause rely on key columns rather than comparing
			// all original values.
			lock (SyncObject(adapter.SelectCommand.Connection))
			{
				var ocb = new OdbcCommandBuilder((OdbcDataAdapter)adapter);

				ocb.SetAllValues = false;
				ocb.ConflictOption = ConflictOption.OverwriteChanges;
				ocb.GetUpdateCommand(false);
				return ocb;
			}
		}

	    public override void PrepareCommandBuilder(Object commandBuilder)
        {
            // Only command builders of this ODBC type that have a select command are refreshed;
            // anything else is ignored. The refresh holds the same lock as CommandBuilder.
            var ocb = commandBuilder as OdbcCommandBuilder;
            if (ocb != null && ocb.DataAdapter.SelectCommand != null)
            {
                lock (SyncObject(ocb.DataAdapter.SelectCommand.Connection))
                {
                    ocb.RefreshSchema();
                }
            }
        }

		protected override DatabaseVersion DatabaseVersion()
		{
			// The version object is built from the DBMS version string the driver reports.
			var odbcConnection = (NativeOdbcConnection) Db(ConnectionType.Default);
			try
			{
				return new DatabaseVersion(odbcConnection.DBMSInformation.DBMSVersion);
			}
			finally
			{
				Release(odbcConnection);
			}
		}

        public override string ServerDescription
		{
			get
			{
				// While open, the result is the DBMS name followed by the base description. Any
				// failure falls back to the base description alone. While closed, the driver name
				// from the connect options is preferred when it is set.
				string description = base.ServerDescription;
				if (Open)
				{
					var odbcConnection = (NativeOdbcConnection)Db(ConnectionType.Default);
					try
					{
						return Global.GetString(typeof(OdbcToadConnection), "{0} {1}", odbcConnection.DBMSInformation.DBMSName, description);
					}
					catch { }
					finally
					{
						Release(odbcConnection);
					}
				}
				else
				{
					try
					{
						string driver = ((OdbcConnectMediator)ConnectOptions).Driver;
						if (!string.IsNullOrEmpty(driver))
							return driver;
					}
					catch { }
				}
				return description;
			}
		}

		public string VersionString
		{
			get
			{
				// Returns the raw DBMS version text, unparsed, from a borrowed connection.
				var odbcConnection = (NativeOdbcConnection) Db(ConnectionType.Default);
				try
				{
					return odbcConnection.DBMSInformation.DBMSVersion;
				}
				finally
				{
					Release(odbcConnection);
				}
			}
		}

        public override string ConnectionIdentifier(IDbConnection dbConnection)
        {
            // Returns the id as an invariant-culture string such as "3". Connections not created
            // here, or already closed, give null.
            lock(connectionID)
            if (connectionID.ContainsKey(dbConnection))
                return connectionID[dbConnection].ToString(CultureInfo.InvariantCulture);
            return null;
        }

		protected override IDbConnection CreateConnection()
		{
			// Every native connection is hooked to the reconnect handler and given the next id
			// before it is returned. The first one is registered as 1.
			var tmpOdbcConnection = new NativeOdbcConnection(ConnectString, ReturnExtraResultSetInfo);
            tmpOdbcConnection.ConnectionLost += OdbcToadConnection_ConnectionLost;
            lock (connectionID)
                connectionID[tmpOdbcConnection] = ++idSeed;
            return tmpOdbcConnection;
		}

		protected override void DoBeforeConnect()
		{
			// Only provider types containing EXCEL do any work here. First the file is probed for
			// read access every 500 ms for up to 30 seconds; an IOException after that deadline
			// becomes an InformationException. If auto-created ranges are enabled and the file
			// exists, workbook names are then defined for each sheet's used range. Any failure in
			// that step is ignored, so connecting continues.
			DebugLogging.Debug("ODBC", "Entering OdbcToadConnection.DoBeforeConnect with {0}", ConnectOptions.Name);
			try
			{
				if (ConnectOptions.ProviderType.IndexOf("EXCEL", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					// the ODBC drivers don't gracefully resolve contention, so we make sure the file is available
					var start = DateTime.Now;
					bool available = false;
					do
					{
						try
						{
							// Opening for read with read sharing throws IOException while another
							// process holds the file with an incompatible share mode; the empty
							// using block closes the file handle again right away.
							using (File.Open(ConnectOptions.Database, FileMode.Open, FileAccess.Read, FileShare.Read)) { }
							available = true;
						}
						catch (IOException ex)
						{
							if (DateTime.Now.Subtract(start).TotalSeconds >= 30.0)
								throw new InformationException(SystemIcons.Warning, Global.GetString(typeof (OdbcToadConnection), "Failed to connect. {0}", ex.Message));
							Thread.Sleep(500); // wait half a second
						}
					} while (!available);

					var tmpExcelConnectMediator = ConnectOptions as ExcelConnectMediator;
					if (!string.IsNullOrEmpty(ConnectOptions.Database) && tmpExcelConnectMediator != null && tmpExcelConnectMediator.AutoCreateRanges)
					{
						var fi = new FileInfo(ConnectOptions.Database);
						if (fi.Exists)
						{
							bool createdRange = false;
							try
							{
								var excelEngine = new ExcelEngine();
								var excel = excelEngine.Excel;
								var workbook = excel.Workbooks.Open(fi.FullName, ExcelOpenType.Automatic);
								foreach (IWorksheet worksheet in workbook.Worksheets)
								{
									// The range name is derived from the sheet name with spaces
									// replaced by underscores. A sheet called "Q1 Sales" gives
									// "AutoRange_Q1_Sales".
									string regionName = "AutoRange_" + worksheet.Name.Replace(' ','_');
									// Makes the used range depend on cell contents rather than
									// formatting, so formatted but empty cells do not widen the
									// region.
									worksheet.UsedRangeIncludesFormatting = false;
									IRange range;
									try
									{
										range = worksheet.UsedRange;
									}
									catch (ArgumentException)
									{
										// No values were ever written to this worksheet- so skip it.
										continue;
									}
									if (!range.IsBlank)
									{
										// An existing name is reused and re-pointed, so
										// reconnecting updates the region instead of adding a
										// duplicate.
										IName name = !workbook.Names.Contains(regionName) ? workbook.Names.Add(regionName) : workbook.Names[regionName];
										name.RefersToRange = range;
										createdRange = true;
									}
								}
								// The workbook is saved on close only when at least one range was
								// set, so sheets with no data leave the file untouched.
								workbook.Close(createdRange);
								excelEngine.Dispose();
							}
                            // ReSharper disable EmptyGeneralCatchClause
							catch (Exception)
							{}
                            // ReSharper restore EmptyGeneralCatchClause
						}
					}
				}
			}
			finally
			{
				DebugLogging.Debug("ODBC", "Leaving OdbcToadConnection.DoBeforeConnect with {0}", ConnectOptions.Name);
			}
		}
		protected override void DoAfterConnect()
		{
			// The scheme definition must be loaded before anything else, because the parameter
			// marker, the terminators and the TRL builders all read it.
			schemeDefinition = Quest.Toad.Odbc.Scheme.SchemeDefinition.GetDefinition(this);
			// The first branch only asks for the server version and may show a warning;
			// checkOracleVersion swallows its own errors.
			if (OdbcDBType.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				IDbConnection connection = Db();
				try
				{
					checkOracleVersion(connection);
				}
				finally
				{
					Release(connection);
				}
			}
			else if (OdbcDBType.IndexOf("DB2", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				IDbConnection connection = Db();
				try
				{
					// Applies only to versions from 8.0 up to but not including 9.0. For example,
					// 8.2 runs the statement and 9.1 does not.
					if (Version >= new DatabaseVersion("8.0") && Version < new DatabaseVersion("9.0"))
					{
						var tmpCommand = connection.CreateCommand();
						tmpCommand.CommandText = "SET CURRENT SCHEMA DEFAULT";
						tmpCommand.ExecuteNonQuery();
					}
				}
                catch (Exception ex)
                {
                    // DB2 for i can be in a compatibility mode where some features are missing. Just warn the user.
                    if (ex.Message.Contains("4700"))
                    {
                        string msg = Global.GetString(typeof(OdbcToadConnection), "DB2 is running in compatibility mode.  Some features may be disabled.");
                        ConfirmationForm.Show(Confirmations.OK,
                                      ConfirmationButtons.OK,
                                      SystemIcons.Information,
                                      Global.ApplicationTitle,
                                      msg);
                        _extraConnectionInfo = msg;
                    }
                }
				finally
				{
					Release(connection);
				}
			}
			else if (OdbcDBType.IndexOf("EXCEL", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				var odbcConnection = (NativeOdbcConnection) Db();
				try
				{
					// The spreadsheet driver lists named regions as user tables. With none found,
					// the user is shown how to define one and the text is kept for the support
					// report.
					FastTable tables = odbcConnection.GetTables(odbcConnection.Database, NativeOdbcConnection.TableTypes.Regions);
					if (tables.Rows.Count < 1)
					{
						var fullName = new FileInfo(odbcConnection.Database);
						string errMsg = Global.GetString(typeof(OdbcToadConnection), "No user tables could be found in {0}.\n\nThis is usually because the document does not have named regions defined.\nThe Excel ODBC driver displays named regions as user tables. Worksheets are\ndisplayed as system tables with a '$' appended to the end of the name.\n\nTo create a named region in Excel, select the data you want to see in the table,\nincluding the column headers. For Excel 2003, select Insert | Name | Define... from\nthe Excel menu and enter a name for the region. For Excel 2007, you may right-click\non the data and choose 'Name a range...' .", fullName.Name);
						ConfirmationForm.Show(Confirmations.ExcelNoUserTables,
						              ConfirmationButtons.OK,
						              SystemIcons.Information,
						              Global.ApplicationTitle,
						              errMsg);
						_extraConnectionInfo = errMsg;
					}
				}
				finally
				{
					Release(odbcConnection);
				}
			}
		}

		public string OdbcDBType
		{
			// Null until the first successful OpenConnection sets it.
			get { return _odbcdbtype; }
		}

		public string[] OdbcTableTypes
		{
			get { return _odbcTableTypes; }
		}

		public bool EnableSynonyms
		{
			get
			{
				// && binds tighter than ||. The test is therefore "a SYNONYM type on a DBMS not
				// named exactly ACCESS", or "a DBMS name containing either of the two listed
				// substrings". Because it sits inside the loop, it needs the table type list to
				// exist and have at least one entry; with no table types the answer is always
				// false.
				if (_odbcTableTypes != null)
				{
					foreach (string s in _odbcTableTypes)
					{
						if (s.Trim().Equals("SYNONYM", StringComparison.InvariantCultureIgnoreCase) && _odbcdbtype.Equals("ACCESS", StringComparison.InvariantCultureIgnoreCase) == false
							|| _odbcdbtype.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
								_odbcdbtype.IndexOf("DB2", StringComparison.InvariantCultureIgnoreCase) >= 0)
							return true;
					}
				}
				return false;
			}
		}

        public override string StatementTerminator
		{
			// The value always comes from the scheme definition. The setter is intentionally
			// empty, so assignments are ignored.
			get { return schemeDefinition.StatementTerminator; }
			set {}
		}

		public override bool BatchSupported
		{
			// A batch terminator defined in the scheme definition is what marks batches as
			// supported.
			get { return schemeDefinition.BatchTerminator != null; }
		}

		public override string BatchTerminator
		{
			// Setter ignored; see StatementTerminator.
			get { return schemeDefinition.BatchTerminator; }
			set {}
		}

		public override void Cancel(IDbCommand command)
		{
			// A NotImplementedException from the driver is logged and ignored; other exceptions
			// propagate. The cancellation notice is sent either way, unless an exception
			// propagated.
			var odbcCommand = (OdbcCommand) command;
			try
			{
				// Cancel is issued on a bad Connection - just ignore the exception and maybe we will open the connection
				if (command.Connection.State != ConnectionState.Closed)
					odbcCommand.Cancel();
			}
			catch (NotImplementedException)
			{
				Debug.WriteLine("OdbcCommand.Cancel - Not Implemented.");
			}
			NotificationManager.ADOCommandCancelled(this, this, command);
		}

		#region ExplainPlan
		public override string ExplainPlanColDefs
		{
			// The four explain-plan properties return whatever the explain helper currently holds.
			get { return odbcExplain.ColumnDefinitionsXml; }
		}

		public override string ExplainPlanMetaData
		{
			get { return odbcExplain.MetaDataXml; }
		}

		public override DataTable ExplainPlanDataSet
		{
			get { return odbcExplain.RawDataTable;}
		}

		public override string ExplainPlan
		{
			get { return odbcExplain.PlanXml; }
		}

		public override string GenerateExplainPlan(string aSql, string currentSchema, object[] parameters)
		{
			 return string.Empty;
		}

		#endregion

		public override string Type
		{
			get { return "Odbc"; }
		}

		public bool ReturnExtraResultSetInfo
		{
			// This value is passed to every native connection created by CreateConnection.
			get { return ((OdbcConnectMediator)ConnectOptions).ReturnExtraResultSetInfo; }
		}

		public override string DbType
		{
			get { return "Odbc"; }
		}

		public override void SaveExplainPlan(string FileName)
		{
			// Writes a Save document. If the application has a current connection, the root's
			// content is first replaced by that connection's options XML, which may belong to a
			// different connection than this one. Then Sql, Provider, MetaData and ColDefs are
			// appended as CDATA, followed by an XPLAN element holding the plan dataset XML.
			var document = new XmlDocument();
			var saveExplainPlan = document.CreateElement("Save");
			document.AppendChild(saveExplainPlan);
			if (Global.CurrentConnection != null)
				document.DocumentElement.InnerXml = Global.CurrentConnection.ConnectOptions.Xml;
			var sqlElement = document.CreateElement("Sql");
			saveExplainPlan.AppendChild(sqlElement);
			XmlCDataSection cDataSection = document.CreateCDataSection(odbcExplain.Sql);
			sqlElement.AppendChild(cDataSection);
			var providerElement = document.CreateElement("Provider");
			saveExplainPlan.AppendChild(providerElement);
			cDataSection = document.CreateCDataSection(Type);
			providerElement.AppendChild(cDataSection);
			var metaDataElement = document.CreateElement("MetaData");
			saveExplainPlan.AppendChild(metaDataElement);
			cDataSection = document.CreateCDataSection(ExplainPlanMetaData);
			metaDataElement.AppendChild(cDataSection);
			var colDefs = document.CreateElement("ColDefs");
			saveExplainPlan.AppendChild(colDefs);
			cDataSection = document.CreateCDataSection(ExplainPlanColDefs);
			colDefs.AppendChild(cDataSection);
			var element = document.CreateElement("XPLAN");
			var datasetXML = new XmlDocument();
			// Loading the plan text into its own XmlDocument makes malformed text throw before
			// anything is written to the file.
			datasetXML.InnerXml = odbcExplain.DataSetAsExplainXML;
			element.InnerXml = datasetXML.OuterXml;
			saveExplainPlan.AppendChild(element);
			document.Save(FileName);
		}

		/// <summary>
		/// Loads an Explain Plan saved via the NativeCommand "saveExplainPlan"
		/// </summary>
		/// <param name="plan"></param>
		public override void LoadExplainPlan(string plan)
		{
		}

		public override bool CanExplain()
		{
			// Whether explain is possible is decided entirely by the explain helper for this
			// connection.
			return OdbcExplain.CanExplain(this);
		}

		protected override MethodBase GetCustomParseSupport(Type type)
		{
			// Looks for a public static Parse(string) first, then a public constructor taking one
			// string. The finally block stores whichever result was found, including null, so each
			// type is reflected on only once.
			if (parseSupport.ContainsKey(type))
				return parseSupport[type] as MethodBase;

            MethodBase mb = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
			try
			{
                if (mb != null)
                    return mb;
                mb = type.GetConstructor(new Type[] { typeof(string) });
                return mb;
            }
			finally
			{
				parseSupport[type] = mb;
			}
		}

		#region Grid
		/// <summary>
		/// Get a RepositoryItem to handle the requested DbType
		/// </summary>
		/// <param name="parameter"></param>
		/// <param name="repository"></param>
		/// <returns></returns>
		public override RepositoryItem GetRepositoryItem(IDataParameter parameter, PersistentRepository repository)
		{
            // Only DateTime parameters get the customised date editor; all other parameters use
            // the base repository item.
            if (parameter.DbType.Equals(System.Data.DbType.DateTime))
            {
                var dateType = GetRepositoryItemForType(typeof(DateTime));
                return dateType ?? base.GetRepositoryItem(parameter, repository);
            }
			return base.GetRepositoryItem(parameter, repository);
		}

		/// <summary>
		/// Get a RepositoryItem to handle the requested type
		/// </summary>
		/// <param name="type"></param>
		/// <param name="repository"></param>
		/// <returns></returns>
		public override RepositoryItem GetRepositoryItem(FastColumn type, PersistentRepository repository)
		{
		    // Columns of type DateTime, OdbcDate or OdbcTime get customised editors; every other
		    // column type falls back to the base item.
		    var repositoryItem = GetRepositoryItemForType(type.DataType);
            return repositoryItem ?? base.GetRepositoryItem(type, repository);
		}

		private RepositoryItem GetRepositoryItemForType(Type type)
		{
			// A new editor is created on every call. Only three types are handled; all others
			// return null, so callers fall back to the base item.
			if (type == typeof(DateTime))
			{
				var dateEdit = new RepositoryItemDateEdit();
                GridSettings.Instance.SetDateTimeRepository(dateEdit);
                // Lets the date drop-down edit the time portion as well as the date.
                dateEdit.VistaDisplayMode = DefaultBoolean.True;
                dateEdit.VistaEditTime = DefaultBoolean.True;
				return dateEdit;
			}
			if (type == typeof(OdbcDate))
			{
				var dateEdit = new RepositoryItemDateEdit();
				// The parse handler and the grid's date format setting are applied so that edited
				// text is turned back into the ODBC date type.
				dateEdit.ParseEditValue += dateEdit_ParseEditValue;
				dateEdit.DisplayFormat.FormatString = GridSettings.Instance.DateFormat;
				dateEdit.EditFormat.FormatString = GridSettings.Instance.DateFormat;

                GridSettings.Instance.SetDateTimeFormat(dateEdit.EditFormat);
                GridSettings.Instance.SetDateTimeFormat(dateEdit.DisplayFormat);
				return dateEdit;
			}
			if (type == typeof(OdbcTime))
			{
				var timeEdit = new RepositoryItemTimeEdit();
				// The time editor follows the same pattern as the ODBC date editor, using the
				// grid's time format with a DateTime format type.
				timeEdit.ParseEditValue += timeEdit_ParseEditValue;
				timeEdit.DisplayFormat.FormatType = FormatType.DateTime;
				timeEdit.DisplayFormat.FormatString = GridSettings.Instance.TimeFormat;
				timeEdit.EditFormat.FormatString = GridSettings.Instance.TimeFormat;

                GridSettings.Instance.SetDateTimeFormat(timeEdit.EditFormat);
                GridSettings.Instance.SetDateTimeFormat(timeEdit.DisplayFormat);
                return timeEdit;
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Create a user-defined FastCloumn based on the column given
		/// </summary>
		/// <param name="reader">an odbc reader</param>
		/// <param name="schemaRow">row from GetSchemaTable</param>
		/// <param name="columnIndex">index of the column</param>
		protected override FastColumn CreateTableColumn(IDataReader reader, DataRow schemaRow, int columnIndex, FastReadOptions options)
		{
			// Uses ProviderSpecificDataType when the schema table has it, otherwise ProviderType.
			// The "as Type" cast yields null for anything that is not a Type. OdbcDate and
			// OdbcTime columns are typed directly and tagged ODBCDATE or ODBCTIME. All other
			// columns come from the base class and are tagged with the reader's type name in upper
			// case, for example "varchar" becomes "VARCHAR".
			var type= (schemaRow.Table.Columns.Contains("ProviderSpecificDataType") ? schemaRow["ProviderSpecificDataType"] : schemaRow["ProviderType"]) as Type;
			FastColumn column = null;
			string nativeColType = string.Empty;

			if (type == typeof (OdbcDate))
			{
				column = new FastColumn((string)schemaRow["ColumnName"], typeof(OdbcDate));
				nativeColType = "ODBCDATE";
			}
			else if(type == typeof(OdbcTime))
			{
			    column = new FastColumn((string)schemaRow["ColumnName"], typeof(OdbcTime));
			    nativeColType = "ODBCTIME";
			}
			if (String.IsNullOrEmpty(nativeColType))
			    nativeColType = reader.GetDataTypeName(columnIndex).ToUpper();
			if (column == null)
				column = base.CreateTableColumn(reader, schemaRow, columnIndex, options);
			column.ExtendedProperties["NativeDataType"] = nativeColType;
			return column;
		}

		public override IDataParameter[] GetRunParameters(ITrl procedure)
		{
			throw new BaseException("The method or operation is not implemented.");
		}

		public override string GetRunBlock(ITrl procedure, IDataParameter[] parameters)
		{
			throw new BaseException("The method or operation is not implemented.");
		}

		protected override void CloseConnection(IDbConnection connection)
		{
			// The base close runs first, then the id entry is dropped, so ConnectionIdentifier
			// returns null for this connection afterwards.
			base.CloseConnection(connection);
			lock (connectionID)
			{
				// remove the connection from the collection
				if (connectionID.ContainsKey(connection))
					connectionID.Remove(connection);
			}
		}

		public override IDataParameter CloneParameter(IDataParameter parameter)
		{
			var parm = (OdbcParameter)parameter;
			// The new parameter gets the name, type, size, direction, nullability, precision,
			// scale, source column, source version and value of the original.
			return new OdbcParameter(parm.ParameterName, parm.OdbcType, parm.Size,
									 parm.Direction, parm.IsNullable, parm.Precision, parm.Scale,
									 parm.SourceColumn, parm.SourceVersion, parm.Value);
		}

		public OdbcParameterCollection ObtainParameters(string schema, string procedureName)
		{
			var parameters = new OdbcParameterCollection();
			FastTable infoSchema;
			// The borrowed connection is released before the rows are read, so only the returned
			// table is used in the loop.
			var odbcConnection = (NativeOdbcConnection) Db(ConnectionType.Default);
			try
			{
				infoSchema = odbcConnection.GetProcedureColumns(schema, procedureName);
			}
			finally
			{
				Release(odbcConnection);
			}
			int i = 0;
			foreach (FastRow schemaRow in infoSchema.Rows)
			{
				// Only rows whose COLUMN_TYPE_NAME is "Input" become parameters. The type comes
				// from TYPE_NAME, or VARCHAR when that is null.
				if (schemaRow["COLUMN_TYPE_NAME"] != null && schemaRow["COLUMN_TYPE_NAME"].ToString().Equals("Input", StringComparison.InvariantCultureIgnoreCase))
				{
                    OdbcParameter newParameter;
					if (schemaRow["TYPE_NAME"] != null)
					{
                        newParameter = (OdbcParameter)CreateParameter(schemaRow["TYPE_NAME"].ToString(), null);
					}
					else
					{
						newParameter = (OdbcParameter) CreateParameter("VARCHAR", null);
					}
					string tempName = schemaRow["COLUMN_NAME"].ToString();
					// Empty or "\0" names get a generated name from the input counter. The counter
					// advances for every input row, named or not, so an unnamed third input
					// becomes "Parameter2".
					if (String.IsNullOrEmpty(tempName) || tempName.Equals("\0"))
						tempName = "Parameter" + i;
					newParameter.ParameterName = tempName;
					newParameter.Direction = ParameterDirection.Input;
					parameters.Add(newParameter);
					i++;
				}
			}
			return parameters;
		}

		#region File Based Data Sources

		/// <summary>
		/// Check if specific ODBC driver is installed.
		/// </summary>
		/// <returns></returns>
		public override bool IsODBCDriverInstalled()
		{
			return true;
		}

		/// <summary>
		/// Returns the ODBC string to use for this connection. It should not have the name substituted.
		/// </summary>
		/// <param name="schema"></param>
		/// <param name="includePassword">Flag to tell whether or not to add in the password</param>
		/// <returns></returns>
		public override string GetODBCString(string schema, IncludePasswordEnum includePassword)
		{
			// When queries must run against a copied spreadsheet, the connect string points at the
			// copy. GetCopyOdbcString throws if no copy exists yet. In escape mode the string is
			// wrapped as {{Odbc("<connect string>,<password>")}}, with the doubled braces written
			// literally.
			if (NeedCopy)
			{
				string orig = GetCopyOdbcString(schema, includePassword);
				if (includePassword == IncludePasswordEnum.EscapePassword)
				{
					var tmpBuilder = new StringBuilder("{{Odbc(\"");
					tmpBuilder.Append(orig);
					tmpBuilder.Append(",");
					tmpBuilder.Append(ConnectOptions.Password);
					tmpBuilder.Append("\")}}");
					orig = tmpBuilder.ToString();
				}
				return orig;
			}
			string result;
			// For the two listed DBMS name groups, the Database key of the built string is
			// replaced by the requested schema. For all other sources the key is left as the
			// provider produced it.
			bool limitDatabase = OdbcDBType.IndexOf("SQL Server", StringComparison.InvariantCultureIgnoreCase) >= 0 || OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0;
			switch (includePassword)
			{
				// Mask mode replaces a non-empty password with XXX. Include mode starts from the
				// live connect string. Unlisted values fall through to exclude mode with the
				// password set to null. Escape mode puts a {0} placeholder into the connect string
				// and appends the options password inside the wrapper.
				case IncludePasswordEnum.MaskPassword:
					var maskedMediator = ConnectMediator.CreateInstance(ConnectOptions);
					if (!string.IsNullOrEmpty(maskedMediator.Password))
						maskedMediator.Password = "XXX";
					var maskedBuilder = new System.Data.Odbc.OdbcConnectionStringBuilder(Provider.ConnectString(maskedMediator));
					if (limitDatabase)
						maskedBuilder["Database"] = schema;
					result = maskedBuilder.ToString();
					break;
				case IncludePasswordEnum.Include:
					var fullBuilder = new System.Data.Odbc.OdbcConnectionStringBuilder(ConnectString);
					if (limitDatabase)
						fullBuilder["Database"] = schema;
					result = fullBuilder.ToString();
					break;
				default:
				case IncludePasswordEnum.ExcludePassword:
					var noPasswordMediator = ConnectMediator.CreateInstance(ConnectOptions);
					noPasswordMediator.Password = null;
					var noPasswordBuilder = new System.Data.Odbc.OdbcConnectionStringBuilder(Provider.ConnectString(noPasswordMediator));
					if (limitDatabase)
						noPasswordBuilder["Database"] = schema;
					result = noPasswordBuilder.ToString();
					break;
				case IncludePasswordEnum.EscapePassword:
					var escapedMediator = ConnectMediator.CreateInstance(ConnectOptions);
					escapedMediator.Password = "{0}";
					var escapedBuilder = new System.Data.Odbc.OdbcConnectionStringBuilder(Provider.ConnectString(escapedMediator));
					if (limitDatabase)
						escapedBuilder["Database"] = schema;
					var odbcString = new StringBuilder("{{Odbc(\"");
					odbcString.Append(escapedBuilder.ToString());
					odbcString.Append(",");
					odbcString.Append(ConnectOptions.Password);
					odbcString.Append("\")}}");
					result = odbcString.ToString();
					break;
			}
			return result;
		}
		#endregion
		
		#region VersionCheck
		/// <summary>
		/// Any failure while reading or parsing the version is only logged, so it never stops the
		/// connection from opening.
		/// </summary>
		private static void checkOracleVersion(IDbConnection connection)
		{
			try
			{
				string sVersion = getOracleVersion(connection);
				if (!String.IsNullOrEmpty(sVersion)) 
				{
					var version = new DatabaseVersion(sVersion);
					checkOracleVersionAndWarn(version);
				}
			}
			catch(Exception e)
			{
				Debug.WriteLine(e.Message);
			}
		}

		private static string getOracleVersion(IDbConnection connection)
		{
			try
			{
				var command = connection.CreateCommand();
				// Calls the version procedure with two output parameters and returns the value of
				// the first one.
				command.CommandText = "CALL DBMS_UTILITY.DB_VERSION(?, ?)";
				command.CommandType = CommandType.StoredProcedure;

				var nameParm = command.CreateParameter();
				nameParm.DbType = System.Data.DbType.AnsiString;
				nameParm.Size = 1000;  // Has to be, or will erro: "Index and length does not specify a valid memory..."
				nameParm.Direction = ParameterDirection.Output;
				command.Parameters.Add(nameParm);
				var verParm = command.CreateParameter();
				verParm.DbType = System.Data.DbType.AnsiString;
				verParm.Size = 1000; // Has to be, or will erro: "Index and length does not specify a valid memory..."
				verParm.Direction = ParameterDirection.Output;
				command.Parameters.Add(verParm);

				command.ExecuteNonQuery();

				return nameParm.Value.ToString();
			}
			catch(Exception e)
			{
				// Any other failure is rethrown to checkOracleVersion, which logs it.
				if (e.Message.Contains("ORA-00900"))
				{
					// The procedure does not exist, so assume 7.3.4.
					return "7.3.4";
				}
				throw;
			}
		}

		private static void checkOracleVersionAndWarn(DatabaseVersion version)
		{
			// The dialog appears only when the major version is below 9. For example, "8.1.7" has
			// major 8 and shows it with the version filled in; "9.2" does not.
			string message = Global.GetString(typeof(OdbcToadConnection), "Toad supports Oracle version 9i or later. You are connecting to Oracle version {0}. Some features may not function properly or may result in errors.");
			if(version.Major < 9)
			{
				ConfirmationForm.Show(Confirmations.ShowRedShield,
					ConfirmationButtons.OK,
					Global.ApplicationTitle,
					String.Format(message, version),
					Global.GetString(typeof(OdbcToadConnection), "Don't show dialog in future"));
			}
		}

		#endregion

        protected override IDbCommand GetFullInsertCommand(object commandBuilder)
        {
            var cb = (OdbcCommandBuilder) commandBuilder;
            // The insert command comes straight from the ODBC command builder, which must have
            // been created by CommandBuilder.
            return cb.GetInsertCommand();
        }

        public override IDbCommand GetDeleteCommand(DataTable changes, object commandBuilder)
        {
            var cb = (OdbcCommandBuilder)commandBuilder;
            // The delete command likewise comes straight from the builder; the changes table is
            // not used.
            return cb.GetDeleteCommand();
        }

        public override IDbCommand GetUpdateCommand(DataTable changes, object commandBuilder)
        {
            var cb = (OdbcCommandBuilder)commandBuilder;
            try
            {
                // new command will take into account the primary keys.
                // does not affect the DataAdapter
                var updateMethod = typeof (OdbcCommandBuilder).GetMethod("GetUpdateCommand", BindingFlags.NonPublic | BindingFlags.Instance);
                if (updateMethod != null && changes.Rows.Count > 0)
                    return (IDbCommand) updateMethod.Invoke(cb, new object[] {changes.Rows[0], false});
            }
            catch (Exception e)
            {
                Debug.WriteLine("Error calling private GetUpdateCommand");
                Debug.WriteLine(e.Message);
            }
            return cb.GetUpdateCommand();
        }

        // override base class because odbc parameter can enforce type restrictions
        public override void AssignParameterValue(IDataParameter param, object val)
        {
            // DBNull.Value is not considered (val==null), so check for that too
            INullable nullableVal = val as INullable;
            // Null, DBNull and any INullable reporting IsNull (for example an empty SqlInt32) are
            // all treated as null.
            bool isDBNull = (val == null) || (val is DBNull) || (nullableVal != null && nullableVal.IsNull);
            var odbcParam = (OdbcParameter) param;

            // Parameters flagged with SourceColumnNullMapping are the builder's null-check flags.
            // They are forced to Int32, with 1 for a null source value and DBNull otherwise.
            if (odbcParam.SourceColumnNullMapping)
            {
                // must be an integer w/ value 1 for null
                odbcParam.DbType = System.Data.DbType.Int32;

                if (isDBNull)
                    odbcParam.Value = 1;
                else
                    odbcParam.Value = DBNull.Value;

            } 
            else
            {
                // normal behavior -- might throw invalid cast exception

                if (isDBNull)
                    odbcParam.Value = DBNull.Value;
                else
                {
                    // ODBC date and time values are sent as Object with their own value. The base
                    // assignment then still runs with the same value.
                    if (val is OdbcDate || val is OdbcTime)
                    {
                        odbcParam.DbType = System.Data.DbType.Object;
                        odbcParam.Value = val;
                    }
                    base.AssignParameterValue(param, val);
                }
            }
        }
        public override string GetCommandDisplayText(string commandText, bool maskPassword)
        {
            // replace all "opendatasource..." strings
            var regex = new Regex(@"(?<odbc>ODBC;(DRIVER|DSN).*?PWD=)(?<pwd>[^\W]*)");
            var sb = new StringBuilder();
            if (commandText != null && commandText.Length > 0)
            {
                Shell.Init(0);
                var shell = new Shell(Language.BASIC);
                shell.SetParseInfoVersion(ParseInfoVersion.VERSION200904);
                shell.MySqlAnsiQuotes = true;
                sb.Append(commandText);
                // Only SELECT chunks that can be parsed are inspected. Their qualified table
                // references are rewritten with the mask or decrypt evaluator.
                // StringBuilder.Replace changes every occurrence of that reference text in the
                // whole command, not just this chunk's copy. Each chunk is disposed after use.
                foreach (Chunk c in shell.Chunks(commandText))
                {
                    if (c.ChunkType == ChunkTypes.SelectStatement && c.CanBeParsed)
                    {
                        XmlDocument chunkDoc = c.ParseInfo();
                        XmlNodeList exprs = chunkDoc.SelectNodes(@"/PARSEINFO/CHUNK/SELECT/EXPR//TABLE_REF_LIST//TABLE_REF");
                        foreach (XmlElement expr in exprs)
                        {
                            foreach (XmlElement elementChild in expr.ChildNodes)
                            {
                                if (elementChild.Name == "QNAME")
                                {
                                    string orig = elementChild.GetAttribute("value");
                                    var replaceFunction = maskPassword ? new MatchEvaluator(MaskPassword) : new MatchEvaluator(DecryptPassword);
                                    string replacement = regex.Replace(orig, replaceFunction);
                                    sb.Replace(orig, replacement);
                                }
                            }
                        }
                    }
                    c.Dispose();
                }
            }
            return sb.ToString();
        }

        private string MaskPassword(Match match)
        {
            // apply simple password masking
            string encpwd = match.Groups["pwd"].Value;
            string pwd;
            try
            {
                pwd = Encryption.Decrypt(encpwd);
            }
            catch (System.FormatException)
            {
                pwd = encpwd;
            }
            if (pwd == null) pwd = encpwd;
            return match.Groups["odbc"].Value + "".PadRight(pwd.Length, '\x25CF');
        }

        private string DecryptPassword(Match match)
        {
            // The same decryption fallback as MaskPassword is used, but the password is returned
            // in clear after the captured prefix.
            string encpwd = match.Groups["pwd"].Value;
            string pwd;
            try
            {
                pwd = Encryption.Decrypt(encpwd);
            }
            catch (System.FormatException)
            {
                pwd = encpwd;
            }
            if (pwd == null) pwd = encpwd;
            return match.Groups["odbc"].Value + pwd;
        }

        /// <summary>
        /// When LOBs are not read, byte[] columns are never fetched and stay null in the row.
        /// Values whose type differs from the column type go through Convert.ChangeType first, then
        /// through the column type's static Parse(string) on the value's text. If both fail, the
        /// cell becomes null rather than failing the row.
        /// </summary>
        public override void ReadRow(IDataReader reader, FastTable datatable, FastReadOptions options, ToadDataAdapter.PrePostProcessHandler prePostProcessHandler)
        {

            // The array is sized from the table's columns, but both loops run to
            // reader.FieldCount, so the table needs at least as many columns as the reader.
            // Skipped byte[] entries stay null.
            var rValues = new object[datatable.Columns.Count];

            if (options.ReadLobs)
                reader.GetValues(rValues);
            else
            {
                // prevent executing streams
                for (int j = 0; j < reader.FieldCount; j++)
                {
                    if (datatable.Columns[j].DataType != typeof(byte[]))
                        rValues[j] = reader.GetValue(j);
                }
            }
            for (int vi = 0; vi < reader.FieldCount; ++vi)
            {
                var value = rValues[vi];
                var column = datatable.Columns[vi];
                // Nulls, DBNull and values already of the column's type are kept as they are.
                if (value == null || value is DBNull || column.DataType.IsInstanceOfType(value))
                    continue;
                try
                {
                    // if native converter is available, attempt to use that
                    if (value is IConvertible)
                    {
                        // For example, an Int64 of 5 for an Int32 column becomes Int32 5. If
                        // ChangeType throws, for instance on overflow, the code goes on to the
                        // Parse attempt.
                        rValues[vi] = Convert.ChangeType(value, column.DataType);
                        continue;
                    }
                }
                catch { }
                try
                {
                    // try reading the column type's Parse(string) static method
                    MethodInfo mi = column.DataType.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                    // For example, a Decimal column receiving a value that is not IConvertible
                    // uses decimal.Parse on the value's ToString() text.
                    if (mi != null)
                        rValues[vi] = mi.Invoke(null, new[] { value.ToString() });
                    else
                        rValues[vi] = null;
                }
                catch
                {
                    rValues[vi] = null;
                }
            }
            if (prePostProcessHandler != null)
            {
                var args = new ToadDataAdapter.PrePostProcessArgs(rValues, datatable);
                prePostProcessHandler(datatable, args);
                // The handler may replace the row through args.Data or drop it by setting Data to
                // null. A replacement is cast to object[] before being added.
                if (args.Data == null)
                {
                    return;
                }
                datatable.AddRowAccepted(args.Data as object[]);
            }
            else datatable.AddRowAccepted(rValues);
        }

        public override bool SupportInsertUsingBindings
        {
            get
            {
                // Insert statements use literal values instead of bindings for the listed DBMS
                // names and for any name starting with "AS".
                if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    OdbcDBType.StartsWith("AS", StringComparison.InvariantCultureIgnoreCase) ||
                    OdbcDBType.IndexOf("TERADATA", StringComparison.InvariantCultureIgnoreCase) >= 0
                    )
                    return false;
                return true;
            }
        }

        public override bool GenerateInsertValues(object row, StringBuilder builder, Quest.Toad.Trl.TrlCollection trlColumns)
        {
            // Values for one DataRow or FastRow are built in a separate buffer and copied to the
            // caller's builder only when every column succeeds. Any exception, including a row
            // that is neither kind, returns false with the builder untouched.
            var valuesBuilder = new StringBuilder(2000);
            bool first = true;
            var dataRow = row as DataRow;
            var fastRow = row as FastRow;
            string separator = ",";
            // oracle style quotes, single quotes doubled
            string oracleQuote = Scheme.Quote(this, "{0}", false);
            string quoteEscape = oracleQuote.Length > 4 ? oracleQuote[4].ToString() : null;

            try
            {
                int cnt = dataRow != null ? dataRow.Table.Columns.Count : fastRow.Table.Columns.Count;
                for (int i = 0; i < cnt; i++)
                {
                    FastColumn column = dataRow != null ? new FastColumn(dataRow.Table.Columns[i]) : fastRow.Table.Columns[i];
                    // Columns carrying an "Exclude" or "skip" extended property add no value and
                    // no separator.
                    if (!column.ExtendedProperties.ContainsKey("Exclude") && !column.ExtendedProperties.ContainsKey("skip"))
                    {
                        object val = dataRow != null ? dataRow[i] : fastRow[i];
                        // Column TRLs are matched by position. A missing or shorter TRL list gives
                        // null, and formatting then depends on the value's runtime type alone.
                        var colTrl = (trlColumns != null && i < trlColumns.Count) ?
                                trlColumns[i] as Quest.Toad.Trl.ITrlDatatype : null;
                        if (first) first = false; else valuesBuilder.Append(separator);
                        string decNum;
                        // Values that TryDecimalNumber accepts are written unquoted, using the
                        // en-US number format passed in, so the decimal separator is always a
                        // period.
                        if (TryDecimalNumber(val, out decNum, new System.Globalization.CultureInfo("en-US").NumberFormat))
                        {
                            valuesBuilder.Append(decNum);
                        }
                        else
                        {
                            GenerateColumnInsertValue(val, valuesBuilder, colTrl, oracleQuote, quoteEscape);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            builder.Append(valuesBuilder.ToString()); // Only append when successful
            return true;
        }

        private void GenerateColumnInsertValue(object value, StringBuilder builder, Quest.Toad.Trl.ITrlDatatype columnTrl,
                                                                                string quotes, string doubleThese)
        {
            // Branches are tested in order: null-like values, time values, date values, strings,
            // byte arrays, then the base literal conversion. A TIME column therefore takes the
            // time branch even if the value is a DateTime.
            if (value is DBNull || value == null || (value is INullable && ((INullable)value).IsNull))
            {
                builder.Append("null");
                return;
            }

            #region TimeSpan/intervals and time values
            if (value is TimeSpan ||
                (columnTrl != null && columnTrl.Datatype.Equals("TIME", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Big difference between odbc 2.5 and odbc 3.8. define option...
                string sVal = TimeSpan.Zero.ToString(); // Default without decimal points
                // Get nanoseconds into varchar -- "HH:mm:ss"
                if (value is TimeSpan)
                {
                    var ts = (TimeSpan)value;
                    sVal = ts.ToString(); // @@"hh:mm:ss.ffffff";
                }
                else if (value is DateTime)
                {
                    DateTime dt = (DateTime)value;
                    TimeSpan ts = dt.TimeOfDay;
                    sVal = ts.ToString();
                }

                // Unlike the IndexOf tests elsewhere, the case compares the whole DBMS name,
                // case-sensitively. For example, a TimeSpan of 1 h 30 min gives CAST('01:30:00' as
                // TIME(0)) for that name and '01:30:00' for all others.
                switch (OdbcDBType) // This one time culture is different then term "Date & Time" - so we need it in a switch statement
                {
                    case "Teradata":
                        builder.AppendFormat("CAST('{0}' as TIME(0))", sVal);
                        break;
                    default:
                        builder.AppendFormat("'{0}'", sVal);
                        break;
                }
            }
            #endregion
            #region DateTime values
            else if (value is DateTime ||
                (columnTrl != null && columnTrl.Datatype.Equals("DATE", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Big difference between odbc 2.5 and odbc 3.8. define option...
                DateTime dt = DateTime.Now;
                // A non-DateTime value in a DATE column is parsed from its text. If parsing fails,
                // TryParse leaves dt at DateTime.MinValue.
                if (value is DateTime)
                {
                    dt = (DateTime)value;
                }
                else
                {
                    DateTime.TryParse(value.ToString(), out dt);
                }
                if (columnTrl != null)
                {
                    string dataType = columnTrl.Datatype.ToUpper();
                    switch (dataType)
                    {
                        case "DATETIME YEAR TO DAY":
                        case "DATE":
                            // The date is written in yyyy-MM-dd form inside a CAST for one DBMS,
                            // in MM/dd/yyyy form inside the quote template for another, and in
                            // yyyy-MM-dd form inside the template for all others.
                            if (OdbcDBType.IndexOf("Teradata", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                builder.AppendFormat("CAST('{0}' as DATE)", dt.ToString("yyyy-MM-dd"));
                            else if (OdbcDBType.IndexOf("Informix", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                builder.AppendFormat(quotes, dt.ToString("MM/dd/yyyy"));
                            else
                                builder.AppendFormat(quotes, dt.ToString("yyyy-MM-dd"));
                            break;
                        case "DATETIME":
                        case "DATETIME YEAR TO SECOND":
                        case "TIMESTAMP":
                            if (OdbcDBType.IndexOf("Teradata", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                builder.AppendFormat("CAST('{0}' as TIMESTAMP(0))", dt.ToString("u").TrimEnd(new[] { 'z', 'Z' })); // remove indicator
                            else
                                builder.AppendFormat(quotes, ((DateTime)value).ToString("u").TrimEnd(new[] { 'z', 'Z' })); // remove indicator
                            break;
                        case "DATETIME HOUR TO SECOND":
                            builder.AppendFormat(quotes, ((DateTime)value).TimeOfDay.ToString());
                            break;
                        default:
                            builder.AppendFormat(quotes, ((DateTime)value).ToString("u").TrimEnd(new[] { 'z', 'Z' })); // remove indicator
                            break;
                    }
                }
                else
                {
                    builder.AppendFormat(quotes, ((DateTime)value).ToString("u").TrimEnd(new[] { 'z', 'Z' })); // remove indicator)
                }
            }
            #endregion
            #region String + nullable String
            else if (value is string)
            {
                string sVal = value.ToString();
                // Each quote character is doubled wherever it appears. With an apostrophe
                // template, it's becomes it''s before being placed in the template.
                if (doubleThese != null && sVal.IndexOfAny(doubleThese.ToCharArray()) != -1)
                {
                    foreach (Char c in doubleThese)
                    {
                        var sep = String.Concat(c, c);
                        // We specified a double quote/single quote for SQL Server or Oracle, so double the quote (") or (') One at a time
                        sVal = sVal.Replace(c.ToString(), sep);
                    }
                }

                builder.AppendFormat(quotes, sVal);

            }
            #endregion
            else if (value is byte[])
            {
                // Binary contents are never written into the statement; the column is inserted as
                // null.
                builder.Append("null");
            }
            else // Used in the base class, thus very basic format handling - Errors caught in caller.
            {
                bool quote;
                string literal;
                // The base conversion decides whether the literal needs single quotes. A value it
                // cannot convert is written with ToString() as it is.
                if (ValueToSQLLiteral(value, out quote, out literal, false))
                {
                    if (quote)
                        builder.AppendFormat("'{0}'", literal);
                    else
                        builder.Append(literal);
                }
                else
                    builder.Append(value.ToString());
            }

        }


        public override bool TryDateTimeColumnValue(object value, out string dateTimeString, Quest.Toad.Trl.ITrlDatatype columnTrl,
                                                    string formatString, bool useCurrentCulture)
        {
            // Null and DBNull succeed with a null string. An INullable reporting IsNull returns
            // false. The default format is "u".
            dateTimeString = null;
            if (value == null || value.GetType() == typeof(DBNull) || value == DBNull.Value)
            {
                return true;
            }
            if (string.IsNullOrEmpty(formatString)) formatString = "u";

            if (value is DBNull || value == null || (value is INullable && ((INullable) value).IsNull))
            {
                return false;
            }

            #region TimeSpan/intervals and time values
            // Time values, or any value in a TIME column, are returned as TimeSpan text without
            // quotes or casts.
            if (value is TimeSpan || (columnTrl != null && columnTrl.Datatype.Equals("TIME", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Big difference between odbc 2.5 and odbc 3.8. define option...
                string sVal = TimeSpan.Zero.ToString(); // Default without decimal points
                // Get nanoseconds into varchar -- "HH:mm:ss"
                if (value is TimeSpan)
                {
                    var ts = (TimeSpan)value;
                    sVal = ts.ToString(); // @@"hh:mm:ss.ffffff";
                }
                else if (value is DateTime)
                {
                    DateTime dt = (DateTime)value;
                    TimeSpan ts = dt.TimeOfDay;
                    sVal = ts.ToString();
                }

                dateTimeString = sVal;
                return true;
            }
            #endregion
            #region DateTime values
            else if (value is DateTime || (columnTrl != null && columnTrl.Datatype.Equals("DATE", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Big difference between odbc 2.5 and odbc 3.8. define option...
                DateTime dt = DateTime.Now;
                // DATE and DATETIME YEAR TO DAY use yyyy-MM-dd, or the culture's short date
                // pattern through the base class. Timestamp types use the format string, or the
                // culture's full pattern. The trailing Z from "u" is trimmed. Any value that is
                // not a date or time returns false.
                if (value is DateTime)
                {
                    dt = (DateTime)value;
                }
                else
                {
                    DateTime.TryParse(value.ToString(), out dt);
                }
                if (columnTrl != null)
                {
                    string dataType = columnTrl.Datatype.ToUpper();
                    switch (dataType)
                    {
                        case "DATETIME YEAR TO DAY":
                        case "DATE":
                            if (useCurrentCulture)
                                base.TryDateTimeColumnValue(value, out dateTimeString, columnTrl, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, useCurrentCulture);
                            else
                                dateTimeString = dt.ToString("yyyy-MM-dd");
                            break;
                        case "DATETIME":
						case "DATETIME YEAR TO SECOND":
						case "TIMESTAMP":
                            if (useCurrentCulture)
                                base.TryDateTimeColumnValue(value, out dateTimeString, columnTrl, CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern, useCurrentCulture);
                            else
                                dateTimeString = ((DateTime)value).ToString(formatString).TrimEnd(new[] { 'z', 'Z' }); // remove indicator
                            break;
                        case "DATETIME HOUR TO SECOND":
                            dateTimeString = ((DateTime)value).TimeOfDay.ToString();
                            break;
                        default:
                            if (useCurrentCulture)
                                base.TryDateTimeColumnValue(value, out dateTimeString, columnTrl, formatString, useCurrentCulture);
                            else
                                dateTimeString = ((DateTime)value).ToString(formatString).TrimEnd(new[] { 'z', 'Z' });
                            break;
                    }
                }
                else
                {
                    if (useCurrentCulture)
                        base.TryDateTimeColumnValue(dt, out dateTimeString, columnTrl, formatString, useCurrentCulture);
                    else
                        dateTimeString = dt.ToString(formatString).TrimEnd(new[] { 'z', 'Z' }); // remove indicator)
                }
                return true;
            }
            #endregion
            return false;
        }

        public override void SpecialExecute(SpecialExecuteContext context)
        {
            // On a heterogeneous connection, UPDATE, DELETE and INSERT are rejected. A SELECT is
            // rewritten by AccessCrossQuery, marked complete and may be redirected to the
            // connection of an Access or Excel object. On other connections, any statement that is
            // not CREATE, DROP, ALTER or SELECT clears the copy-current flag, so the next cross
            // query refreshes the spreadsheet copy. The base class always runs afterwards.
            if (Capabilities.Heterogeneous)
            {
                Connection connection;
                switch (context.Chunk.ChunkType)
                {
                    case ChunkTypes.UpdateStatement:
                    case ChunkTypes.DeleteStatement:
                    case ChunkTypes.InsertStatement:
                        throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "Insert, delete & insert statement not supported on cross query connection"), null, this, context.DbConnection, null);
                    case ChunkTypes.SelectStatement:
                        context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Complete;
                        context.SetSql(new AccessCrossQuery(this).MapStatement(context.Chunk, out connection));
                        if(connection != null)
                        {
                            context.Connection = connection;
                        }
                        break;
               }
           }
            else
            {
                switch (context.Chunk.ChunkType)
                {
                     case ChunkTypes.CreateStatement:
                     case ChunkTypes.DropStatement:
                     case ChunkTypes.AlterStatement:
                     case ChunkTypes.SelectStatement:
                         break;
                     default:
                         current = false;
                         break;
                }
            }
            base.SpecialExecute(context);
        }

        /// <summary>
        /// Set by a successful CreateCopy and cleared by SpecialExecute.
        /// </summary>
        private bool current;
        public bool CopyCurrent
        {
            // Also reports true when the source needs no copy, so cross queries never try to copy
            // a non-spreadsheet source.
            get { return current || !NeedCopy; }
        }

        public bool NeedCopy
        {
            get
            {
                // A copy is needed for spreadsheet connections whose file ends in .xlsx, compared
                // ignoring case, or which are not read-only.
                var excelConnectMediator = ConnectOptions as ExcelConnectMediator;
                return excelConnectMediator != null &&
                    (DefaultSchema.EndsWith(".xlsx", StringComparison.CurrentCultureIgnoreCase) || !excelConnectMediator.ReadOnly);
            }
        }

        private string CopyFilename
        {
            get
            {
                // The temp folder under the application's local data is created on demand. The
                // copy name is the encoded hash of the source path plus its original extension, so
                // a given source always maps to the same copy path, for example <hash>.xlsx.
                var path = Path.Combine(Global.ApplicationLocalData, "temp");
                if(!Directory.Exists(path)) Directory.CreateDirectory(path);
                string defaultSchema = DefaultSchema;
                return Path.Combine(path, Global.EncodedHash(defaultSchema) + Path.GetExtension(defaultSchema));
            }
        }

        public string CreateCopy()
        {
            // Every connection is locked and closed so the file can be copied, and any old copy is
            // replaced. The flag is set only after the copy succeeds. The finally block reopens
            // all connections even if copying failed, then unlocks them.
            string filename = CopyFilename;
            var connections = LockAllConnections();
            try
            {
                // close all connections to the excel file
                foreach (var conn in connections)
                {
                    conn.Close();
                }
                // create a copy of the excel file
                if (File.Exists(filename))
                    File.Delete(filename);
                File.Copy(ConnectOptions.Database, filename);

                current = true;
            }
            finally
            {
                // reopen all the connections
                try
                {
                    foreach (var conn in connections)
                        conn.Open();
                }
                finally
                {
                    UnlockAllConnections(connections);
                }
            }
            return filename;
        }

        public string GetCopyOdbcString(string schema, IncludePasswordEnum includePassword)
        {
            // The schema and password arguments are not used. The connect string targets the copy
            // through a fresh spreadsheet mediator, and it throws when no copy exists yet, so
            // CreateCopy must have run first.
            string filename = CopyFilename;
            if(File.Exists(filename))
            {
				var excelConnectMediator = new ExcelConnectMediator();
                excelConnectMediator.Database = filename;
                excelConnectMediator.DataSourceName = filename;
                return Provider.ConnectString(excelConnectMediator);
            }
            throw new BaseException("Internal exception");
        }

        /// <summary>
        /// Turns table references in cross-query SELECTs into names the heterogeneous engine can
        /// open. It is used only by SpecialExecute.
        /// </summary>
        private class AccessCrossQuery : CrossQueryMapping
        {
            public AccessCrossQuery(Connection connection)
                :base(connection)
            { 
            }

            protected override string GenerateReference(StatementTableReference reference, out Connection newConnection)
            {
                // Objects on Access or Excel connections redirect the statement to that connection
                // and return the plain object name. The listed remote connection types are
                // rejected. For other sources, the second identifier part is passed as the schema
                // when the ODBC prefix is built, and a stale spreadsheet copy is refreshed first.
                try
                {
                    base.GenerateReference(reference, out newConnection);
                    ITrl objectTrl = reference.GetObjectTrl(this);
                    if(objectTrl.Connection.ConnectOptions.ProviderType == "Access" || objectTrl.Connection.ConnectOptions.ProviderType == "Excel")
                    {
                        newConnection = (Connection) objectTrl.Connection;
                        return TrlScheme.ObjectName(objectTrl);
                    }

                    List<string> parts = UnquotedIdentifiers(reference);
                    Connection remoteConnection = reference.GetConnection(this);
                    switch (remoteConnection.Type)
                    {
                        case "IQ": 
                        case "SQLAnywhere": 
                        case "Teradata": 
                        case "DB2": 
                        case "DB2ZOS":
                            throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "Can not use {0} natively in Cross Query without using the professional edition; You can create an ODBC connection to this server, and use that.", remoteConnection.Description), Connection);
                    }
                    string schema = parts[1];
                    var otherConnection = remoteConnection as OdbcToadConnection;
                    if (otherConnection != null && !otherConnection.CopyCurrent)
                        otherConnection.CreateCopy();
                    string odbcString = remoteConnection.GetODBCString(schema, IncludePasswordEnum.EscapePassword);
                    // The heterogeneous connection's scheme does the quoting, but for the dotted
                    // candidate it is given the remote connection as the quoting context.
                    var scheme = Connection.Scheme;
                    string result;
                    // Each pass drops the leading identifier part and then tries candidates in
                    // turn. For parts a, b, c, t, the first pass tries <odbc>.quote("b.c.t") and
                    // then b, c and t quoted one by one. If neither opens, the next pass tries
                    // c.t, and so on. Once only one part is left, an error is thrown.
                    do
                    {
                        if(parts.Count > 1)
                            parts.RemoveAt(0);
                        else
                            throw new DatabaseException(Global.GetString(typeof(OdbcToadConnection), "Can't address object {0} from cross query engine", string.Join(".", UnquotedIdentifiers(reference).ToArray())), Connection);
                        if (parts.Count > 1)
                        {
                            var dottedName = new StringBuilder();
                            foreach (string part in parts)
                            {
                                if(dottedName.Length > 0) dottedName.Append(".");
                                dottedName.Append(part);
                            }
                            result = string.Format("{0}.{1}", odbcString, scheme.Quote(remoteConnection, dottedName.ToString(), true));
                            if(ValidIdentifier(result))
                                break;
                        }
                        var quotedName = new StringBuilder();
                        foreach (string part in parts)
                        {
                            if (quotedName.Length > 0)
                                quotedName.Append(".");
                            if(scheme.NeedsQuoteInSql(Connection, part))
                                quotedName.Append(scheme.Quote(Connection, part, true));
                            else
                                quotedName.Append(part);
                        }
                        result = string.Format("{0}.{1}", odbcString, quotedName);
                    }while(!ValidIdentifier(result));
                    DebugLogging.Debug("CROSSQUERYMAPPING", "mapping: {0}", result);
                    // A null connection means the statement stays on the cross-query connection.
                    newConnection = null;
                    return result;
                }
                catch (Exception e)
                {
                    DebugLogging.Error("CROSSQUERYMAPPING", "error: {0}", e.Message);
                    throw;
                }
                finally
                {
                    DebugLogging.Debug("CROSSQUERYMAPPING", "leaving: AccessCrossQuery.GenerateReference()");
                }
            }

            private bool ValidIdentifier(string identifier)
            {
                // Each candidate costs a round trip. A TOP 1 select is run through the cross-query
                // connection and its rows are drained. Any exception, whatever its cause, makes
                // the candidate invalid.
                try
                {
                    string sql = string.Format("SELECT TOP 1 * FROM {0}", identifier);
                    using (IDataReader reader = Connection.Query(sql))
                    {
                        while (reader.Read());
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

        }}

}

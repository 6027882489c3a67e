// Stand-in for the host program's SQLGetInfo result blocks (Quest.Toad.NativeOdbc): only what the ODBC plug-in calls.
// The connection fills them when it opens.

namespace Quest.Toad.NativeOdbc
{
	public class InfoBlock
	{
	}

	public class DBMSInformation : InfoBlock
	{
		public string DBMSName { get; internal set; }
		public string DBMSVersion { get; internal set; }
	}

	public class DriverInformation : InfoBlock
	{
		public string DriverName { get; internal set; }
		public string DriverVersion { get; internal set; }
		public string DriverSupportedODBCVersion { get; internal set; }
	}

	public class DataSourceInformation : InfoBlock
	{
		public string CatalogTerm { get; internal set; }
		public string ProcedureTerm { get; internal set; }
		public string SchemaTerm { get; internal set; }
		public string TableTerm { get; internal set; }
		public int TransactionIsolationOption { get; internal set; }
		public string UserName { get; internal set; }
	}

	public class SupportedSQLInformation : InfoBlock
	{
		public Quest.Toad.Db.OdbcAPI.CREATE_VIEW CreateView { get; internal set; }
		public string IdentifierQuoteChar { get; internal set; }
		public string Keywords { get; internal set; }
		public string Procedures { get; internal set; }
	}
}

using Quest.Toad.Db;

namespace Quest.Toad.Odbc
{
	/// <summary>
	/// The settings of one ODBC connection: the data source attributes that OdbcProvider turns into
	/// the ODBC connection string, and the plug-in's options for that connection.
	/// </summary>
	public class OdbcConnectMediator : ConnectMediator
	{
		public OdbcConnectMediator()
		{
			DefaultBlockCursorSize = 100;
			DefaultColumnDataType = "VARCHAR";
			DefaultColumnLength = 50;
		}

		/// <summary>
		/// The ODBC attributes other than the driver, the database and the password, as
		/// "key=value;..." (for example "DSN=name;UID=user" or "Servername=host;Port=5432").
		/// </summary>
		public string Attributes { get; set; }

		/// <summary>
		/// The ODBC driver name, used when no DSN names one.
		/// </summary>
		public string Driver { get; set; }

		/// <summary>
		/// SQL_TXN_* isolation option set on each connection; 0 keeps the driver's default.
		/// </summary>
		public uint IsolationLevel { get; set; }

		public bool StripComments { get; set; }

		public bool ReturnExtraResultSetInfo { get; set; }

		/// <summary>
		/// Rows fetched per block by the data adapters.
		/// </summary>
		public int DefaultBlockCursorSize { get; set; }

		public bool IncludeSystemTables { get; set; }

		/// <summary>
		/// Data type and length given to a new column in the table editor.
		/// </summary>
		public string DefaultColumnDataType { get; set; }

		public int DefaultColumnLength { get; set; }
	}
}

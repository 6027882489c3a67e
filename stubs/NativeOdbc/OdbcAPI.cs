// Stand-in for the host program's ODBC API constants type (Quest.Toad.Db.OdbcAPI): only what the ODBC plug-in calls.
// The plug-in also uses a namespace Quest.Toad.NativeOdbc.OdbcAPI; the type lives here so that both forms bind.

namespace Quest.Toad.Db
{
	public static class OdbcAPI
	{
		// SQLGetInfo(SQL_CREATE_VIEW) bitmask.
		[System.Flags]
		public enum CREATE_VIEW : uint
		{
			CV_CREATE_VIEW = 0x00000001
		}

		public enum ForeignKeyType
		{
			ExportedKey
		}

		// Named after the ODBC SQL data types; values are the SQL type codes.
		public enum OdbcType
		{
			Char = 1,
			Numeric = 2,
			Decimal = 3,
			Int = 4,
			SmallInt = 5,
			Real = 7,
			Double = 8,
			VarChar = 12,
			Text = -1,
			Binary = -2,
			VarBinary = -3,
			LongVarBinary = -4,
			BigInt = -5,
			TinyInt = -6,
			Bit = -7,
			NChar = -8,
			NVarChar = -9,
			NText = -10,
			UniqueIdentifier = -11,
			Date = 91,
			Time = 92,
			DateTime = 93
		}

		// SQL_ATTR_TXN_ISOLATION / SQL_TXN_ISOLATION_OPTION values.
		[System.Flags]
		public enum TXN_ISOLATION_OPTION : uint
		{
			TXN_READ_UNCOMMITTED = 0x00000001,
			TXN_READ_COMMITTED = 0x00000002,
			TXN_REPEATABLE_READ = 0x00000004,
			TXN_SERIALIZABLE = 0x00000008
		}
	}
}

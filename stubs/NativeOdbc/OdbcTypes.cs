// Stand-in for the host program's ODBC value types (Quest.Toad.NativeOdbc.OdbcTypes): only what the ODBC plug-in calls.

namespace Quest.Toad.NativeOdbc.OdbcTypes
{
	// Value of an SQL_TYPE_DATE column.
	public class OdbcDate
	{
	}

	// Value of an SQL_TYPE_TIME column.
	public class OdbcTime
	{
	}
}

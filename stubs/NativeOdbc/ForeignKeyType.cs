// Stand-in for the host program's native ODBC API namespace (Quest.Toad.NativeOdbc.OdbcAPI): only what the ODBC plug-in calls.

namespace Quest.Toad.NativeOdbc.OdbcAPI
{
	// Which side of SQLForeignKeys the given table is on.
	public enum ForeignKeyType
	{
		Export,
		Exported,
		Referenced
	}
}

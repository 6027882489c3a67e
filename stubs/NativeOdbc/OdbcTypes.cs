// Stand-in for the host program's ODBC value types (Quest.Toad.NativeOdbc.OdbcTypes): only what the ODBC plug-in calls.
using System;
using System.Globalization;

namespace Quest.Toad.NativeOdbc.OdbcTypes
{
	// Value of an SQL_TYPE_DATE column: the date, made from and written as its ODBC literal (yyyy-MM-dd).
	public class OdbcDate
	{
		public OdbcDate(string text)
			: this(DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture))
		{
		}

		internal OdbcDate(DateTime value)
		{
			Value = value.Date;
		}

		internal DateTime Value { get; private set; }

		public override string ToString()
		{
			return Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}
	}

	// Value of an SQL_TYPE_TIME column.
	public class OdbcTime
	{
	}
}

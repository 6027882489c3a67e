using System;
using System.Globalization;
using System.Reflection;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.NativeOdbc.OdbcTypes;

namespace Quest.Toad.Odbc
{
	public sealed partial class OdbcToadConnection
	{
		/// <summary>
		/// The date editor gives a DateTime; an ODBC date column takes an OdbcDate.
		/// </summary>
		private void dateEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e)
		{
			ParseEditValue(typeof(OdbcDate), "yyyy-MM-dd", e);
		}

		private void timeEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e)
		{
			ParseEditValue(typeof(OdbcTime), "HH:mm:ss", e);
		}

		/// <summary>
		/// Turns the edited DateTime into the column's type through the type's Parse(string) or
		/// string constructor, from the ODBC literal form of the value.
		/// </summary>
		private void ParseEditValue(Type type, string format, ConvertEditValueEventArgs e)
		{
			if (!(e.Value is DateTime))
				return;
			MethodBase parse = GetCustomParseSupport(type);
			if (parse == null)
				return;
			var text = new object[] { ((DateTime)e.Value).ToString(format, CultureInfo.InvariantCulture) };
			var constructor = parse as ConstructorInfo;
			e.Value = constructor != null ? constructor.Invoke(text) : parse.Invoke(null, text);
			e.Handled = true;
		}
	}
}

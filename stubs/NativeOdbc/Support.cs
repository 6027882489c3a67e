// Stand-in for the host program's native ODBC helpers (Quest.Toad.NativeOdbc: Debug, NativeOdbcException,
// ODBC_CONSTANTS, OdbcUtils, ConnectionStringParser): only what the ODBC plug-in calls.

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Text;

namespace Quest.Toad.NativeOdbc
{
	public static class Debug
	{
		public static void WriteLine(string message)
		{
			System.Diagnostics.Trace.WriteLine(message);
		}
	}

	// A driver error: the driver's own message and its SQLSTATE.
	public class NativeOdbcException : DbException
	{
		public NativeOdbcException(string message, string sqlState, Exception innerException)
			: base(message, innerException)
		{
			SqlState = sqlState;
		}

		public string SqlState { get; private set; }
	}

	// SQL data type codes from sql.h / sqlext.h.
	public static class ODBC_CONSTANTS
	{
		public const short SQL_CHAR = 1;
		public const short SQL_NUMERIC = 2;
		public const short SQL_DECIMAL = 3;
		public const short SQL_VARCHAR = 12;
		public const short SQL_BINARY = -2;
		public const short SQL_VARBINARY = -3;
		public const short SQL_WCHAR = -8;
	}

	public static class OdbcUtils
	{
		[DllImport("libodbcinst.so.2")]
		private static extern int SQLGetPrivateProfileString(string section, string entry, string defaultValue, StringBuilder value, int size, string fileName);

		// The Driver entry of the DSN in unixODBC's odbc.ini (user, then system); empty without a DSN.
		public static string GetODBCDriverForDSN(string dsn)
		{
			if (string.IsNullOrEmpty(dsn))
				return string.Empty;
			var value = new StringBuilder(1024);
			int length = SQLGetPrivateProfileString(dsn, "Driver", string.Empty, value, value.Capacity, "odbc.ini");
			return length > 0 ? value.ToString() : string.Empty;
		}
	}

	// Splits an ODBC connection string into keyword=value pairs; a value may be wrapped in {} ("}}" inside).
	public class ConnectionStringParser
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public ConnectionStringParser(string connectString)
		{
			string s = connectString ?? string.Empty;
			int i = 0;
			while (i < s.Length)
			{
				int eq = s.IndexOf('=', i);
				if (eq < 0)
					break;
				string key = s.Substring(i, eq - i).Trim();
				i = eq + 1;
				while (i < s.Length && s[i] == ' ')
					i++;
				var value = new StringBuilder();
				if (i < s.Length && s[i] == '{')
				{
					i++;
					while (i < s.Length)
					{
						if (s[i] == '}')
						{
							if (i + 1 < s.Length && s[i + 1] == '}')
							{
								value.Append('}');
								i += 2;
								continue;
							}
							i++;
							break;
						}
						value.Append(s[i]);
						i++;
					}
					int semi = s.IndexOf(';', i);
					i = semi < 0 ? s.Length : semi + 1;
				}
				else
				{
					int semi = s.IndexOf(';', i);
					int end = semi < 0 ? s.Length : semi;
					value.Append(s.Substring(i, end - i).Trim());
					i = end + 1;
				}
				if (key.Length > 0)
					_values[key] = value.ToString();
			}
		}

		public string Dsn
		{
			get { return Get("DSN"); }
		}

		public string Username
		{
			get { return Get("UID"); }
		}

		private string Get(string key)
		{
			string value;
			return _values.TryGetValue(key, out value) ? value : null;
		}
	}
}

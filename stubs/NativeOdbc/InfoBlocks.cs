// Stand-in for the host program's SQLGetInfo result blocks (Quest.Toad.NativeOdbc): only what the ODBC plug-in calls.
// The connection reads each block from the driver when it opens; ToString() lists the items as "Name: value" lines.

using System;
using System.Collections.Generic;
using System.Text;

namespace Quest.Toad.NativeOdbc
{
	public class InfoBlock
	{
		private readonly List<KeyValuePair<string, object>> _items = new List<KeyValuePair<string, object>>();

		// spec: "Name=infoType" items separated by blanks; a trailing 's' marks a string item, the others are numbers.
		internal static T Read<T>(IntPtr hdbc, string spec) where T : InfoBlock, new()
		{
			var block = new T();
			foreach (string item in spec.Split(' '))
			{
				string[] parts = item.Split('=');
				bool text = parts[1].EndsWith("s", StringComparison.Ordinal);
				ushort infoType = ushort.Parse(parts[1].TrimEnd('s'));
				block._items.Add(new KeyValuePair<string, object>(parts[0], OdbcNative.GetInfo(hdbc, infoType, text)));
			}
			return block;
		}

		protected object Get(string name)
		{
			foreach (KeyValuePair<string, object> item in _items)
			{
				if (item.Key == name)
					return item.Value;
			}
			return null;
		}

		protected uint Number(string name)
		{
			object value = Get(name);
			return value == null ? 0 : (uint)value;
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			foreach (KeyValuePair<string, object> item in _items)
				builder.Append(item.Key).Append(": ").Append(item.Value).AppendLine();
			return builder.ToString();
		}
	}

	public class DBMSInformation : InfoBlock
	{
		public string DBMSName
		{
			get { return (string)Get("DBMSName"); }
		}

		public string DBMSVersion
		{
			get { return (string)Get("DBMSVersion"); }
		}
	}

	public class DriverInformation : InfoBlock
	{
		public string DriverName
		{
			get { return (string)Get("DriverName"); }
		}

		public string DriverVersion
		{
			get { return (string)Get("DriverVersion"); }
		}

		public string DriverSupportedODBCVersion
		{
			get { return (string)Get("DriverSupportedODBCVersion"); }
		}
	}

	public class DataSourceInformation : InfoBlock
	{
		public string CatalogTerm
		{
			get { return (string)Get("CatalogTerm"); }
		}

		public string ProcedureTerm
		{
			get { return (string)Get("ProcedureTerm"); }
		}

		public string SchemaTerm
		{
			get { return (string)Get("SchemaTerm"); }
		}

		public string TableTerm
		{
			get { return (string)Get("TableTerm"); }
		}

		public int TransactionIsolationOption
		{
			get { return (int)Number("TransactionIsolationOption"); }
		}

		public string UserName
		{
			get { return (string)Get("UserName"); }
		}
	}

	public class SupportedSQLInformation : InfoBlock
	{
		public Quest.Toad.Db.OdbcAPI.CREATE_VIEW CreateView
		{
			get { return (Quest.Toad.Db.OdbcAPI.CREATE_VIEW)Number("CreateView"); }
		}

		public string IdentifierQuoteChar
		{
			get { return (string)Get("IdentifierQuoteChar"); }
		}

		public string Keywords
		{
			get { return (string)Get("Keywords"); }
		}

		public string Procedures
		{
			get { return (string)Get("Procedures"); }
		}
	}
}

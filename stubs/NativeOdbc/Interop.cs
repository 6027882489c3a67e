// Stand-in support for the host program's native ODBC layer (Quest.Toad.NativeOdbc): the unixODBC entry points
// (libodbc.so.2, Unicode "W" forms; unixODBC's SQLWCHAR is UTF-16) that the catalog calls use, and the reading of a
// statement's result set into a DataTable typed as the driver describes its columns.

using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;

namespace Quest.Toad.NativeOdbc
{
	internal static class OdbcNative
	{
		private const string Lib = "libodbc.so.2";

		internal const short SQL_HANDLE_DBC = 2;
		internal const short SQL_HANDLE_STMT = 3;
		internal const short SQL_NTS = -3;
		private const short SQL_SUCCESS = 0;
		private const short SQL_SUCCESS_WITH_INFO = 1;
		private const short SQL_NO_DATA = 100;
		private const int SQL_NULL_DATA = -1;
		private const int SQL_NO_TOTAL = -4;

		[DllImport(Lib)]
		internal static extern short SQLAllocHandle(short handleType, IntPtr inputHandle, out IntPtr outputHandle);

		[DllImport(Lib)]
		internal static extern short SQLFreeHandle(short handleType, IntPtr handle);

		[DllImport(Lib)]
		private static extern short SQLGetInfoW(IntPtr hdbc, ushort infoType, byte[] value, short bufferLength, out short stringLength);

		[DllImport(Lib)]
		internal static extern short SQLSetConnectAttrW(IntPtr hdbc, int attribute, IntPtr value, int stringLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLSetConnectAttrW(IntPtr hdbc, int attribute, string value, int stringLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		private static extern short SQLGetDiagRecW(short handleType, IntPtr handle, short record, StringBuilder sqlState, out int nativeError, StringBuilder message, short bufferLength, out short textLength);

		[DllImport(Lib)]
		private static extern short SQLNumResultCols(IntPtr hstmt, out short count);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		private static extern short SQLDescribeColW(IntPtr hstmt, ushort column, StringBuilder name, short bufferLength, out short nameLength, out short dataType, out IntPtr columnSize, out short decimalDigits, out short nullable);

		[DllImport(Lib)]
		private static extern short SQLFetch(IntPtr hstmt);

		[DllImport(Lib)]
		private static extern short SQLGetData(IntPtr hstmt, ushort column, short targetType, byte[] value, IntPtr bufferLength, out IntPtr indicator);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLTablesW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string table, short tableLength, string types, short typesLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLColumnsW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string table, short tableLength, string column, short columnLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLStatisticsW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string table, short tableLength, ushort unique, ushort reserved);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLPrimaryKeysW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string table, short tableLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLForeignKeysW(IntPtr hstmt, string pkCatalog, short pkCatalogLength, string pkSchema, short pkSchemaLength, string pkTable, short pkTableLength,
			string fkCatalog, short fkCatalogLength, string fkSchema, short fkSchemaLength, string fkTable, short fkTableLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLTablePrivilegesW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string table, short tableLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLProceduresW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string procedure, short procedureLength);

		[DllImport(Lib, CharSet = CharSet.Unicode)]
		internal static extern short SQLProcedureColumnsW(IntPtr hstmt, string catalog, short catalogLength, string schema, short schemaLength, string procedure, short procedureLength, string column, short columnLength);

		[DllImport(Lib)]
		internal static extern short SQLGetTypeInfoW(IntPtr hstmt, short dataType);

		// Length argument for a string: SQL_NTS, or 0 with a NULL pointer.
		internal static short Len(string value)
		{
			return value == null ? (short)0 : SQL_NTS;
		}

		internal static bool Failed(short rc)
		{
			return rc != SQL_SUCCESS && rc != SQL_SUCCESS_WITH_INFO && rc != SQL_NO_DATA;
		}

		internal static void Check(short rc, short handleType, IntPtr handle)
		{
			if (Failed(rc))
				throw Error(handleType, handle, rc);
		}

		// The handle's first diagnostic record, as the driver words it.
		internal static NativeOdbcException Error(short handleType, IntPtr handle, short rc)
		{
			var state = new StringBuilder(6);
			var message = new StringBuilder(1024);
			int nativeError;
			short length;
			if (Failed(SQLGetDiagRecW(handleType, handle, 1, state, out nativeError, message, (short)message.Capacity, out length)))
				return new NativeOdbcException("ODBC call failed with return code " + rc + " and no diagnostic record.", null, null);
			return new NativeOdbcException(message.ToString(), state.ToString(), null);
		}

		// SQLGetInfo: a string, or an SQLUSMALLINT/SQLUINTEGER read as uint (the buffer starts zeroed);
		// null when the driver does not answer the info type.
		internal static object GetInfo(IntPtr hdbc, ushort infoType, bool text)
		{
			var buffer = new byte[4096];
			short length;
			if (Failed(SQLGetInfoW(hdbc, infoType, buffer, (short)buffer.Length, out length)))
				return null;
			if (text)
				return Encoding.Unicode.GetString(buffer, 0, Math.Max(0, Math.Min(length, buffer.Length - 2)));
			return BitConverter.ToUInt32(buffer, 0);
		}

		// Reads the statement's result set; column types follow SQLDescribeCol, SQL NULL becomes DBNull. The first
		// columns take the names in specNames (blank-separated, as the ODBC specification names the catalog function's
		// columns by position), since drivers differ in case and spelling; further columns keep the driver's names.
		internal static DataTable Fetch(IntPtr hstmt, string tableName, string specNames)
		{
			string[] spec = specNames.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			short count;
			Check(SQLNumResultCols(hstmt, out count), SQL_HANDLE_STMT, hstmt);
			var table = new DataTable(tableName);
			var cTypes = new short[count];
			for (int i = 0; i < count; i++)
			{
				var name = new StringBuilder(256);
				short nameLength, sqlType, digits, nullable;
				IntPtr size;
				Check(SQLDescribeColW(hstmt, (ushort)(i + 1), name, (short)name.Capacity, out nameLength, out sqlType, out size, out digits, out nullable), SQL_HANDLE_STMT, hstmt);
				Type type;
				cTypes[i] = CType(sqlType, out type);
				string columnName = i < spec.Length ? spec[i] : name.ToString();
				while (table.Columns.Contains(columnName))
					columnName += "_";
				table.Columns.Add(columnName, type);
			}
			var values = new object[count];
			var buffer = new byte[4096];
			while (true)
			{
				short rc = SQLFetch(hstmt);
				if (rc == SQL_NO_DATA)
					break;
				Check(rc, SQL_HANDLE_STMT, hstmt);
				for (int i = 0; i < count; i++)
					values[i] = GetData(hstmt, (ushort)(i + 1), cTypes[i], buffer);
				table.Rows.Add(values);
			}
			return table;
		}

		// The C type to fetch an SQL type as, and the CLR type of the column.
		private static short CType(short sqlType, out Type type)
		{
			switch (sqlType)
			{
				case 5: // SQL_SMALLINT
				case -6: // SQL_TINYINT
					type = typeof(short);
					return -15; // SQL_C_SSHORT
				case 4: // SQL_INTEGER
					type = typeof(int);
					return -16; // SQL_C_SLONG
				case -5: // SQL_BIGINT
					type = typeof(long);
					return -25; // SQL_C_SBIGINT
				case 6: // SQL_FLOAT
				case 7: // SQL_REAL
				case 8: // SQL_DOUBLE
					type = typeof(double);
					return 8; // SQL_C_DOUBLE
				default:
					type = typeof(string);
					return -8; // SQL_C_WCHAR
			}
		}

		private static object GetData(IntPtr hstmt, ushort column, short cType, byte[] buffer)
		{
			StringBuilder text = null;
			while (true)
			{
				IntPtr indicator;
				short rc = SQLGetData(hstmt, column, cType, buffer, (IntPtr)buffer.Length, out indicator);
				if (rc == SQL_NO_DATA)
					return text == null ? DBNull.Value : text.ToString();
				Check(rc, SQL_HANDLE_STMT, hstmt);
				long length = indicator.ToInt64();
				if (length == SQL_NULL_DATA)
					return DBNull.Value;
				switch (cType)
				{
					case -15:
						return BitConverter.ToInt16(buffer, 0);
					case -16:
						return BitConverter.ToInt32(buffer, 0);
					case -25:
						return BitConverter.ToInt64(buffer, 0);
					case 8:
						return BitConverter.ToDouble(buffer, 0);
				}
				text = text ?? new StringBuilder();
				// A truncated piece fills the buffer but its terminator; the rest comes with the next call.
				bool truncated = length == SQL_NO_TOTAL || length > buffer.Length - 2;
				text.Append(Encoding.Unicode.GetString(buffer, 0, truncated ? buffer.Length - 2 : (int)length));
				if (!truncated)
					return text.ToString();
			}
		}
	}
}

// Stand-in for the host program's native ODBC ADO.NET classes (Quest.Toad.NativeOdbc: OdbcCommand,
// OdbcDataAdapter, OdbcCommandBuilder): only what the ODBC plug-in calls.

using System;
using System.Data;
using System.Data.Common;

namespace Quest.Toad.NativeOdbc
{
	// The statement over an ODBC statement handle; the concrete class comes with the unixODBC calls.
	public abstract class OdbcCommand : DbCommand
	{
		// Rows to fetch at most (-1: all).
		public int RowLimit { get; set; }

		// Rows per block-cursor fetch (SQL_ATTR_ROW_ARRAY_SIZE).
		public int RowSize { get; set; }
	}

	public class OdbcDataAdapter : DbDataAdapter
	{
		public event EventHandler<RowUpdatingEventArgs> RowUpdating;

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			var handler = RowUpdating;
			if (handler != null)
				handler(this, value);
		}
	}

	public class OdbcCommandBuilder : DbCommandBuilder
	{
		public OdbcCommandBuilder(OdbcDataAdapter adapter)
		{
			DataAdapter = adapter;
		}

		// Reached by the plug-in through reflection (non-public). For now the command built from the
		// select command's schema, not yet narrowed to the row's changed columns.
		private DbCommand GetUpdateCommand(DataRow dataRow, bool useColumnsForParameterNames)
		{
			return GetUpdateCommand(useColumnsForParameterNames);
		}

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
		}

		protected override string GetParameterName(int parameterOrdinal)
		{
			return "p" + parameterOrdinal;
		}

		protected override string GetParameterName(string parameterName)
		{
			return parameterName;
		}

		// ODBC parameter markers are positional.
		protected override string GetParameterPlaceholder(int parameterOrdinal)
		{
			return "?";
		}

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			var odbcAdapter = (OdbcDataAdapter)adapter;
			if (adapter == DataAdapter)
				odbcAdapter.RowUpdating -= OnAdapterRowUpdating;
			else
				odbcAdapter.RowUpdating += OnAdapterRowUpdating;
		}

		private void OnAdapterRowUpdating(object sender, RowUpdatingEventArgs e)
		{
			RowUpdatingHandler(e);
		}
	}
}

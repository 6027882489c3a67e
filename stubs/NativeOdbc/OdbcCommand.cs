// Stand-in for the host program's native ODBC ADO.NET classes (Quest.Toad.NativeOdbc: OdbcCommand, OdbcDataAdapter,
// OdbcCommandBuilder, and the transaction BeginTransaction returns): only what the ODBC plug-in calls. A command runs
// as a System.Data.Odbc command on the wrapped connection, inside the connection's open transaction; driver errors of
// commands stay System.Data.Odbc.OdbcException (the plug-in's exception sink handles that type).

using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Quest.Toad.NativeOdbc.OdbcTypes;
using Odbc = System.Data.Odbc;

namespace Quest.Toad.NativeOdbc
{
	/// <summary>
	/// Commands run as System.Data.Odbc commands. Before each run, a command takes the connection's
	/// inner connection and open inner transaction and rebuilds the provider parameters from its
	/// own. Afterwards it copies non-input parameter values back by position, and a driver error
	/// goes to the connection's Inspect and is rethrown. A non-query, or a reader with no columns,
	/// calls the connection's Changed. Readers are wrapped to stop after RowLimit rows and to
	/// return SQL_TYPE_DATE columns as OdbcDate. Commit and Rollback always end the transaction
	/// with the connection, and driver errors there are rethrown through its Wrap.
	/// </summary>
	public class OdbcCommand : DbCommand
	{
		private readonly Odbc.OdbcCommand _inner = new Odbc.OdbcCommand();
		private readonly OdbcParameterCollection _parameters = new OdbcParameterCollection();
		private NativeOdbcConnection _connection;

		public OdbcCommand()
		{
			RowLimit = -1;
		}

		// Rows the reader returns at most (0 or -1: all).
		public int RowLimit { get; set; }

		// Rows per block-cursor fetch (SQL_ATTR_ROW_ARRAY_SIZE); a hint the wrapped reader does not take.
		public int RowSize { get; set; }

		public override string CommandText
		{
			get { return _inner.CommandText; }
			set { _inner.CommandText = value; }
		}

		public override int CommandTimeout
		{
			get { return _inner.CommandTimeout; }
			set { _inner.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return _inner.CommandType; }
			set { _inner.CommandType = value; }
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return _inner.UpdatedRowSource; }
			set { _inner.UpdatedRowSource = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		protected override DbConnection DbConnection
		{
			get { return _connection; }
			set { _connection = (NativeOdbcConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return _parameters; }
		}

		// Kept for callers; the statement always runs in the connection's open transaction.
		protected override DbTransaction DbTransaction { get; set; }

		public override void Cancel()
		{
			_inner.Cancel();
		}

		public override void Prepare()
		{
			Run(() => _inner.Prepare());
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OdbcParameter();
		}

		public override int ExecuteNonQuery()
		{
			int count = 0;
			Run(() => count = _inner.ExecuteNonQuery());
			_connection.Changed();
			return count;
		}

		public override object ExecuteScalar()
		{
			object value = null;
			Run(() => value = _inner.ExecuteScalar());
			return value;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			DbDataReader reader = null;
			Run(() => reader = _inner.ExecuteReader(behavior));
			if (reader.FieldCount == 0)
				_connection.Changed();
			return new NativeReader(reader, RowLimit);
		}

		// Binds the parameters, runs, copies output values back; a lost link is reported to the connection.
		private void Run(Action action)
		{
			if (_connection == null)
				throw new InvalidOperationException("The command has no connection.");
			_inner.Connection = _connection.Inner;
			_inner.Transaction = _connection.InnerTransaction;
			_inner.Parameters.Clear();
			foreach (OdbcParameter parameter in _parameters)
				_inner.Parameters.Add(parameter.ToProvider());
			try
			{
				action();
			}
			catch (Exception e) when (NativeOdbcConnection.DriverError(e) != null)
			{
				_connection.Inspect(NativeOdbcConnection.DriverError(e));
				throw;
			}
			for (int i = 0; i < _parameters.Count; i++)
			{
				if (_parameters[i].Direction != ParameterDirection.Input)
					_parameters[i].Value = _inner.Parameters[i].Value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_inner.Dispose();
			base.Dispose(disposing);
		}
	}

	// The reader of the host's layer: an SQL_TYPE_DATE column is of type OdbcDate (its provider-specific type too), and
	// the reader stops after RowLimit rows (0 or -1: all).
	internal sealed class NativeReader : DbDataReader
	{
		private readonly DbDataReader _reader;
		private readonly int _limit;
		private int _read;
		private bool[] _dates;

		internal NativeReader(DbDataReader reader, int limit)
		{
			_reader = reader;
			_limit = limit;
		}

		public override bool Read()
		{
			if (_limit > 0 && _read >= _limit)
				return false;
			_read++;
			return _reader.Read();
		}

		public override bool NextResult()
		{
			_read = 0;
			_dates = null;
			return _reader.NextResult();
		}

		// Which columns of the result are SQL_TYPE_DATE.
		private bool[] Dates
		{
			get
			{
				if (_dates == null)
				{
					_dates = new bool[_reader.FieldCount];
					DataTable schema = _dates.Length == 0 ? null : _reader.GetSchemaTable();
					for (int i = 0; i < _dates.Length; i++)
						_dates[i] = Convert.ToInt32(schema.Rows[i][SchemaTableColumn.ProviderType]) == (int)Odbc.OdbcType.Date;
				}
				return _dates;
			}
		}

		public override DataTable GetSchemaTable()
		{
			DataTable schema = _reader.GetSchemaTable();
			if (schema == null)
				return null;
			schema = schema.Copy();
			DataColumn specific = schema.Columns.Add(SchemaTableOptionalColumn.ProviderSpecificDataType, typeof(Type));
			schema.Columns[SchemaTableColumn.DataType].ReadOnly = false;
			for (int i = 0; i < schema.Rows.Count; i++)
			{
				if (Dates[i])
					schema.Rows[i][SchemaTableColumn.DataType] = typeof(OdbcDate);
				schema.Rows[i][specific] = schema.Rows[i][SchemaTableColumn.DataType];
			}
			return schema;
		}

		public override Type GetFieldType(int ordinal) => Dates[ordinal] ? typeof(OdbcDate) : _reader.GetFieldType(ordinal);

		public override object GetValue(int ordinal)
		{
			object value = _reader.GetValue(ordinal);
			return Dates[ordinal] && value is DateTime ? new OdbcDate((DateTime)value) : value;
		}

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public override void Close() => _reader.Close();
		public override int Depth => _reader.Depth;
		public override int FieldCount => _reader.FieldCount;
		public override bool HasRows => _reader.HasRows;
		public override bool IsClosed => _reader.IsClosed;
		public override int RecordsAffected => _reader.RecordsAffected;
		public override object this[int ordinal] => GetValue(ordinal);
		public override object this[string name] => GetValue(GetOrdinal(name));
		public override bool GetBoolean(int ordinal) => _reader.GetBoolean(ordinal);
		public override byte GetByte(int ordinal) => _reader.GetByte(ordinal);
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		public override char GetChar(int ordinal) => _reader.GetChar(ordinal);
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);
		public override DateTime GetDateTime(int ordinal) => _reader.GetDateTime(ordinal);
		public override decimal GetDecimal(int ordinal) => _reader.GetDecimal(ordinal);
		public override double GetDouble(int ordinal) => _reader.GetDouble(ordinal);
		public override IEnumerator GetEnumerator() => new DbEnumerator(this);
		public override float GetFloat(int ordinal) => _reader.GetFloat(ordinal);
		public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => _reader.GetInt16(ordinal);
		public override int GetInt32(int ordinal) => _reader.GetInt32(ordinal);
		public override long GetInt64(int ordinal) => _reader.GetInt64(ordinal);
		public override string GetName(int ordinal) => _reader.GetName(ordinal);
		public override int GetOrdinal(string name) => _reader.GetOrdinal(name);
		public override string GetString(int ordinal) => _reader.GetString(ordinal);
		public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_reader.Dispose();
			base.Dispose(disposing);
		}
	}

	// The connection's transaction over the wrapped connection's.
	internal sealed class NativeOdbcTransaction : DbTransaction
	{
		private readonly NativeOdbcConnection _connection;

		internal NativeOdbcTransaction(NativeOdbcConnection connection, Odbc.OdbcTransaction inner)
		{
			_connection = connection;
			Inner = inner;
		}

		internal Odbc.OdbcTransaction Inner { get; private set; }

		internal bool Changed { get; set; }

		public override IsolationLevel IsolationLevel
		{
			get { return Inner.IsolationLevel; }
		}

		protected override DbConnection DbConnection
		{
			get { return _connection; }
		}

		public override void Commit()
		{
			End(Inner.Commit);
		}

		public override void Rollback()
		{
			End(Inner.Rollback);
		}

		private void End(Action end)
		{
			try
			{
				end();
			}
			catch (Exception e) when (NativeOdbcConnection.DriverError(e) != null)
			{
				_connection.Inspect(NativeOdbcConnection.DriverError(e));
				throw _connection.Wrap(NativeOdbcConnection.DriverError(e));
			}
			finally
			{
				_connection.EndTransaction(this);
			}
		}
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

	// Builds INSERT/UPDATE/DELETE for a single-table SELECT from the reader's key information. The plug-in reaches
	// the framework's non-public GetUpdateCommand(DataRow, bool) of DbCommandBuilder through reflection.
	public class OdbcCommandBuilder : DbCommandBuilder
	{
		public OdbcCommandBuilder()
		{
		}

		public OdbcCommandBuilder(OdbcDataAdapter adapter)
		{
			DataAdapter = adapter;
		}

		// Identifiers are quoted with the driver's quote character.
		protected override DataTable GetSchemaTable(DbCommand sourceCommand)
		{
			UseQuoteOf(sourceCommand.Connection as NativeOdbcConnection);
			return base.GetSchemaTable(sourceCommand);
		}

		private void UseQuoteOf(NativeOdbcConnection connection)
		{
			string quote = connection == null ? null : connection.SupportedSQLInformation.IdentifierQuoteChar;
			if (string.IsNullOrEmpty(QuotePrefix) && !string.IsNullOrWhiteSpace(quote))
			{
				QuotePrefix = quote;
				QuoteSuffix = quote;
			}
		}

		// As System.Data.Odbc's builder: the connection's quote around the name, a quote inside it doubled.
		public string QuoteIdentifier(string unquotedIdentifier, NativeOdbcConnection connection)
		{
			UseQuoteOf(connection);
			return QuoteIdentifier(unquotedIdentifier);
		}

		public override string QuoteIdentifier(string unquotedIdentifier)
		{
			if (string.IsNullOrEmpty(QuotePrefix))
				return unquotedIdentifier;
			return QuotePrefix + unquotedIdentifier.Replace(QuoteSuffix, QuoteSuffix + QuoteSuffix) + QuoteSuffix;
		}

		// The name without the connection's quotes, a doubled quote inside it made single; other names as they are.
		public string UnquoteIdentifier(string quotedIdentifier, NativeOdbcConnection connection)
		{
			UseQuoteOf(connection);
			return UnquoteIdentifier(quotedIdentifier);
		}

		public override string UnquoteIdentifier(string quotedIdentifier)
		{
			if (string.IsNullOrEmpty(QuotePrefix) || quotedIdentifier.Length < 2 || !quotedIdentifier.StartsWith(QuotePrefix) || !quotedIdentifier.EndsWith(QuoteSuffix))
				return quotedIdentifier;
			return quotedIdentifier.Substring(QuotePrefix.Length, quotedIdentifier.Length - QuotePrefix.Length - QuoteSuffix.Length).Replace(QuoteSuffix + QuoteSuffix, QuoteSuffix);
		}

		// The parameter takes the column's provider type, precision and scale.
		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
			var p = (OdbcParameter)parameter;
			object providerType = row[SchemaTableColumn.ProviderType];
			if (!(providerType is DBNull))
				p.OdbcType = OdbcParameter.FromProvider((Odbc.OdbcType)Convert.ToInt32(providerType));
			p.Precision = Byte(row[SchemaTableColumn.NumericPrecision]);
			p.Scale = Byte(row[SchemaTableColumn.NumericScale]);
		}

		// 0xff stands for "not given".
		private static byte Byte(object value)
		{
			int number = value is DBNull ? 0 : Convert.ToInt32(value) & 0xff;
			return number == 0xff ? (byte)0 : (byte)number;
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

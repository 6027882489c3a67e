// The host's SQL editor and data grid for the example: run statements, count, save one edited row, and
// copy rows as INSERT statements, each through the connection's own members.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DevExpress.XtraEditors.Repository;
using Mono.Unix;
using Mono.Unix.Native;
using Quest.FastData;
using Quest.QP5;
using Quest.Toad.Access;
using Quest.Toad.Db;
using Quest.Toad.Odbc;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Parser;
using Quest.Toad.Trl;

namespace Example
{
	public static partial class Program
	{
		// A quoted literal, or a :name bind outside one (not the :: of a cast).
		private static readonly Regex Bind = new Regex(@"'[^']*'|(?<![:\w]):(\w+)");

		/// <summary>
		/// sql "&lt;statements&gt;" [:name[:type]=value ...]: the editor with auto-commit off. Each statement is
		/// prepared, shown and run; COMMIT and ROLLBACK end the transaction through the connection, and what
		/// is left open at the end is rolled back. SIGINT (Ctrl+C) is the editor's stop button: it cancels the
		/// running statement through the connection.
		/// </summary>
		public static int Sql(OdbcToadConnection connection, string[] args)
		{
			var values = new Dictionary<string, string[]>();
			foreach (string arg in args.Skip(1))
			{
				int eq = arg.IndexOf('=');
				string[] name = arg.Substring(1, eq - 1).Split(new[] { ':' }, 2);
				values[name[0]] = new[] { name.Length > 1 ? name[1] : "VarChar", arg.Substring(eq + 1) };
			}
			connection.AutoCommit = false;
			bool pending = false;
			IDbConnection db = connection.Db(ConnectionType.Query);
			IDbCommand running = null;
			bool done = false;
			var stop = new UnixSignal(Signum.SIGINT);
			var stopButton = new Thread(() =>
			{
				while (!done)
				{
					if (!stop.WaitOne(200, false))
						continue;
					stop.Reset();
					IDbCommand command = running;
					if (command != null)
						connection.Cancel(command);
				}
			});
			stopButton.Start();
			try
			{
				foreach (Chunk chunk in Statements(connection, args[0]))
				{
					var context = new SpecialExecuteContext(chunk, connection, db);
					connection.SpecialExecute(context);
					string text = connection.PrepareSqlText(context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.Complete ? context.Sql : chunk.Text, chunk.ChunkType);
					Console.WriteLine("> " + connection.GetCommandDisplayText(text, true));
					string word = text.Trim().ToUpperInvariant();
					if (word == "COMMIT" || word == "ROLLBACK")
					{
						if (word == "COMMIT")
							connection.Commit();
						else
							connection.Rollback();
						pending = false;
						Console.WriteLine(word == "COMMIT" ? "Committed." : "Rolled back.");
						continue;
					}
					var parameters = new List<IDataParameter>();
					text = Bind.Replace(text, m =>
					{
						if (!m.Groups[1].Success)
							return m.Value;
						string[] value;
						if (!values.TryGetValue(m.Groups[1].Value, out value))
							throw new ArgumentException("no value given for :" + m.Groups[1].Value);
						IDataParameter parameter = connection.CreateParameter(null, null);
						connection.AssignParameterType(parameter, value[0], null);
						connection.AssignParameterValue(parameter, value[1]);
						parameters.Add(parameter);
						return connection.ParameterMarker;
					});
					ToadDataAdapter adapter = connection.Adapter(db, text);
					foreach (IDataParameter parameter in parameters)
						adapter.DbDataAdapter.SelectCommand.Parameters.Add(parameter);
					var table = new FastTable();
					running = adapter.DbDataAdapter.SelectCommand;
					adapter.Fill(table);
					running = null;
					if (table.Columns.Count > 0)
						Print(table);
					else
					{
						Console.WriteLine(adapter.RecordsAffected + " row(s) affected.");
						pending = true;
					}
				}
			}
			finally
			{
				done = true;
				stopButton.Join();
				stop.Dispose();
				connection.Release(db);
			}
			if (pending)
				Console.WriteLine("Not committed: rolled back.");
			return 0;
		}

		/// <summary>
		/// The editor's statements: the script split into batches at each line that holds the connection's batch
		/// terminator alone, and each batch by the connection's parser at its statement terminator.
		/// </summary>
		private static IEnumerable<Chunk> Statements(OdbcToadConnection connection, string script)
		{
			var parser = (ParserShell)connection.Parser;
			parser.Shell.StatementTerminator = connection.StatementTerminator;
			string[] batches = connection.BatchSupported
				? Regex.Split(script, @"^[ \t]*" + Regex.Escape(connection.BatchTerminator) + @"[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase)
				: new[] { script };
			return batches.SelectMany(parser.Chunks);
		}

		/// <summary>
		/// cross-query "&lt;select&gt;" &lt;name&gt;[:&lt;provider type&gt;]="&lt;connection string&gt;" ...: the host's cross
		/// query. Each named connection is opened (provider type Access: through the Access provider), the
		/// cross-query connection is made over the connection's options, and each statement goes through its
		/// SpecialExecute: the statement as mapped, the connection it runs on, then its rows.
		/// </summary>
		public static int CrossQuery(OdbcToadConnection connection, string[] args)
		{
			var opened = new List<Connection>();
			try
			{
				foreach (string arg in args.Skip(1))
				{
					int eq = arg.IndexOf('=');
					string[] name = arg.Substring(0, eq).Split(new[] { ':' }, 2);
					OdbcConnectMediator mediator = Mediator(arg.Substring(eq + 1));
					mediator.Name = name[0];
					OdbcProvider provider = name.Length > 1 && name[1] == "Access" ? new AccessProvider() : new OdbcProvider();
					mediator.ProviderType = provider.Type;
					opened.Add(provider.CreateConnection(mediator));
					opened.Last().Connect();
				}
				OdbcToadConnection hub = new AccessProvider().CreateHeterogeneousQueryConnection(connection.ConnectOptions);
				opened.Add(hub);
				hub.Connect();
				foreach (Chunk chunk in Statements(hub, args[0]))
				{
					var context = new SpecialExecuteContext(chunk, hub, null);
					hub.SpecialExecute(context);
					string sql = context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.Complete ? context.Sql : chunk.Text;
					Console.WriteLine("> " + hub.GetCommandDisplayText(sql, true));
					Console.WriteLine("On: " + context.Connection.Name);
					IDbConnection db = context.Connection.Db(ConnectionType.Query);
					try
					{
						var table = new FastTable();
						context.Connection.Adapter(db, sql).Fill(table);
						Print(table);
					}
					finally
					{
						context.Connection.Release(db);
					}
				}
			}
			finally
			{
				foreach (Connection open in opened)
					open.Close();
			}
			return 0;
		}

		/// <summary>
		/// count &lt;table location&gt;: the table's row count from the host's TableRowCount SQL.
		/// </summary>
		public static int Count(OdbcToadConnection connection, string location)
		{
			ITrl table = TrlScheme.CreateTrl(location, connection);
			IDbConnection db = connection.Db(ConnectionType.Query);
			try
			{
				var result = new FastTable();
				connection.Adapter(db, table.Parser, CommonSql.TableRowCount.String(connection)).Fill(result);
				Console.WriteLine(Convert.ToString(result.Rows[0][0], CultureInfo.InvariantCulture));
			}
			finally
			{
				connection.Release(db);
			}
			return 0;
		}

		/// <summary>
		/// save &lt;table location&gt; update col=value ... where col=value ... | insert col=value ... |
		/// delete where col=value ...: the grid's save of one changed, added or deleted row. The table's data
		/// is read as the data tab reads it; "where" picks the one row whose shown values match; a value goes
		/// through the column's cell editor; an empty value is NULL.
		/// </summary>
		public static int Save(OdbcToadConnection connection, string[] args)
		{
			ITrl trl = TrlScheme.CreateTrl(args[0], connection);
			string action = args[1];
			int where = Array.IndexOf(args, "where");
			string[] sets = args.Skip(2).Take((where < 0 ? args.Length : where) - 2).ToArray();
			string[] keys = where < 0 ? new string[0] : args.Skip(where + 1).ToArray();
			IDbConnection db = connection.Db(ConnectionType.Data);
			try
			{
				ToadDataAdapter adapter = connection.Adapter(db, trl.Parser, CommonSql.SelectTableData.String(connection));
				var data = new FastTable();
				adapter.Fill(data);
				DataTable table = data.GetDataTable(null);
				table.Locale = CultureInfo.InvariantCulture;
				DataRow row;
				if (action == "insert")
				{
					row = table.NewRow();
					table.Rows.Add(row);
				}
				else
				{
					DataRow[] found = table.Rows.Cast<DataRow>().Where(r => keys.All(k => Shown(r[Column(k)]) == Value(k))).ToArray();
					if (found.Length != 1)
						throw new ArgumentException(found.Length + " rows match the where values; one must");
					row = found[0];
				}
				var repository = new PersistentRepository();
				foreach (string set in sets)
				{
					// Typed into the column's cell, whose editor the connection gives.
					RepositoryItem editor = connection.GetRepositoryItem(data.Columns[Column(set)], repository);
					row[Column(set)] = Value(set) == null ? DBNull.Value : editor == null ? Value(set) : editor.ParseEditText(Value(set));
				}
				if (action == "delete")
					row.Delete();
				DataTable changes = table.GetChanges();
				object builder = connection.GetCommandBuilder(adapter.DbDataAdapter);
				connection.PrepareCommandBuilder(builder);
				IDbCommand command = action == "insert" ? connection.GetInsertCommand(builder)
					: action == "delete" ? connection.GetDeleteCommand(changes, builder)
					: connection.GetUpdateCommand(changes, builder);
				DataRow changed = changes.Rows[0];
				foreach (IDataParameter parameter in command.Parameters)
				{
					DataRowVersion version = changed.RowState == DataRowState.Deleted ? DataRowVersion.Original : parameter.SourceVersion;
					connection.AssignParameterValue(parameter, changed[parameter.SourceColumn, version]);
				}
				Console.WriteLine(command.CommandText);
				Console.WriteLine(command.ExecuteNonQuery() + " row(s) saved.");
			}
			finally
			{
				connection.Release(db);
			}
			return 0;
		}

		private static string Column(string assignment)
		{
			return assignment.Substring(0, assignment.IndexOf('='));
		}

		private static string Value(string assignment)
		{
			string value = assignment.Substring(assignment.IndexOf('=') + 1);
			return value.Length == 0 ? null : value;
		}

		/// <summary>
		/// inserts &lt;table location&gt;: the table's rows as INSERT statements, as the grid copies them.
		/// </summary>
		public static int Inserts(OdbcToadConnection connection, string location)
		{
			var trl = (TableTrl)TrlScheme.CreateTrl(location, connection);
			TrlCollection columns = trl.GetColumnTrls();
			IDbConnection db = connection.Db(ConnectionType.Query);
			try
			{
				var data = new FastTable();
				connection.Adapter(db, trl.Parser, CommonSql.SelectTableData.String(connection)).Fill(data);
				string head = "INSERT INTO " + connection.Scheme.GetObjectName(trl, connection.Scheme) + " ("
					+ string.Join(", ", data.Columns.Select(c => connection.Scheme.GetSqlName(connection, c.ColumnName))) + ") VALUES (";
				foreach (FastRow row in data.Rows)
				{
					var values = new StringBuilder();
					if (!connection.GenerateInsertValues(row, values, columns))
						values.Append(string.Join(", ", data.Columns.Select((c, i) => Literal(connection, row[i], columns[i] as ITrlDatatype))));
					Console.WriteLine(head + values + ");");
				}
			}
			finally
			{
				connection.Release(db);
			}
			return 0;
		}

		// The grid's own literal when the connection writes none: dates through the connection, other values plainly.
		private static string Literal(OdbcToadConnection connection, object value, ITrlDatatype column)
		{
			string text;
			bool quote;
			if (connection.TryDateTimeColumnValue(value, out text, column, null, false))
				return text == null ? "NULL" : "'" + text + "'";
			if (connection.ValueToSQLLiteral(value, out quote, out text, false))
				return quote ? "'" + text + "'" : text;
			return "'" + value.ToString().Replace("'", "''") + "'";
		}

		private static string Shown(object value)
		{
			return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		// The rows under a header of column names, values separated by " | ", NULL for SQL NULL.
		private static void Print(FastTable table)
		{
			Console.WriteLine(string.Join(" | ", table.Columns.Select(c => c.ColumnName)));
			foreach (FastRow row in table.Rows)
				Console.WriteLine(string.Join(" | ", row.ItemArray.Select(v => Shown(v) ?? "NULL")));
			Console.WriteLine(table.Rows.Count + " row(s).");
		}
	}
}

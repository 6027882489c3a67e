/*
 * Exercises the connection's SQL path as the editor uses it: statements are parsed into chunks,
 * prepared, run through the connection's adapter with ODBC binds, then committed or rolled back.
 * The file also covers driver errors, cancelling, templates, the data tab, row saving through the
 * command builder, insert values and parameter types. Theories run the same steps on a new SQLite
 * file and on the PostgreSQL source; scratch tables on PostgreSQL go in schema public, apart from
 * shop. A test takes a connection with Db and gives it back with Release before Close. Rows or
 * tables a test changes are reset through a separate plain ODBC connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Quest.FastData;
using Quest.QP5;
using Quest.Toad.Db;
using Quest.Toad.Loading;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Parser;
using Quest.Toad.Trl;
using Xunit;

namespace Quest.Toad.Odbc.Tests
{
	public class SqlTests
	{
		// The source and the schema part of its names in SQL text (PostgreSQL: a schema of our own objects).
		private static string[] Source(string name)
		{
			// sqlite gets a new file on each call, so every theory case works on its own copy. Any
			// other name means PostgreSQL.
			return name == "sqlite" ? new[] { Sources.NewSqlite(), "" } : new[] { Sources.Postgres, "public." };
		}

		// One statement as the editor runs it: prepared by the connection, read through its adapter.
		private static FastTable Run(OdbcToadConnection connection, IDbConnection db, string sql, params IDataParameter[] binds)
		{
			// PrepareSqlText runs first with chunk type Other. The binds are added to the select
			// command in the order given, which is the order of the ? markers.
			ToadDataAdapter adapter = connection.Adapter(db, connection.PrepareSqlText(sql, ChunkTypes.Other));
			foreach (IDataParameter bind in binds)
				adapter.DbDataAdapter.SelectCommand.Parameters.Add(bind);
			var table = new FastTable();
			adapter.Fill(table);
			return table;
		}

		/// <summary>
		/// Runs the SQL on its own ODBC connection, outside the plug-in, so set-up and clean-up do
		/// not depend on the connection under test.
		/// </summary>
		private static void Plain(string connectString, string sql)
		{
			using (var connection = new OdbcConnection(connectString))
			{
				connection.Open();
				using (var command = new OdbcCommand(sql, connection))
					command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// AutoCommit is off. An update bound to 7.25 is seen on the same connection, and Rollback
		/// brings the amount back to 20.5. An insert committed before a Rollback stays, so the
		/// count ends at 2.
		/// </summary>
		[Theory]
		[InlineData("sqlite")]
		[InlineData("postgres")]
		public void StatementsRunWithBindsAndEndInCommitOrRollback(string name)
		{
			string[] source = Source(name);
			string table = source[1] + "sql_rows";
			Plain(source[0], "CREATE TABLE " + table + " (id integer PRIMARY KEY, amount numeric(10,2))");
			try
			{
				Plain(source[0], "INSERT INTO " + table + " VALUES (1, 20.5)");
				OdbcToadConnection connection = Sources.Connect(source[0]);
				connection.AutoCommit = false;
				IDbConnection db = connection.Db(ConnectionType.Query);
				try
				{
					Chunk[] chunks = ((ParserShell)connection.Parser).Chunks(
						"SELECT amount FROM " + table + " WHERE id = 1;\nUPDATE " + table + " SET amount = ? WHERE id = 1;").ToArray();
					Assert.Equal(new[] { ChunkTypes.SelectStatement, ChunkTypes.UpdateStatement }, chunks.Select(c => c.ChunkType).ToArray());
					Assert.Equal(20.5m, Convert.ToDecimal(Run(connection, db, chunks[0].Text).Rows[0][0]));

					// The type name Double with no extra information; the value goes in through
					// AssignParameterValue, as the grid sets it.
					IDataParameter amount = connection.CreateParameter("Double", null);
					connection.AssignParameterValue(amount, 7.25);
					Run(connection, db, chunks[1].Text, amount);
					Assert.Equal(7.25m, Convert.ToDecimal(Run(connection, db, chunks[0].Text).Rows[0][0]));
					connection.Rollback();
					Assert.Equal(20.5m, Convert.ToDecimal(Run(connection, db, chunks[0].Text).Rows[0][0]));

					IDataParameter id = connection.CreateParameter("Integer", null);
					connection.AssignParameterValue(id, 2);
					Run(connection, db, "INSERT INTO " + table + " (id) VALUES (?)", id);
					connection.Commit();
					// Nothing is left to undo after Commit, so row 2 stays and the count of rows 1
					// and 2 is 2.
					connection.Rollback();
					Assert.Equal(2L, Convert.ToInt64(Run(connection, db, "SELECT count(*) FROM " + table).Rows[0][0]));
				}
				finally
				{
					connection.Release(db);
					connection.Close();
				}
			}
			finally
			{
				// Dropped even when an assertion fails, because PostgreSQL keeps the table between
				// runs and the next CREATE TABLE would fail.
				Plain(source[0], "DROP TABLE " + table);
			}
		}

		/// <summary>
		/// A misspelled keyword reaches the caller as the driver's OdbcException. Both drivers'
		/// messages contain the words syntax error.
		/// </summary>
		[Theory]
		[InlineData("sqlite")]
		[InlineData("postgres")]
		public void SyntaxErrorReachesTheCallerWithTheDriversMessage(string name)
		{
			OdbcToadConnection connection = Sources.Connect(Source(name)[0]);
			IDbConnection db = connection.Db(ConnectionType.Query);
			try
			{
				var error = Assert.Throws<OdbcException>(() => Run(connection, db, "SELEC 1"));
				Assert.Contains("syntax error", error.Message);
			}
			finally
			{
				connection.Release(db);
				connection.Close();
			}
		}

		/// <summary>
		/// Options appended to the connection string take effect. With AutoCommit off,
		/// IsolationLevel=8 is expected to show as serializable. StripComments=true removes a
		/// trailing -- comment from the prepared text.
		/// </summary>
		[Fact]
		public void ConnectOptionsOfTheConnectionStringSetIsolationAndStripComments()
		{
			Sources.Use(Sources.Postgres + ";IsolationLevel=8;StripComments=true", connection =>
			{
				connection.AutoCommit = false;
				IDbConnection db = connection.Db(ConnectionType.Query);
				try
				{
					Assert.Equal("serializable", Run(connection, db, "SHOW transaction_isolation").Rows[0][0]);
					Assert.DoesNotContain("note", connection.PrepareSqlText("SELECT 1 -- note", ChunkTypes.SelectStatement));
				}
				finally
				{
					connection.Release(db);
				}
			});
		}

		[Fact]
		public void InterruptCancelsTheRunningStatementWithTheDriversMessage()
		{
			Sources.Use(Sources.Postgres, connection =>
			{
				var watch = Stopwatch.StartNew();
				// Two seconds in, the timer sends SIGINT to this test process through the kill
				// command while the 30-second sleep is still running.
				using (new Timer(_ => Process.Start("kill", "-INT " + Process.GetCurrentProcess().Id), null, 2000, Timeout.Infinite))
				{
					var error = Assert.Throws<OdbcException>(() => Example.Program.Sql(connection, new[] { "SELECT pg_sleep(30)" }));
					Assert.Contains("canceling statement due to user request", error.Message);
				}
				// Must end between 2 and 10 seconds, so the statement was cut off and did not
				// sleep its full 30.
				Assert.InRange(watch.Elapsed.TotalSeconds, 2, 10);
			});
		}

		/// <summary>
		/// The plain select template quotes the table and, where the source has schemas, puts a
		/// quoted schema before it. The limited form puts the row limit after TOP. The database
		/// change template is only a comment, and the table comment template is empty. The row
		/// count through the node's parser quotes each part, giving for example "shop"."orders",
		/// and finds 3 rows on both sources.
		/// </summary>
		[Fact]
		public void TemplatesNameTablesByTheSourcesNameParts()
		{
			foreach (string[] source in new[] {
				new[] { Sources.NewSqlite(), "TABLE//orders", "", "\"orders\"" },
				new[] { Sources.Postgres, "TABLE/shop/orders", "{{Quote(?)}}.", "\"shop\".\"orders\"" } })
			{
				OdbcToadConnection connection = Sources.Connect(source[0]);
				IDbConnection db = connection.Db(ConnectionType.Query);
				try
				{
					Assert.Equal("SELECT * FROM " + source[2] + "{{Quote(?)}}", CommonSql.SelectTableData.String(connection));
					Assert.Equal("SELECT TOP {{Unquote(?)}} * FROM " + source[2] + "{{Quote(?)}}", CommonSql.SelectTableDataLimited.String(connection));
					Assert.StartsWith("--", CommonSql.ChangeCurrentDatabase.String(connection));
					Assert.Equal("", CommonSQLEvents.SelectTableComment.String(connection));

					ITrl table = TrlScheme.CreateTrl(connection.TypeTrl.Location + source[1], connection);
					ToadDataAdapter count = connection.Adapter(db, table.Parser, CommonSql.TableRowCount.String(connection));
					Assert.Equal("SELECT COUNT(*) FROM " + source[3], count.DbDataAdapter.SelectCommand.CommandText);
					var result = new FastTable();
					count.Fill(result);
					Assert.Equal(3L, Convert.ToInt64(result.Rows[0][0]));
				}
				finally
				{
					connection.Release(db);
					connection.Close();
				}
			}
		}

		/// <summary>
		/// A connection of another type with no mediator and no driver connection; it serves only
		/// to look up templates by its type.
		/// </summary>
		private sealed class OtherConnection : Connection
		{
			public OtherConnection()
				: base(null, null)
			{
			}

			public override string Type
			{
				get { return "Other"; }
			}

			protected override IDbConnection CreateConnection()
			{
				return null;
			}
		}

		/// <summary>
		/// Loading the plug-in leaves other types' templates alone. A row-count template added for
		/// type Other at version 1.0 is found for it. The select template, which has nothing added
		/// under Other, gives null.
		/// </summary>
		[Fact]
		public void OtherConnectionTypesKeepTheirTemplates()
		{
			PluginLoader.Load("Quest.Toad.Odbc");
			CommonSql.TableRowCount.Add("SELECT count(*) FROM {{Quote(?)}}", "Other", "1.0");
			Assert.Equal("SELECT count(*) FROM {{Quote(?)}}", CommonSql.TableRowCount.String(new OtherConnection()));
			Assert.Null(CommonSql.SelectTableData.String(new OtherConnection()));
		}

		/// <summary>
		/// The data tab lists the four columns in table order. It keeps the third row's amount, and
		/// its NULL date comes back as DBNull.
		/// </summary>
		[Theory]
		[InlineData("sqlite", "TABLE//orders")]
		[InlineData("postgres", "TABLE/shop/orders")]
		public void DataTabShowsTheTableRowsUpToItsLimit(string name, string location)
		{
			OdbcToadConnection connection = Sources.Connect(Source(name)[0]);
			try
			{
				var table = (TableTrl)TrlScheme.CreateTrl(connection.TypeTrl.Location + location, connection);
				Func<Quest.Toad.Trl.DataTabShowTrl> dataTab = () => table.GetTrls().OfType<Quest.Toad.Trl.DataTabShowTrl>().Single();
				FastTable rows = dataTab().FastTable;
				Assert.Equal(new[] { "id", "customer_id", "amount", "placed" }, rows.Columns.Select(c => c.ColumnName));
				Assert.Equal(3, Convert.ToInt32(rows.Rows[2]["id"]));
				Assert.Equal(20.5m, Convert.ToDecimal(rows.Rows[2]["amount"]));
				Assert.Equal(DBNull.Value, rows.Rows[2]["placed"]);

				// The tab is taken from the node again before ReadRows is set to 2, and then it
				// reads only 2 rows.
				Quest.Toad.Trl.DataTabShowTrl limited = dataTab();
				limited.ReadRows = 2;
				Assert.Equal(2, limited.FastTable.Count);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Edits made in a DataTable copy of the data are saved one row at a time with the command
		/// builder's commands, as the grid saves them. Row 3's amount is updated with a key on id,
		/// row 2 is deleted and row 7 is inserted. Reading back gives 1:50, 3:99.5 and 7:1.25.
		/// </summary>
		[Fact]
		public void EditedRowIsSavedThroughTheBuildersCommandsAndReadBack()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			IDbConnection db = connection.Db(ConnectionType.Data);
			try
			{
				ITrl trl = TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE//orders", connection);
				ToadDataAdapter adapter = connection.Adapter(db, trl.Parser, CommonSql.SelectTableData.String(connection));
				var data = new FastTable();
				adapter.Fill(data);
				DataTable table = data.GetDataTable(null);
				table.Rows[2]["amount"] = 99.5m;
				table.Rows[1].Delete();
				object builder = connection.GetCommandBuilder(adapter.DbDataAdapter);
				// Runs before any command is asked of the builder.
				connection.PrepareCommandBuilder(builder);

				// Holds only the modified row, so changes.Rows[0] is the order with id 3.
				DataTable changes = table.GetChanges(DataRowState.Modified);
				IDbCommand update = connection.GetUpdateCommand(changes, builder);
				Assert.Equal("UPDATE \"orders\" SET \"amount\" = ? WHERE ((\"id\" = ?))", update.CommandText);
				Save(connection, update, changes.Rows[0]);
				DataTable deleted = table.GetChanges(DataRowState.Deleted);
				Save(connection, connection.GetDeleteCommand(deleted, builder), deleted.Rows[0]);
				DataRow added = table.NewRow();
				added.ItemArray = new object[] { 7, 2, 1.25m, DBNull.Value };
				table.Rows.Add(added);
				// The new row, NULL date included, supplies the insert's values through Save.
				Save(connection, connection.GetInsertCommand(builder), added);

				FastTable saved = Run(connection, db, "SELECT id, amount FROM orders ORDER BY id");
				Assert.Equal(new[] { "1:50", "3:99.5", "7:1.25" }, saved.Rows.Select(r => r[0] + ":" + Convert.ToDecimal(r[1])));
			}
			finally
			{
				connection.Release(db);
				connection.Close();
			}
		}

		/// <summary>
		/// The date is given as text for column placed and saved through the example program's Save
		/// with a where clause on id 3. Save must return 0, and reading the row back gives the same
		/// text.
		/// </summary>
		[Theory]
		[InlineData("sqlite", "TABLE//orders")]
		[InlineData("postgres", "TABLE/shop/orders")]
		public void DateTypedIntoItsCellIsSavedThroughTheColumnEditor(string name, string location)
		{
			string[] source = Source(name);
			// The table is qualified with shop, not with Source's public prefix, because the row
			// lives in shop.orders.
			string table = (name == "sqlite" ? "" : "shop.") + "orders";
			OdbcToadConnection connection = Sources.Connect(source[0]);
			try
			{
				Assert.Equal(0, Example.Program.Save(connection, new[] { connection.TypeTrlPath + location, "update", "placed=2024-05-06", "where", "id=3" }));
				IDbConnection db = connection.Db(ConnectionType.Query);
				try
				{
					Assert.Equal("2024-05-06", Run(connection, db, "SELECT placed FROM " + table + " WHERE id = 3").Rows[0][0].ToString());
				}
				finally
				{
					connection.Release(db);
				}
			}
			finally
			{
				connection.Close();
				// Row 3 is set back to NULL through a plain connection, so the PostgreSQL source
				// keeps its starting rows; the SQLite file is new on each run in any case.
				Plain(source[0], "UPDATE " + table + " SET placed = NULL WHERE id = 3");
			}
		}

		// The grid's part: the command's parameters take the row's values, then it runs.
		private static void Save(OdbcToadConnection connection, IDbCommand command, DataRow row)
		{
			// A deleted row has no current values, so its key comes from the Original version;
			// other rows bind their Current values. Each parameter finds its column through
			// SourceColumn.
			foreach (IDataParameter parameter in command.Parameters)
				connection.AssignParameterValue(parameter, row[parameter.SourceColumn, row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current]);
			// Each command must change exactly one row.
			Assert.Equal(1, command.ExecuteNonQuery());
		}

		/// <summary>
		/// GenerateInsertValues writes a row's values separated by commas. Text goes in single
		/// quotes with an embedded quote doubled, numbers are written plain and NULL is written as
		/// null. TryDateTimeColumnValue writes only the date part for the date column and returns
		/// null text for DBNull.
		/// </summary>
		[Fact]
		public void InsertValuesForTextNumberDateAndNull()
		{
			string source = Sources.NewSqlite();
			Plain(source, "UPDATE customers SET name = 'O''Neil' WHERE id = 2");
			OdbcToadConnection connection = Sources.Connect(source);
			IDbConnection db = connection.Db(ConnectionType.Query);
			try
			{
				Func<string, string[]> values = name =>
				{
					var table = (TableTrl)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE//" + name, connection);
					TrlCollection columns = table.GetColumnTrls();
					return Run(connection, db, "SELECT * FROM " + name).Rows.Select(row =>
					{
						var builder = new StringBuilder();
						Assert.True(connection.GenerateInsertValues(row, builder, columns));
						return builder.ToString();
					}).ToArray();
				};
				Assert.Equal(new[] { "1,'Ann'", "2,'O''Neil'" }, values("customers"));
				Assert.Equal(new[] { "1,1,50,'2024-01-02'", "2,1,150,'2024-02-03'", "3,2,20.5,null" }, values("orders"));

				string text;
				var placed = (ITrlDatatype)((TableTrl)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE//orders", connection)).GetColumnByName("placed");
				Assert.True(connection.TryDateTimeColumnValue(new DateTime(2024, 1, 2, 10, 30, 0), out text, placed, null, false));
				Assert.Equal("2024-01-02", text);
				Assert.True(connection.TryDateTimeColumnValue(DBNull.Value, out text, placed, null, false));
				Assert.Null(text);
			}
			finally
			{
				connection.Release(db);
				connection.Close();
			}
		}

		/// <summary>
		/// CreateParameter maps a type name to a parameter. counter reports as Int and keeps its
		/// extra information text. An unknown name falls back to DbType.String, and a null value is
		/// stored as DBNull.
		/// </summary>
		[Fact]
		public void ParameterTypesFollowTheTypeNames()
		{
			OdbcToadConnection connection = Sources.Create(Sources.NewSqlite());
			IDataParameter counter = connection.CreateParameter("counter", "10,5,2");
			Assert.Equal("Int", connection.GetDataTypeName(counter));
			Assert.Equal("10,5,2", connection.GetOtherInformation(counter));
			IDataParameter unknown = connection.CreateParameter("no such type", null);
			Assert.Equal(DbType.String, unknown.DbType);
			connection.AssignParameterValue(unknown, null);
			Assert.Equal(DBNull.Value, unknown.Value);

			// An integer of each width binds as the integer argument of a PostgreSQL function.
			Sources.Use(Sources.Postgres, postgres =>
			{
				IDbConnection db = postgres.Db(ConnectionType.Query);
				try
				{
					// Each tuple holds a type name, a customer id and the expected total. Customer
					// 1 gives 200, customer 2 gives 20.5, and -1 gives 0.
					foreach (var bind in new[] { Tuple.Create("TinyInt", 1, 200m), Tuple.Create("SmallInt", 2, 20.5m), Tuple.Create("Int", -1, 0m) })
					{
						IDataParameter customer = postgres.CreateParameter(bind.Item1, null);
						postgres.AssignParameterValue(customer, bind.Item2);
						Assert.Equal(bind.Item3, Convert.ToDecimal(Run(postgres, db, "SELECT shop.order_total(?)", customer).Rows[0][0]));
					}
				}
				finally
				{
					postgres.Release(db);
				}
			});
		}

		/// <summary>
		/// With true, the PWD value inside the bracketed ODBC connect string is masked, and the
		/// rest of the statement is kept as it was.
		/// </summary>
		[Fact]
		public void PasswordOfAnOdbcTableReferenceIsMaskedInShownSql()
		{
			OdbcToadConnection connection = Sources.Create(Sources.NewSqlite());
			Assert.Equal("SELECT * FROM [ODBC;DSN=shop;UID=ann;PWD=\u25CF\u25CF\u25CF\u25CF\u25CF\u25CF].orders WHERE id = 1",
				connection.GetCommandDisplayText("SELECT * FROM [ODBC;DSN=shop;UID=ann;PWD=secret].orders WHERE id = 1", true));
		}

		/// <summary>
		/// OdbcQuote puts a bare name that holds a space in double quotes and leaves a name that is
		/// already quoted as it is, so both forms give the same text.
		/// </summary>
		[Fact]
		public void OdbcQuoteQuotesANameWithASpaceOnce()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				IDataParameter[] binds;
				Assert.Equal("SELECT * FROM \"order lines\", \"order lines\"",
					SqlFunction.EvaluateSql(connection, "SELECT * FROM {{OdbcQuote(order lines)}}, {{OdbcQuote(\"order lines\")}}", null, out binds));
			}
			finally
			{
				connection.Close();
			}
		}
	}
}

/*
 * Exercises the plug-in's services beyond browsing: explain plans, the cross query hub that hands
 * a statement to another open connection, ODBC strings and their password modes, spreadsheet range
 * naming, code insight, the query builder engine, security classes, docked help and driver
 * metadata. Most facts open a connection through Sources, assert on it and close it in a finally
 * block. Cross query facts build a hub from the example program's mediator, parse the statement
 * into one chunk and call SpecialExecute on it. Temporary files go under the temp folder's
 * odbc-plugin-tests directory with a new GUID as their name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;
using Quest.QP5;
using Quest.Toad.Access;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Odbc.Help;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Odbc.Tests
{
	public class ServicesTests
	{
		/// <summary>
		/// SQLite has no plan support, so CanExplain is false and the plan text is empty.
		/// SaveExplainPlan still writes the XML frame: Provider set to Odbc, a Connection node and
		/// an XPLAN element nested in XPLAN.
		/// </summary>
		[Fact]
		public void NoOdbcDriverExplainsAndTheEmptyPlanIsSavedAsTheHostSavesIt()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				Assert.False(connection.CanExplain());
				Assert.Equal(string.Empty, connection.GenerateExplainPlan("SELECT * FROM orders", null, new object[0]));
				// The folder already exists because NewSqlite made it for the database file at the
				// start of the test.
				string file = Path.Combine(Path.GetTempPath(), "odbc-plugin-tests", Guid.NewGuid().ToString("N") + ".xml");
				connection.SaveExplainPlan(file);
				var saved = new XmlDocument();
				saved.Load(file);
				Assert.Equal("Odbc", saved.SelectSingleNode("/Save/Provider").InnerText);
				Assert.NotNull(saved.SelectSingleNode("/Save/Connection"));
				Assert.NotNull(saved.SelectSingleNode("/Save/XPLAN/XPLAN"));
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The access provider turns an ordinary ODBC mediator into a heterogeneous connection. The
		/// helper does not call Connect; only the fact that needs an open hub connects it.
		/// </summary>
		private static OdbcToadConnection CrossQueryHub(string engine)
		{
			return new AccessProvider().CreateHeterogeneousQueryConnection(Example.Program.Mediator(engine));
		}

		/// <summary>
		/// Opens a plain ODBC connection under a chosen Name and ProviderType. The cross query
		/// facts address such connections by that name in their SQL, as in book..orders and "shop
		/// pg".shop.orders.
		/// </summary>
		private static OdbcToadConnection Named(string connectString, string name, string providerType)
		{
			OdbcConnectMediator mediator = Example.Program.Mediator(connectString);
			mediator.Name = name;
			mediator.ProviderType = providerType;
			var connection = (OdbcToadConnection)new OdbcProvider().CreateConnection(mediator);
			connection.Connect();
			return connection;
		}

		/// <summary>
		/// Parses the SQL with the BASIC shell, and Single throws unless exactly one chunk comes
		/// back. After SpecialExecute the context holds the outcome: Processing, the connection
		/// chosen and the rewritten Sql.
		/// </summary>
		private static SpecialExecuteContext CrossQuery(OdbcToadConnection hub, string sql)
		{
			var context = new SpecialExecuteContext(new Shell(Language.BASIC).Chunks(sql).Single(), hub, null);
			hub.SpecialExecute(context);
			return context;
		}

		/// <summary>
		/// book..orders names the connection book with an empty middle part. The hub hands the
		/// statement to that connection with the prefix removed. Run there, it returns only order
		/// 2, the single order whose amount of 150 is above 100.
		/// </summary>
		[Fact]
		public void CrossQueryRunsAnObjectOfAFileSourceOnItsOwnConnection()
		{
			OdbcToadConnection hub = CrossQueryHub(Sources.NewSqlite());
			// The name book is the prefix the SQL below addresses.
			OdbcToadConnection book = Named(Sources.NewSqlite(), "book", "Access");
			try
			{
				Assert.True(hub.Capabilities.Heterogeneous);
				SpecialExecuteContext context = CrossQuery(hub, "SELECT o.id FROM book..orders o WHERE o.amount > 100");
				Assert.Equal(SpecialExecuteContext.SpecialExecuteProcessing.Complete, context.Processing);
				Assert.Same(book, context.Connection);
				Assert.Equal("SELECT o.id FROM orders o WHERE o.amount > 100", context.Sql);
				using (IDataReader reader = book.Query(context.Sql))
				{
					Assert.True(reader.Read());
					Assert.Equal(2, Convert.ToInt32(reader[0]));
					Assert.False(reader.Read());
				}
			}
			finally
			{
				book.Close();
			}
		}

		/// <summary>
		/// Insert, update and delete are each refused with the same message, whatever table they
		/// name.
		/// </summary>
		[Fact]
		public void CrossQueryRefusesChangesOfData()
		{
			OdbcToadConnection hub = CrossQueryHub(Sources.NewSqlite());
			foreach (string sql in new[] { "INSERT INTO x.y VALUES (1)", "UPDATE x.y SET a = 1", "DELETE FROM x.y" })
			{
				var error = Assert.Throws<DatabaseException>(() => CrossQuery(hub, sql));
				Assert.Equal("Insert, delete & insert statement not supported on cross query connection", error.Message);
			}
		}

		/// <summary>
		/// A host connection of its own kind (not ODBC), over a SQLite file.
		/// </summary>
		private sealed class NativeConnection : Connection
		{
			/// <summary>
			/// Returned by Type, so one class can report any host connection kind.
			/// </summary>
			private readonly string type;
			/// <summary>
			/// Read only by CreateConnection; the mediator is given just the name and the type.
			/// </summary>
			private readonly string connectString;

			public NativeConnection(string type, string name, string connectString)
				: base(null, new ConnectMediator { Name = name, ProviderType = type })
			{
				this.type = type;
				this.connectString = connectString;
			}

			public override string Type
			{
				get { return type; }
			}

			/// <summary>
			/// A new OdbcScheme is built on each read.
			/// </summary>
			public override TrlScheme Scheme
			{
				get { return new OdbcScheme(); }
			}

			/// <summary>
			/// The driver connection still goes through ODBC; only the reported Type sets this
			/// class apart.
			/// </summary>
			protected override IDbConnection CreateConnection()
			{
				return new System.Data.Odbc.OdbcConnection(connectString);
			}
		}

		/// <summary>
		/// An open connection named warehouse reports a native type rather than ODBC. Addressing it
		/// from the hub throws, and only the start of the message is checked.
		/// </summary>
		[Fact]
		public void CrossQueryRefusesNativeServersOfTheProfessionalEdition()
		{
			OdbcToadConnection hub = CrossQueryHub(Sources.NewSqlite());
			var db2 = new NativeConnection("DB2", "warehouse", Sources.NewSqlite());
			db2.Connect();
			try
			{
				var error = Assert.Throws<DatabaseException>(() => CrossQuery(hub, "SELECT * FROM warehouse.sales.orders"));
				Assert.StartsWith("Can not use warehouse natively in Cross Query without using the professional edition", error.Message);
			}
			finally
			{
				db2.Close();
			}
		}

		/// <summary>
		/// The hub is connected, and a connection whose name holds a space is open. The quoted
		/// three-part name still resolves to nothing the engine can address. The error message
		/// carries the name without its quotes.
		/// </summary>
		[Fact]
		public void CrossQueryGivesUpOnAnObjectNoSpellingAddresses()
		{
			OdbcToadConnection hub = CrossQueryHub(Sources.NewSqlite());
			hub.Connect();
			OdbcToadConnection shop = Named(Sources.Postgres, "shop pg", "ODBC");
			try
			{
				var error = Assert.Throws<DatabaseException>(() => CrossQuery(hub, "SELECT * FROM \"shop pg\".shop.orders"));
				Assert.Equal("Can't address object shop pg.shop.orders from cross query engine", error.Message);
			}
			finally
			{
				shop.Close();
				hub.Close();
			}
		}

		/// <summary>
		/// Asks for database shop in all four password modes. Masked shows PWD=XXX and never the
		/// real password, and excluded drops PWD altogether. Escaped wraps the string in an Odbc
		/// template call that has a {0} placeholder followed by the password as argument, and
		/// included keeps the password in place. The checks ignore case, so the key's spelling is
		/// not fixed.
		/// </summary>
		[Fact]
		public void OdbcStringOfACrossQueryMasksExcludesOrEscapesThePassword()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				string masked = connection.GetODBCString("shop", IncludePasswordEnum.MaskPassword);
				Assert.Contains("PWD=XXX", masked, StringComparison.OrdinalIgnoreCase);
				Assert.DoesNotContain("odbcpass", masked);
				Assert.DoesNotContain("PWD", connection.GetODBCString("shop", IncludePasswordEnum.ExcludePassword), StringComparison.OrdinalIgnoreCase);
				string escaped = connection.GetODBCString("shop", IncludePasswordEnum.EscapePassword);
				Assert.StartsWith("{{Odbc(\"", escaped);
				Assert.EndsWith("PWD={0},odbcpass\")}}", escaped, StringComparison.OrdinalIgnoreCase);
				Assert.Contains("PWD=odbcpass", connection.GetODBCString("shop", IncludePasswordEnum.Include), StringComparison.OrdinalIgnoreCase);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Creates the folder first, saves the workbook that fill builds as a new xlsx file, and
		/// returns its path.
		/// </summary>
		private static string NewWorkbook(Action<XLWorkbook> fill)
		{
			string file = Path.Combine(Path.GetTempPath(), "odbc-plugin-tests", Guid.NewGuid().ToString("N") + ".xlsx");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			using (var book = new XLWorkbook())
			{
				fill(book);
				book.SaveAs(file);
			}
			return file;
		}

		/// <summary>
		/// Connects through a spreadsheet mediator with AutoCreateRanges on. The connect must
		/// throw; the workbook is then reopened and its defined names are returned as a map from
		/// name to reference.
		/// </summary>
		private static Dictionary<string, string> ConnectWithAutoRanges(string workbook)
		{
			var mediator = new ExcelConnectMediator { ProviderType = "Excel", Name = "book", Database = workbook, AutoCreateRanges = true };
			var connection = new OdbcProvider().CreateConnection(mediator);
			// No spreadsheet ODBC driver is installed here: the connect ends after the ranges are named.
			Assert.Throws<DatabaseException>(() => connection.Connect());
			// Reopened from disk, so the names read are the ones the connect saved.
			using (var book = new XLWorkbook(workbook))
				return book.DefinedNames.ToDictionary(n => n.Name, n => n.RefersTo);
		}

		/// <summary>
		/// Only sheets with values get a range. Orders spans A1:B3, including the blank row 2. A
		/// sheet with one value gets a one-cell range. The empty sheet and the one with only a fill
		/// colour get none. Each name is AutoRange_ plus the sheet name with its space replaced by
		/// an underscore, and a sheet name that holds a space is quoted in the reference.
		/// </summary>
		[Fact]
		public void SpreadsheetConnectNamesTheUsedRangeOfEachSheetWithValues()
		{
			string workbook = NewWorkbook(book =>
			{
				var orders = book.AddWorksheet("Orders");
				orders.Cell("A1").Value = "id";
				orders.Cell("B1").Value = "amount";
				orders.Cell("A3").Value = 2;
				orders.Cell("B3").Value = 150;
				book.AddWorksheet("Big Orders").Cell("B2").Value = "x";
				book.AddWorksheet("Empty");
				book.AddWorksheet("Styled").Cell("C3").Style.Fill.BackgroundColor = XLColor.Yellow;
			});
			var names = ConnectWithAutoRanges(workbook);
			Assert.Equal(2, names.Count);
			Assert.Equal("Orders!$A$1:$B$3", names["AutoRange_Orders"]);
			Assert.Equal("'Big Orders'!$B$2:$B$2", names["AutoRange_Big_Orders"]);
		}

		/// <summary>
		/// A name AutoRange_Orders that already exists on A1:A2 is pointed at the used range A1:A4.
		/// The name is neither duplicated nor left as it was.
		/// </summary>
		[Fact]
		public void SpreadsheetConnectRepointsAnAutoRangeNamedBefore()
		{
			string workbook = NewWorkbook(book =>
			{
				var sheet = book.AddWorksheet("Orders");
				sheet.Cell("A1").Value = "id";
				sheet.Cell("A4").Value = 3;
				book.DefinedNames.Add("AutoRange_Orders", sheet.Range("A1:A2"));
			});
			Assert.Equal("Orders!$A$1:$A$4", ConnectWithAutoRanges(workbook)["AutoRange_Orders"]);
		}

		/// <summary>
		/// The dialect is kept per connection, since the same instance comes back twice. Schema
		/// shop has no owner node. ObjectLists gives, for each kind in this order, the names in the
		/// schema; it has a SYNONYM key even though only tables, views and procedures are checked.
		/// </summary>
		[Fact]
		public void CodeInsightOffersTheObjectsOfASchemaByTheShippedDefinition()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				var dialect = connection.Scheme.CodeInsight(connection);
				Assert.IsType<OdbcLanguageDialect>(dialect);
				Assert.Same(dialect, connection.Scheme.CodeInsight(connection));
				ITrl orders = TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/shop/orders", connection);
				Assert.Null(dialect.OwnerTrl(connection, orders.Parser.Schema));
				var lists = dialect.ObjectLists(connection, orders.Parser.Schema);
				Assert.Equal(new[] { "TABLE", "SYNONYM", "VIEW", "STOREDPROC" }, lists.Keys);
				Assert.Equal(new[] { "customers", "orders" }, lists["TABLE"]);
				Assert.Equal(new[] { "big_orders" }, lists["VIEW"]);
				Assert.Equal(new[] { "order_total" }, lists["STOREDPROC"]);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The hub's scheme and its code insight dialect are the heterogeneous kinds, even without
		/// connecting.
		/// </summary>
		[Fact]
		public void CrossQueryConnectionGetsTheHeterogeneousDialect()
		{
			OdbcToadConnection hub = CrossQueryHub(Sources.NewSqlite());
			Assert.IsType<HeterogeneousOdbcScheme>(hub.Scheme);
			Assert.IsType<HeterogeneousOdbcLanguageDialect>(hub.Scheme.CodeInsight(hub));
		}

		/// <summary>
		/// BuildTableName takes the schema from the node in Tag and qualifies the table with it. A
		/// date is written quoted as month-day-year, with the time of day dropped. Stdev maps to
		/// STDEV({0}) and is offered only when the second argument is false. No scalar functions
		/// are offered for this source.
		/// </summary>
		[Fact]
		public void QueryBuilderEngineQualifiesPostgresTablesAndWritesItsLiterals()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				var engine = new SqlEngineOdbc();
				ITrl orders = TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/shop/orders", connection);
				Assert.Equal("shop.orders", engine.BuildTableName(new TableObject { Name = "orders", Tag = orders }, null));
				Assert.Equal("'02-03-2024'", engine.FormatDateTime(connection, new DateTime(2024, 2, 3, 10, 9, 45)));
				Assert.Equal("STDEV({0})", engine.AggregateFunctionDisplayToSql(connection, "Stdev"));
				Assert.Contains("Stdev", engine.AggregateFunctions(connection, false).Cast<string>());
				Assert.DoesNotContain("Stdev", engine.AggregateFunctions(connection, true).Cast<string>());
				Assert.Empty(engine.ScalarFunctions(connection));
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The spreadsheet functions depend on the provider type alone: the connection is created
		/// but never connected. Each function carries $...$ placeholders for its arguments.
		/// </summary>
		[Fact]
		public void QueryBuilderOffersSpreadsheetFunctionsBySpreadsheetProviderType()
		{
			var connection = new OdbcProvider().CreateConnection(new ExcelConnectMediator { ProviderType = "Excel" });
			var functions = new SqlEngineOdbc().ScalarFunctions(connection).Cast<string>().ToList();
			Assert.Contains("CVDate($expression$)", functions);
			Assert.Contains("Year($dateexpression$)", functions);
		}

		/// <summary>
		/// Every class carries the facility Browser. The ids come in a fixed order: the table
		/// browser and its tabs, then the query browser and its tabs, then database.
		/// </summary>
		[Fact]
		public void SecurityClassesCoverTheTableQueryAndDatabaseBrowsers()
		{
			var classes = new SecurityProvider().GetSecurityClasses("Browser", null);
			Assert.All(classes, c => Assert.Equal("Browser", c.FacilityType));
			Assert.Equal(new[] { "TABLE", "TABLE.COLUMNS", "TABLE.DATA", "TABLE.INDEXES", "TABLE.PRIMARYKEYS", "TABLE.FOREIGNKEYS",
				"TABLE.PRIVILEGES", "TABLE.SCRIPT", "QUERY", "QUERY.COLUMNS", "QUERY.DATA", "DATABASE" }, classes.Select(c => c.Id));
		}

		/// <summary>
		/// Once DockedHelp is placed in a tool window, the window becomes closable and the help
		/// starts on the installed help links page. A change of document group to Schema switches
		/// the help to another page. When a copy of the start page exists in the application data
		/// folder, a new DockedHelp opens that copy instead.
		/// </summary>
		[Fact]
		public void DockedHelpFollowsTheDocumentGroupAndPrefersTheUsersStartPage()
		{
			string userPage = Path.Combine(Global.ApplicationDataDirectory, "Help", "helpnavlinks.htm");
			using (var form = new Form())
			{
				var window = new ActiproSoftware.UIStudio.Dock.ToolWindow();
				form.Controls.Add(window);
				form.Show();
				var help = new DockedHelp();
				window.Controls.Add(help);
				// Processes pending messages, so the control's set-up after being added has run
				// before its state is read.
				Application.DoEvents();
				var browser = (Quest.Toad.WebBrowser.BrowserControl)help.Controls["HelpBrowserControl"];
				Assert.Equal(ActiproSoftware.ComponentModel.DefaultableBoolean.True, window.CanClose);
				Assert.Equal(Global.ApplicationDirectory + "\\Help\\helpnavlinks.htm", browser.LocationURL);
				NotificationManager.DocumentGroupChanged(form, DocumentGroup.DocumentGroupEnum.Schema);
				Assert.Equal(Global.ApplicationDirectory + "\\Help\\UnderstandLinks.htm", browser.LocationURL);
				help.Dispose();

				// The user page is written only for the second control and deleted afterwards, so
				// later runs start without it.
				Directory.CreateDirectory(Path.GetDirectoryName(userPage));
				File.WriteAllText(userPage, "<html></html>");
				try
				{
					help = new DockedHelp();
					window.Controls.Add(help);
					Application.DoEvents();
					Assert.Equal(Global.ApplicationDataDirectory + "\\Help\\helpnavlinks.htm", ((Quest.Toad.WebBrowser.BrowserControl)help.Controls["HelpBrowserControl"]).LocationURL);
					help.Dispose();
				}
				finally
				{
					File.Delete(userPage);
				}
			}
		}

		/// <summary>
		/// Metadata is kept per connection. For SQLite it reports data types and views but no
		/// procedures. WriteXml returns a file whose DataTypes and ReservedWords tables can be read
		/// back. NATIONAL and ZONE are listed as reserved words, while NATIO, a prefix of NATIONAL,
		/// is not.
		/// </summary>
		[Fact]
		public void DriverMetaDataIsReadOnceAndWrittenForTheDriver()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				OdbcMetaData metaData = OdbcMetaData.GetMetaData(connection);
				Assert.Same(metaData, OdbcMetaData.GetMetaData(connection));
				Assert.Equal("SQLite", metaData.DbType);
				Assert.True(metaData.HasDataTypes);
				Assert.True(metaData.SupportsViews);
				Assert.False(metaData.SupportsProcedures);
				var written = new DataSet();
				written.ReadXml(metaData.WriteXml().FullName);
				Assert.Contains(written.Tables["DataTypes"].Rows.Cast<DataRow>(), r => (string)r["TYPE_NAME"] == "integer");
				Assert.Contains(written.Tables["ReservedWords"].Rows.Cast<DataRow>(), r => (string)r["DataType"] == "FROM");
				Assert.Contains(written.Tables["ReservedWords"].Rows.Cast<DataRow>(), r => (string)r["DataType"] == "NATIONAL");
				Assert.Contains(written.Tables["ReservedWords"].Rows.Cast<DataRow>(), r => (string)r["DataType"] == "ZONE");
				Assert.DoesNotContain(written.Tables["ReservedWords"].Rows.Cast<DataRow>(), r => (string)r["DataType"] == "NATIO");
				Assert.True(metaData.HasDataSourceInfo);
				Assert.True(metaData.VerifyDriverSupport(false));
			}
			finally
			{
				connection.Close();
			}
		}
	}
}

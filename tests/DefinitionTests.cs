/*
 * Exercises browser definitions, which are XML files with a Scheme root holding Type, Tab, Sql and
 * Version elements. The tests write and reload them, apply them with AssignDefinition, edit them
 * through SchemeEditorForm driven by Example.Program helpers, and download them from a local
 * DefinitionServer. Tests that apply a definition first keep the connection's current
 * SchemeDefinition and reassign it in finally, so later tests see the usual definition. Changes
 * are checked through a connection opened after the definition is applied, through CommonSql, or
 * through a child process, depending on the test.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.Scheme.Editor;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;
using Program = Example.Program;

namespace Quest.Toad.Odbc.Tests
{
	/// <summary>
	/// The tests that apply a browser definition, which is shared by all connections of a DBMS, or that
	/// point the host's folders and links elsewhere, run alone.
	/// </summary>
	[CollectionDefinition("Definitions", DisableParallelization = true)]
	public class DefinitionsCollection
	{
	}

	/// <summary>
	/// Browser definitions (.tsd): loading, saving and applying them, the editor, and the download from
	/// the definitions server. Each test has its own user folder.
	/// </summary>
	[Collection("Definitions")]
	public class DefinitionTests : IDisposable
	{
		/// <summary>
		/// Read when the instance is built, before the constructor replaces it, so Dispose can put
		/// the host's folder back.
		/// </summary>
		private readonly string dataDirectory = Global.ApplicationDataDirectory;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a new GUID folder. The data
		/// directory is set beneath it, and test files are written beside it.
		/// </summary>
		private readonly string home = Path.Combine(Path.GetTempPath(), "odbc-plugin-tests", Guid.NewGuid().ToString("N"));

		public DefinitionTests()
		{
			Global.ApplicationDataDirectory = Path.Combine(home, "data");
		}

		public void Dispose()
		{
			Global.ApplicationDataDirectory = dataDirectory;
		}

		/// <summary>
		/// Joins the raw attribute text and inner XML into a document. For example,
		/// Tsd("Type=\"SQLite\"") gives &lt;Scheme Type="SQLite"&gt;&lt;/Scheme&gt;. Nothing is
		/// escaped, so the values passed in must already be valid XML.
		/// </summary>
		private static string Tsd(string attributes, string content = "")
		{
			return "<Scheme " + attributes + ">" + content + "</Scheme>";
		}

		[Fact]
		public void SavedDefinitionLoadsBackWithItsTypesAndTabs()
		{
			string first = Path.Combine(home, "first.tsd");
			Directory.CreateDirectory(home);
			File.WriteAllText(first, Tsd("Type=\"SQLite\" SchemaType=\"DATABASE\" ParameterMarker=\"?\" StatementTerminator=\";\"",
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:TableList\" Name=\"Tables\" Description=\"Tables\" NameColumn=\"TABLE_NAME\">" +
				"<Version Type=\"Schema\">Tables</Version>" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Column\" Name=\"Columns\" Description=\"Columns\" />" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Script\" Name=\"Script\" Description=\"Script\" />" +
				"</Type>" +
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:SchemaList\" Name=\"Databases\" Description=\"Databases\" InSchema=\"No\">" +
				"<Version Type=\"Schema\">Databases</Version>" +
				"</Type>"));

			string second = Path.Combine(home, "second.tsd");
			// The hand-written file is loaded and saved to a second file, and only that copy is
			// read. The asserts therefore check what survives a save followed by a load.
			new SchemeDefinition(first).SaveDefinition(second);
			var loaded = new SchemeDefinition(second);

			Assert.Equal("SQLite", loaded.Type);
			// Types keep the order of the file. SchemaType="DATABASE" refers to the Databases type
			// by its id, which is why SchemaType is the same object that GetType("DATABASE")
			// returns.
			Assert.Equal(new[] { "TABLE", "DATABASE" }, loaded.Types.ConvertAll(t => t.Id));
			Assert.Same(loaded.GetType("DATABASE"), loaded.SchemaType);
			TypeTrlDefinition tables = loaded.GetType("TABLE");
			Assert.Equal(new[] { "COLUMNS", "SCRIPT" }, tables.TabTrls.ConvertAll(t => t.Id));
			// The tab with the Script facility loads as a ScriptTabDefinition, not as a plain tab
			// definition.
			Assert.IsType<Quest.Toad.Odbc.Scheme.ScriptTab.ScriptTabDefinition>(tables.TabTrls[1]);
		}

		[Fact]
		public void DefinitionFileOfAnotherTypeIsRefusedOnConnect()
		{
			// The file is named for SQLite but declares Type PostgreSQL, and it is placed in
			// Templates/Scheme under this test's data directory.
			string folder = Path.Combine(home, "data", "Templates", "Scheme");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "SQLite.tsd"), Tsd("Type=\"PostgreSQL\""));

			// A new process, as the definitions already applied in this one are not read again.
			var start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" \"" + Sources.NewSqlite() + "\" connect")
			{
				UseShellExecute = false,
				RedirectStandardError = true,
				RedirectStandardOutput = true
			};
			// The child process gets this test's home through ODBC_PLUGIN_HOME, with the SQLite
			// connect string and the connect command as arguments.
			start.EnvironmentVariables["ODBC_PLUGIN_HOME"] = home;
			using (Process example = Process.Start(start))
			{
				// Standard error is read to its end before WaitForExit. Exit code 1 together with
				// the mismatch message shows that the connect was refused.
				string error = example.StandardError.ReadToEnd();
				example.WaitForExit();
				Assert.Equal(1, example.ExitCode);
				Assert.Contains("The connection type does not match the filename of the file (SQLite != PostgreSQL)", error);
			}
		}

		[Fact]
		public void SqlEditorEndsStatementsAndBatchesAtTheDefinitionsTerminators()
		{
			string file = Path.Combine(home, "terminators.tsd");
			Directory.CreateDirectory(home);
			// The statement terminator is "!" and the batch terminator is "GO", replacing the
			// usual ";".
			File.WriteAllText(file, Tsd("Type=\"SQLite\" SchemaType=\"DATABASE\" ParameterMarker=\"?\" StatementTerminator=\"!\" BatchTerminator=\"GO\""));
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			SchemeDefinition original = connection.SchemeDefinition;
			TextWriter console = Console.Out;
			var output = new StringWriter();
			try
			{
				// The definition is applied before Sources.Use opens the editing connection. The
				// first connection stays open so its original definition can be reassigned in
				// finally.
				new SchemeDefinition(file).AssignDefinition();
				Sources.Use(Sources.NewSqlite(), editing =>
				{
					Console.SetOut(output);
					// The ';' inside the quoted literal must not split the text. "!" ends the
					// first statement and the lowercase "go" on its own line ends the second, so
					// Program.Sql should echo three statements and return 0.
					Assert.Equal(0, Program.Sql(editing, new[] { "SELECT 'a;b' AS a ! SELECT 2 AS b\n go \nSELECT 3 AS c" }));
				});
			}
			finally
			{
				// The console is restored before the original definition is reassigned, so nothing
				// written later is captured.
				Console.SetOut(console);
				original.AssignDefinition();
				connection.Close();
			}
			// Only the echoed lines starting with ">" are compared, and trailing spaces or '\r'
			// are trimmed.
			Assert.Equal(new[] { "> SELECT 'a;b' AS a", "> SELECT 2 AS b", "> SELECT 3 AS c" },
				output.ToString().Split('\n').Where(line => line.StartsWith(">")).Select(line => line.TrimEnd()));
		}

		[Fact]
		public void EditedDefinitionIsSavedLoadedBackAndShownByTheBrowser()
		{
			string sqlite = Sources.NewSqlite();
			OdbcToadConnection connection = Sources.Connect(sqlite);
			SchemeDefinition original = connection.SchemeDefinition;
			const string list = "SELECT name, upper(name) AS upper_name FROM sqlite_master WHERE type = 'table'";
			string overridden;
			try
			{
				using (var editor = new SchemeEditorForm(connection))
				{
					editor.Show();
					// The table list by SQL, named by its second column, with a tab added.
					Program.Select(editor, "TABLE");
					// These three settings switch the table list to SQL, set its statement and
					// name each row by the upper_name column.
					Program.Set(editor, "sqlTypeEdit=true");
					Program.Set(editor, "textEdit=" + list);
					Program.Set(editor, "nameColumnEdit=upper_name");
					// Adding a tab raises a prompt that Program.Answer answers with "Script tab".
					// The version added next, with text SELECT 1, belongs to that new tab, as the
					// assert on TabTrls.Last() shows.
					Program.Answer("Script tab", () => Program.Press(editor, "addTabItem"));
					Program.Press(editor, "addVersionButton");
					Program.Set(editor, "textEdit=SELECT 1");
					// A SQL statement of the host overridden for this DBMS.
					Program.Select(editor, "");
					Program.Answer(null, () => Program.Press(editor, "addItemButton"));
					Program.Press(editor, "addVersionButton");
					Program.Set(editor, "textEdit=SELECT 'overridden'");
					overridden = ((ComboBox)Program.Find(editor, "itemEdit")).SelectedItem.ToString();
					Program.Press(editor, "okButton");
					Assert.Equal(DialogResult.OK, editor.DialogResult);
				}

				// Pressing OK is expected to save the edited definition as SQLite.tsd in
				// DefinitionDirectory. Loading it back checks the file, not the editor's memory.
				var loaded = new SchemeDefinition(Path.Combine(SchemeDefinition.DefinitionDirectory, "SQLite.tsd"));
				var tables = (Quest.Toad.Odbc.Scheme.ObjectList.ObjectListDefinition)loaded.GetType("TABLE");
				Assert.Equal("upper_name", tables.NameColumn);
				Assert.Equal(DataTypeEnum.Sql, tables.Definition.Versions.Single().DataType);
				Assert.Equal("SELECT 1", Assert.IsType<Quest.Toad.Odbc.Scheme.ScriptTab.ScriptTabDefinition>(tables.TabTrls.Last()).Definition.Versions.Single().SqlOrSchema);
				// Only one statement was overridden, so Single gives its id.
				string id = loaded.SqlDictionary.Keys.Single();
				Assert.Equal("SELECT 'overridden'", loaded.SqlDictionary[id].Versions.Single().SqlOrSchema);
				// Applied: the SQL registry holds the override for SQLite.
				Assert.Contains(Sql.Get(id).Versions, v => v.Database == "Odbc" && v.Category == "SQLite" && v.Sql == "SELECT 'overridden'");

				loaded.AssignDefinition();
				// This connection is opened after the loaded definition is applied, so its browser
				// uses the SQL table list.
				OdbcToadConnection browsing = Sources.Connect(sqlite);
				try
				{
					ITrl root = browsing.Scheme.ImplementTrl(browsing.TypeTrlPath, browsing);
					ITrl tableList = ((ITrlList)root).GetTrls().Cast<ITrl>().Single(t => t.Name == "Tables");
					// The names come from upper_name, so tables named customers and orders list as
					// CUSTOMERS and ORDERS. The names are sorted because the statement fixes no
					// order.
					Assert.Equal(new[] { "CUSTOMERS", "ORDERS" }, ((ITrlList)tableList).GetTrls().Cast<ITrl>().Select(t => t.Name).OrderBy(n => n));
				}
				finally
				{
					browsing.Close();
				}
			}
			finally
			{
				original.AssignDefinition();
				connection.Close();
			}
		}

		[Fact]
		public void DefinitionsStatementIsUsedForConnectionsOfItsDbmsOnly()
		{
			string file = Path.Combine(home, "SQLite.tsd");
			Directory.CreateDirectory(home);
			// The definition overrides only the TableRowCount statement, and only for type SQLite.
			File.WriteAllText(file, Tsd("Type=\"SQLite\"", "<Sql Name=\"TableRowCount\"><Version Type=\"Sql\">SELECT 4242</Version></Sql>"));
			OdbcToadConnection sqlite = Sources.Connect(Sources.NewSqlite());
			OdbcToadConnection postgres = Sources.Connect(Sources.Postgres);
			SchemeDefinition original = sqlite.SchemeDefinition;
			try
			{
				// Both connections are already open when the definition is applied, so the asserts
				// also show that an applied override reaches connections opened before it.
				new SchemeDefinition(file).AssignDefinition();
				Assert.Equal("SELECT 4242", CommonSql.TableRowCount.String(sqlite));
				// CommonSql picks the statement by the connection's DBMS, so Postgres keeps the
				// host's COUNT(*) statement.
				Assert.StartsWith("SELECT COUNT(*) FROM", CommonSql.TableRowCount.String(postgres));
			}
			finally
			{
				original.AssignDefinition();
				sqlite.Close();
				postgres.Close();
			}
		}

		[Fact]
		public void ColumnsPreviewOnPostgreSqlReadsTheSchemaAsTheBrowserDoes()
		{
			Sources.Use(Sources.Postgres, connection =>
			{
				using (var editor = new SchemeEditorForm(connection))
				{
					editor.Show();
					// "TABLE/COLUMNS" is the Columns tab under the table type. The preview then
					// needs a schema and an object location to run against.
					Program.Select(editor, "TABLE/COLUMNS");
					Program.Set(editor, "schemaItem=shop");
					Program.Set(editor, "objectItem=Connection/TABLE/shop/customers/");
					Program.Press(editor, "previewButton");
					var preview = (DataTable)((DataGridView)Program.Find(editor, "previewGrid")).DataSource;
					// The preview grid is bound to a DataTable, whose COLUMN_NAME values for
					// shop.customers are expected in the order the browser reads them.
					Assert.Equal(new[] { "id", "name" }, preview.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"]));
				}
			});
		}

		[Fact]
		public void ColumnsTabShowsTheColumnsThatItsEditedDefinitionOrders()
		{
			string sqlite = Sources.NewSqlite();
			OdbcToadConnection connection = Sources.Connect(sqlite);
			SchemeDefinition original = connection.SchemeDefinition;
			try
			{
				// These are the seven columns the Columns tab shows with the definition in use
				// before any edit.
				Assert.Equal(new[] { "COLUMN_NAME", "TYPE_NAME", "BUFFER_LENGTH", "COLUMN_SIZE", "DECIMAL_DIGITS", "NULLABLE", "REMARKS" }, ShownColumns(connection));
				using (var editor = new SchemeEditorForm(connection))
				{
					editor.Show();
					Program.Select(editor, "TABLE/COLUMNS");
					Program.Press(editor, "previewButton");
					// Each entry addresses a cell of the column list as "column/setting=value". An
					// empty order clears it, and hide=true hides REMARKS.
					foreach (string cell in new[] { "TYPE_NAME/order=1", "COLUMN_NAME/order=2", "ORDINAL_POSITION/order=3", "BUFFER_LENGTH/order=",
						"COLUMN_SIZE/order=", "DECIMAL_DIGITS/order=", "NULLABLE/order=", "REMARKS/hide=true" })
						Program.Set(editor, "columnList/" + cell);
					Program.Press(editor, "okButton");
				}
				// The saved file is applied before browsing, so the new connection shows only the
				// three ordered columns, in their new order.
				new SchemeDefinition(Path.Combine(SchemeDefinition.DefinitionDirectory, "SQLite.tsd")).AssignDefinition();
				Sources.Use(sqlite, browsing => Assert.Equal(new[] { "TYPE_NAME", "COLUMN_NAME", "ORDINAL_POSITION" }, ShownColumns(browsing)));

				// Unticked, showing only the ordered columns is saved and loaded back as unticked. A
				// Columns tab added makes its columns of the data type column given, and of the size
				// column that the editor does not ask for.
				Sources.Use(sqlite, editing =>
				{
					using (var editor = new SchemeEditorForm(editing))
					{
						editor.Show();
						Program.Select(editor, "TABLE/COLUMNS");
						// Unticking makes the columns without an order follow the ordered ones.
						// The next browse checks this, with TABLE_CAT after the ordered three.
						Program.Set(editor, "onlyShowOrderedEdit=false");
						Program.Select(editor, "TABLE");
						Program.Answer("Columns tab", () => Program.Press(editor, "addTabItem"));
						// The new tab is named Details, names its rows by COLUMN_NAME and takes
						// their data type from SQL_DATA_TYPE. Its version reads the schema's
						// Columns list rather than running SQL.
						foreach (string setting in new[] { "nameEdit=Details", "nameColumnEdit=COLUMN_NAME", "datatypeEdit=SQL_DATA_TYPE" })
							Program.Set(editor, setting);
						Program.Press(editor, "addVersionButton");
						Program.Set(editor, "schemaTypeEdit=true");
						Program.Set(editor, "textEdit=Columns");
						Program.Press(editor, "okButton");
					}
				});
				new SchemeDefinition(Path.Combine(SchemeDefinition.DefinitionDirectory, "SQLite.tsd")).AssignDefinition();
				Sources.Use(sqlite, browsing =>
				{
					Assert.Equal(new[] { "TYPE_NAME", "COLUMN_NAME", "ORDINAL_POSITION", "TABLE_CAT" }, ShownColumns(browsing).Take(4));
					var details = ((ITrlList)Sources.Tab(Sources.Resolve(browsing, "TABLE//orders/"), "Details")).GetTrls().Cast<ColumnTrl>();
					Assert.Equal(new[] { "id", "customer_id", "amount", "placed" }, details.Select(c => c.Name));
					// Datatype holds the SQL_DATA_TYPE values as strings, and ColumnSize holds the
					// sizes the tab reads, one for each column of orders in its order.
					Assert.Equal(new[] { "4", "4", "8", "91" }, details.Select(c => c.Datatype));
					Assert.Equal(new[] { 9, 9, 2, 0 }, details.Select(c => c.ColumnSize));
				});
			}
			finally
			{
				original.AssignDefinition();
				connection.Close();
			}
		}

		/// <summary>
		/// The columns of the orders table's Columns tab, shown as the browser shows the tab.
		/// </summary>
		private static string[] ShownColumns(OdbcToadConnection connection)
		{
			// The orders table is found at "TABLE//orders/". Its Columns tab is shown with no
			// parent, and the visible grid columns are read in display order.
			var tab = (ITrlShowExtended)Sources.Tab(Sources.Resolve(connection, "TABLE//orders/"), "Columns");
			return Program.VisibleColumns((BaseGridViewControl)tab.Show(null)).Select(c => c.FieldName).ToArray();
		}

		[Fact]
		public void EveryConfigurationControlOpensInTheEditor()
		{
			// One type of each object list, each with one tab of each kind.
			string tabs = string.Concat(BaseTrlImplementation.TabTypeFacilities().Select(f =>
				"<Tab Facility=\"" + f.Path + "\" Name=\"" + f.Description + "\" Description=\"" + f.Description + "\" />"));
			// Each object list facility becomes one type, and each type gets one tab of every tab
			// facility. Every type has a dummy SQL version, so the file holds every combination.
			string types = string.Concat(BaseTrlImplementation.ObjectListFacilities().Select(f =>
				"<Type Facility=\"" + f.Path + "\" Name=\"" + f.Description + "\" Description=\"" + f.Description + "\">" +
				"<Version Type=\"Sql\">SELECT 'example'</Version>" + tabs + "</Type>"));
			string file = Path.Combine(home, "all.tsd");
			Directory.CreateDirectory(home);
			// The schema type is the SchemaList facility's description upper-cased, which matches
			// the id given to that type.
			string schemaType = BaseTrlImplementation.ObjectListFacilities().Single(f => f.Path.EndsWith(":SchemaList")).Description.ToUpper();
			File.WriteAllText(file, Tsd("Type=\"SQLite\" SchemaType=\"" + schemaType + "\"", types));

			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			SchemeDefinition original = connection.SchemeDefinition;
			try
			{
				new SchemeDefinition(file).AssignDefinition();
				OdbcToadConnection editing = Sources.Connect(Sources.NewSqlite());
				try
				{
					using (var editor = new SchemeEditorForm(editing))
					{
						editor.Show();
						var tree = (TreeView)Program.Find(editor, "treeList");
						Control panel = Program.Find(editor, "configPanel");
						// The first top-level node is skipped. Each remaining type node is taken
						// with its tab nodes, so the count is lists × (1 + tab kinds). For
						// example, 5 list kinds and 4 tab kinds give 5 × 5 = 25 nodes.
						var nodes = tree.Nodes.Cast<TreeNode>().Skip(1).SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).ToList();
						Assert.Equal(BaseTrlImplementation.ObjectListFacilities().Length * (1 + BaseTrlImplementation.TabTypeFacilities().Length), nodes.Count);
						foreach (TreeNode node in nodes)
						{
							tree.SelectedNode = node;
							var control = (SchemeConfigControl)panel.Controls.Cast<Control>().SingleOrDefault();
							// A definition whose implementation has no configuration control
							// leaves the panel empty. Otherwise, the panel holds exactly one
							// SchemeConfigControl bound to the selected node's definition.
							if (((BaseTrlDefinition)node.Tag).BaseTrlImplementation.ConfigurationControl() == null)
								Assert.Null(control);
							else
								Assert.Same(node.Tag, control.Definition);
						}
					}
				}
				finally
				{
					editing.Close();
				}
			}
			finally
			{
				original.AssignDefinition();
				connection.Close();
			}
		}

		/// <summary>
		/// Serves the definitions, the setting of the host's links pointed at a free port of this
		/// machine, and runs the online check for the connection.
		/// </summary>
		private void CheckOnline(OdbcToadConnection connection, string contentType, params string[] definitions)
		{
			// The definitions are written to "definition 0.tsd", "definition 1.tsd", and so on, in
			// the order they are given.
			string served = Path.Combine(home, "served");
			Directory.CreateDirectory(served);
			for (int i = 0; i < definitions.Length; i++)
				File.WriteAllText(Path.Combine(served, "definition " + i + ".tsd"), definitions[i]);

			// Port 0 lets the system pick a free port. The listener is stopped again so the
			// definition server can bind that port.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string linkBase = Environment.GetEnvironmentVariable("TOAD_LINK_BASE");
			// The host's links are pointed at the local server. The old value is restored in
			// finally; a null value removes the variable again.
			Environment.SetEnvironmentVariable("TOAD_LINK_BASE", "http://127.0.0.1:" + port + "/");
			try
			{
				// Program.Answer answers each prompt the check raises with null. The server is
				// disposed once the check returns.
				using (new DefinitionServer.Server(served, contentType))
					Program.Answer(null, () => SchemeDefinition.CheckDefinitionOnline(connection));
			}
			finally
			{
				Environment.SetEnvironmentVariable("TOAD_LINK_BASE", linkBase);
			}
		}

		[Fact]
		public void DownloadedDefinitionIsSavedForTheConnectionsTypeAndVersionOnly()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				// Listed by type and version, the others would come first.
				CheckOnline(connection, DefinitionServer.Server.DefinitionContentType,
					Tsd("Type=\"PostgreSQL\" SchemeVersion=\"1.0\" Author=\"other type\""),
					Tsd("Type=\"SQLite\" SchemeVersion=\"0.1\" MinimumVersion=\"99.0\" Author=\"too new\""),
					Tsd("Type=\"SQLite\" SchemeVersion=\"0.2\" MaximumVersion=\"2.0\" Author=\"too old\""),
					Tsd("Type=\"SQLite\" SchemeVersion=\"1.0\" MinimumVersion=\"3.0\" MaximumVersion=\"99.0\" Author=\"fits\""));

				var saved = new SchemeDefinition(Path.Combine(SchemeDefinition.DefinitionDirectory, "SQLite.tsd"));
				Assert.Equal("fits", saved.Author);
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void ServerAnsweringAnotherContentTypeLeavesTheLocalFile()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				string local = Path.Combine(SchemeDefinition.DefinitionDirectory, "SQLite.tsd");
				File.WriteAllText(local, Tsd("Type=\"SQLite\" Author=\"local\""));

				// The server serves a valid SQLite definition but with a text/html content type,
				// and the local file must stay exactly as written.
				CheckOnline(connection, "text/html", Tsd("Type=\"SQLite\" Author=\"served\""));

				Assert.Equal(Tsd("Type=\"SQLite\" Author=\"local\""), File.ReadAllText(local));
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void StatementsAreAddedUntilEachHasADefinition()
		{
			Sources.Use(Sources.NewSqlite(), connection =>
			{
				using (var editor = new SchemeEditorForm(connection))
				{
					editor.Show();
					Program.Select(editor, "");
					var items = (ComboBox)Program.Find(editor, "itemEdit");
					int count;
					// The loop adds statements until an add no longer grows the list. Its last
					// count equals Sql.AvailableSql.Length, so each available statement gets one
					// definition and no more.
					do
					{
						count = items.Items.Count;
						Program.Answer(null, () => Program.Press(editor, "addItemButton"));
					}
					while (items.Items.Count > count);
					Assert.Equal(Sql.AvailableSql.Length, count);
				}
			});
		}

		[Fact]
		public void DefinitionsAreCheckedOnlineAgainAndAgain()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			string served = Path.Combine(home, "served");
			Directory.CreateDirectory(served);
			File.WriteAllText(Path.Combine(served, "fits.tsd"), Tsd("Type=\"SQLite\" SchemeVersion=\"1.0\" Author=\"fits\""));
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string linkBase = Environment.GetEnvironmentVariable("TOAD_LINK_BASE");
			// The port is read before the listener stops. This server is built without a content
			// type argument.
			Environment.SetEnvironmentVariable("TOAD_LINK_BASE", "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/");
			free.Stop();
			try
			{
				string saved = Path.Combine(SchemeDefinition.DefinitionDirectory, "SQLite.tsd");
				using (new DefinitionServer.Server(served))
				{
					// Each check on the same server lists and downloads the definition again.
					for (int i = 0; i < 3; i++)
					{
						// The saved file is deleted before each check, so each pass must list and
						// download the definition again for Author to read "fits".
						File.Delete(saved);
						Program.Answer(null, () => SchemeDefinition.CheckDefinitionOnline(connection));
						Assert.Equal("fits", new SchemeDefinition(saved).Author);
					}
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("TOAD_LINK_BASE", linkBase);
				connection.Close();
			}
		}
	}
}

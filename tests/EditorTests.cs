/*
 * Drives the host's object editors on SQLite and Postgres: table, index, synonym, drop, procedure
 * execution and bind variables. Most go through Example.Program.Edit, Drop or Execute, which take
 * a list of scripted steps. The tests check the statements the editors ran, collected by Run from
 * ScriptEngine.StatementExecuted, and the resulting database state, read by Query straight through
 * OdbcConnection. Objects the Postgres tests create are named with an "editors_" prefix and
 * dropped in finally blocks, so a failed run leaves none behind.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Components;
using Quest.Toad.Dov;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Odbc.Doe.Table;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;
using Program = Example.Program;

namespace Quest.Toad.Odbc.Tests
{
	public class EditorTests
	{
		[Fact]
		public void TableEditorCreatesKeysAndDefaultsOnSqlite()
		{
			string source = Sources.NewSqlite();
			// The location is that of the existing orders table, and the integer type name is the
			// one each DBMS uses ("integer" here, "int4" on Postgres).
			string created = CreateTable(source, "Connection/TABLE//orders", "integer", "deliveries");
			// SQLite keeps each table's CREATE statement in sqlite_master, so the foreign key can
			// be read back from there.
			Assert.Contains("REFERENCES customers (id)", Query(source, "SELECT sql FROM sqlite_master WHERE name = 'deliveries'"));
			// Only id and customer_id are given, so the defaults fill in note 'none' and qty 1,
			// concatenated as "none 1".
			Assert.Equal("none 1", Query(source, "INSERT INTO deliveries (id, customer_id) VALUES (1, 1); SELECT note || ' ' || qty FROM deliveries"));
			// The second row repeats note 'none' and is expected to break the unique constraint on
			// note.
			Assert.Throws<OdbcException>(() => Query(source, "INSERT INTO deliveries VALUES (2, 1, 'none', 2)"));
			Assert.Contains("qty integer DEFAULT 1,", created);
		}

		[Fact]
		public void TableEditorCreatesKeysAndDefaultsOnPostgres()
		{
			try
			{
				CreateTable(Sources.Postgres, "Connection/TABLE/shop/orders", "int4", "editors_deliveries");
				Assert.Equal("none 1", Query(Sources.Postgres, "INSERT INTO shop.editors_deliveries (id, customer_id) VALUES (1, 1); SELECT note || ' ' || qty FROM shop.editors_deliveries"));
				Assert.Throws<OdbcException>(() => Query(Sources.Postgres, "INSERT INTO shop.editors_deliveries VALUES (2, 1, 'none', 2)"));
				// The customer_id 99 is expected to have no customers row, so the foreign key
				// rejects the insert.
				Assert.Throws<OdbcException>(() => Query(Sources.Postgres, "INSERT INTO shop.editors_deliveries (id, customer_id) VALUES (3, 99)"));
			}
			finally
			{
				Query(Sources.Postgres, "DROP TABLE IF EXISTS shop.editors_deliveries");
			}
		}

		/// <summary>
		/// Types a table into the table editor and presses OK; checks that the browser's list of the
		/// schema, read before, shows it with its columns and key. Gives the script run.
		/// </summary>
		private static string CreateTable(string source, string location, string integer, string name)
		{
			OdbcToadConnection connection = Sources.Connect(source);
			try
			{
				// The list location is everything before the last '/'. For example,
				// "Connection/TABLE//orders" gives "Connection/TABLE/", the table list holding
				// orders.
				string list = location.Substring(0, location.LastIndexOf('/'));
				// The list is read before the edit. Reading the same list object again after OK
				// must show the new table.
				var tables = (ITrlList)TrlScheme.CreateTrl(list, connection);
				Assert.DoesNotContain(name, tables.GetTrls().Select(t => t.Name));
				// The steps are read in order, and the settings after each column= entry apply to
				// that column. Length=20 and Default Value=none, for example, become "note varchar
				// (20) DEFAULT 'none'" in the single statement the editor runs.
				List<string> ran = Run(() => Assert.Equal(0, Program.Edit(connection, new[] { "table", location, "name=" + name,
					"column=id:" + integer, "pk", "column=customer_id:" + integer, "Not Null=true", "column=note:varchar", "Length=20",
					"Default Value=none", "column=qty:" + integer, "Default Value=1", "constraint", "Unique=note", "constraint",
					"References Table=customers", "Source Columns=customer_id", "Reference Columns=id", "ok" })));
				var table = (ITrlColumnList)tables.GetTrls().Single(t => t.Name == name);
				Assert.Equal(new[] { "id", "customer_id", "note", "qty" }, table.GetColumnTrls().Select(c => c.Name));
				Assert.Contains("note varchar (20) DEFAULT 'none',", ran.Single());
				Assert.Contains("PRIMARY KEY (id)", ran.Single());
				return ran.Single();
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void TableEditorListsTheMissingNameAndRunsNothing()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				using (var form = new TableEditForm { Connection = connection, Trl = TrlScheme.CreateTrl("Connection/TABLE//orders", connection), IsCreate = true })
				{
					List<string> ran = Run(() =>
					{
						form.Show();
						((NameSchemaControl)form.Controls.Find("nameSchemaControl", true)[0]).ObjectName = "";
						form.AcceptButton.PerformClick();
					});
					Assert.Empty(ran);
					Assert.True(form.Visible);
					var errors = (ListBox)form.Controls.Find("errorList", true)[0];
					Assert.Equal(new[] { "Missing Name: You need to enter a name" }, errors.Items.Cast<object>().Select(e => e.ToString()));
				}
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void IndexEditorOnAnExistingIndexCreatesOneWithADescendingColumn()
		{
			string source = Sources.NewSqlite();
			OdbcToadConnection connection = Sources.Connect(source);
			try
			{
				// The editor opens on the existing orders_customer index, but a new name creates
				// orders_placed instead of changing it.
				Assert.Equal(0, Program.Edit(connection, new[] { "index", "Connection/INDEXTAB//orders//orders_customer", "name=orders_placed", "nonunique",
					"column=placed", "desc", "column=amount", "ok" }));
			}
			finally
			{
				connection.Close();
			}
			// The connection is closed first, and the result is read through a separate driver
			// connection.
			Assert.Equal("CREATE INDEX orders_placed\nON orders (\"amount\", \"placed\" DESC)", Query(source, "SELECT sql FROM sqlite_master WHERE name = 'orders_placed'"));
		}

		[Fact]
		public void IndexPickedFromItsTabIsEditedAsItsRowTellsAndDropped()
		{
			string source = Sources.NewSqlite();
			Sources.Use(source, connection =>
			{
				ITrl tab = Sources.Tab(Sources.Resolve(connection, "TABLE//orders/"), "Indexes");
				// The location comes from the row in the Indexes tab, so both the editor and the
				// drop get it in the form the tab gives.
				string index = ((ITrlList)tab).GetTrls().Single(t => t.Name == "orders_customer").Location;
				Assert.Equal(0, Program.Edit(connection, new[] { "index", index, "name=orders_copy", "column=customer_id", "ok" }));
				Assert.Equal(0, Program.Drop(connection, new[] { index, "ok" }));
			});
			Assert.Equal("CREATE INDEX orders_copy\nON orders (\"customer_id\")", Query(source, "SELECT sql FROM sqlite_master WHERE name = 'orders_copy'"));
			// A count of 0 shows the original index was dropped, while the copy exists as checked
			// above.
			Assert.Equal("0", Query(source, "SELECT count(*) FROM sqlite_master WHERE name = 'orders_customer'"));
		}

		[Fact]
		public void SynonymEditorScriptNamesTheChosenObject()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				List<string> ran = Run(() => Program.Edit(connection, new[] { "synonym", "Connection/DATABASE/shop", "name=purchases", "object=big_orders", "ok" }));
				// Only the start and the end of the statement are fixed; the text between "shop."
				// and ".big_orders" is not checked.
				Assert.StartsWith("CREATE SYNONYM purchases FOR shop.", ran.Single());
				Assert.EndsWith(".big_orders", ran.Single());
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void DropEditorDropsATableWithCascadeAndAnIndex()
		{
			Query(Sources.Postgres, "CREATE TABLE shop.editors_parent (id integer PRIMARY KEY); " +
				"CREATE TABLE shop.editors_child (id integer, parent_id integer REFERENCES shop.editors_parent (id)); " +
				"CREATE INDEX editors_child_ix ON shop.editors_child (parent_id)");
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				// Constraints=CASCADE follows the table location and applies to that drop. The
				// index is listed second.
				List<string> ran = Run(() => Assert.Equal(0, Program.Drop(connection, new[] { "Connection/TABLE/shop/editors_parent", "Constraints=CASCADE",
					"Connection/INDEXTAB/shop/editors_child/shop/editors_child_ix", "ok" })));
				// The index is dropped before the table, although it was listed second.
				Assert.Equal(new[] { "DROP INDEX shop.editors_child_ix", "DROP TABLE shop.editors_parent CASCADE" }, ran);
				Assert.Equal("0", Query(Sources.Postgres, "SELECT count(*) FROM pg_class WHERE relname IN ('editors_parent', 'editors_child_ix')"));
				// With CASCADE, the child's foreign key is gone from pg_constraint (contype 'f')
				// while the child table remains.
				Assert.Equal("0", Query(Sources.Postgres, "SELECT count(*) FROM pg_constraint WHERE conrelid = 'shop.editors_child'::regclass AND contype = 'f'"));
			}
			finally
			{
				connection.Close();
				Query(Sources.Postgres, "DROP TABLE IF EXISTS shop.editors_child, shop.editors_parent");
			}
		}

		[Fact]
		public void ExecuteProcedureCallsItWithTheBindValues()
		{
			Query(Sources.Postgres, "CREATE FUNCTION public.editors_twice(n integer) RETURNS integer LANGUAGE sql AS 'SELECT n * 2'");
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				Assert.Equal(0, Program.Execute(connection, new[] { "Connection/PROCEDURE/public/editors_twice", "21", "ok" }));
				// The execution opens an editor document, taken here as the last document of the
				// main form.
				var editor = (EditorForm)Global.MainForm.Documents.Last();
				// The bind value goes in as a quoted literal, and Postgres turns '21' into the
				// integer argument, giving 42.
				Assert.EndsWith("{CALL editors_twice ('21')}", editor.Sql);
				Assert.Equal(42, Convert.ToInt32(editor.Result.Rows[0][0]));
			}
			finally
			{
				connection.Close();
				Query(Sources.Postgres, "DROP FUNCTION public.editors_twice(integer)");
			}
		}

		[Fact]
		public void BindVariablesOfferTheDataTypesAndACancelledEditLeavesThem()
		{
			Sources.Use(Sources.Postgres, connection =>
			{
				var binds = connection.ObtainParameters("shop", "order_total");
				string type = connection.GetDataTypeName(binds[0]);
				object[] offered = null, shown = null;
				// WhenOpen runs the callback once a BindVariablesForm opens. The callback records
				// the offered types and the first row, changes both cells, then cancels.
				Timer timer = Program.WhenOpen<BindVariablesForm>(dialog =>
				{
					var grid = (DataGridView)Program.Find(dialog, "variables");
					offered = ((DataGridViewComboBoxColumn)grid.Columns["Type"]).Items.Cast<object>().ToArray();
					shown = grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();
					grid.Rows[0].Cells["Type"].Value = "numeric";
					grid.Rows[0].Cells["Value"].Value = "7";
					dialog.CancelButton.PerformClick();
				});
				// Cancelling the dialog makes StatementParameters throw InformationException. The
				// timer is disposed only after that.
				Assert.Throws<InformationException>(() => ActionManager.StatementParameters(connection, binds));
				timer.Dispose();
				Assert.Equal(connection.GetDataTypeNames(), offered);
				// The first row shows the bind's name, its type, its other information and an
				// empty value.
				Assert.Equal(new object[] { "customer", type, connection.GetOtherInformation(binds[0]), null }, shown);
				Assert.Equal(type, connection.GetDataTypeName(binds[0]));
				// The type and value typed before Cancel must not reach the bind.
				Assert.Null(binds[0].Value);
			});
		}

		[Fact]
		public void ProcedureActionsFollowTheSelectedObject()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				Func<string, string, bool> enabled = (action, location) =>
				{
					// A bar item named after the action is attached to one selected object on this
					// connection. Enabled is read as ReadOnlyIdleDelegate leaves it.
					var item = new BarButtonItem { Name = action };
					new UIActionEntry(item, new UIInvocationPoint(connection, new[] { TrlScheme.CreateTrl(location, connection) }));
					ActionManager.ReadOnlyIdleDelegate(item);
					return item.Enabled;
				};
				Assert.True(enabled("alterprocedure", "Connection/PROCEDURE/shop/order_total"));
				Assert.True(enabled("dropprocedure", "Connection/PROCEDURE/shop/order_total"));
				Assert.False(enabled("dropprocedure", "Connection/TABLE/shop/orders"));
				Assert.True(enabled("dropview", "Connection/VIEW/shop/big_orders"));
				Assert.False(enabled("createsynonymlinks", "Connection/TABLE/shop/orders"));
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The statements the editor runs while the action runs.
		/// </summary>
		private static List<string> Run(Action action)
		{
			var ran = new List<string>();
			// Every reported statement is collected, including failed ones, because the error
			// argument is ignored.
			Action<string, Exception> collect = (statement, error) => ran.Add(statement);
			ScriptEngine.StatementExecuted += collect;
			try
			{
				action();
			}
			finally
			{
				// The handler is detached in finally, so a throwing action does not leave it on
				// the static event to collect other tests' statements.
				ScriptEngine.StatementExecuted -= collect;
			}
			return ran;
		}

		/// <summary>
		/// Runs SQL on the source straight through the driver; gives the first value it returns.
		/// </summary>
		private static string Query(string source, string sql)
		{
			using (var connection = new OdbcConnection(source))
			{
				connection.Open();
				object value = null;
				// The text is split only at a semicolon followed by a space. The value kept is the
				// last statement's first value, and a statement with no result, such as DROP,
				// gives "" through Convert.ToString(null).
				foreach (string statement in sql.Split(new[] { "; " }, StringSplitOptions.None))
				{
					using (var command = new OdbcCommand(statement, connection))
						value = command.ExecuteScalar();
				}
				return Convert.ToString(value);
			}
		}

		/// <summary>
		/// A column or constraint removed from the table editor leaves its properties: they show the
		/// row that the grid shows in its place, so what is typed there goes into the script, and
		/// none once the last constraint is removed.
		/// </summary>
		[Fact]
		public void TableEditorShowsTheRowLeftAfterARemove()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				using (var form = new TableEditForm { Connection = connection, Trl = TrlScheme.CreateTrl("Connection/TABLE//orders", connection), IsCreate = true })
				{
					form.Show();
					var columnProperties = (Quest.Toad.GlobalizedProperties.LivePropertyGrid)Program.Find(form, "livePropertyGridColumnProperties");
					var columns = ((Quest.Toad.Grid.ToadGridControl)Program.Find(form, "toadGridControlTableColumns")).GridControl;
					Program.Press(form, "buttonAddColumn");
					Program.Press(form, "buttonAddColumn");
					// The current cell is set on row 0, the first added column, so the remove
					// takes it away and leaves the second column as Column_2.
					columns.CurrentCell = columns.Rows[0].Cells[1];
					Program.Press(form, "buttonRemoveColumn");
					columnProperties.SetValue("Default Value", "7");
					Assert.Contains("Column_2 bit DEFAULT 7,", form.GetScript().ToString());

					var properties = (Quest.Toad.GlobalizedProperties.LivePropertyGrid)Program.Find(form, "livePropertyGridConstraints");
					var grid = ((Quest.Toad.Grid.ToadGridControl)Program.Find(form, "toadGridControlConstraints")).GridControl;
					Program.Press(form, "buttonAddConstraint");
					properties.SetValue("Constraint Name", "first");
					Program.Press(form, "buttonAddConstraint");
					properties.SetValue("Constraint Name", "second");
					Program.Press(form, "buttonAddConstraint");
					properties.SetValue("Constraint Name", "third");
					// Row 0 holds the constraint "first". Once it is removed, the properties show
					// "second", which gets the check expression.
					grid.CurrentCell = grid.Rows[0].Cells[0];
					Program.Press(form, "buttonRemoveConstraint");
					properties.SetValue("Check Expression", "Column_2 = 1");
					Assert.Contains("CONSTRAINT second CHECK (Column_2 = 1)", form.GetScript().ToString());
					Program.Press(form, "buttonRemoveConstraint");
					// Removing the last two constraints leaves no row, so the property grid ends
					// with no selected object.
					Program.Press(form, "buttonRemoveConstraint");
					Assert.Null(properties.SelectedObject);
				}
			}
			finally
			{
				connection.Close();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.FastData;
using Quest.Toad.Editor;
using Quest.Toad.Map;
using Quest.Toad.Odbc.Dov;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.ViewList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;
using static Quest.Toad.Odbc.Tests.Sources;

namespace Quest.Toad.Odbc.Tests
{
	/// <summary>
	/// Scripts and source: the DDL script tab, a procedure's source, the script control's editor actions and
	/// the view actions, each opening the host's editor window.
	/// </summary>
	public class ScriptTests
	{
		[Fact]
		public void SqliteTableScriptHoldsColumnsPrimaryAndForeignKey()
		{
			Run(Sources.NewSqlite(), connection =>
			{
				ITrl script = Tab(Resolve(connection, "TABLE//orders/"), "Script");
				FastTable rows = (FastTable)((CachedTrl)script).Data;
				Assert.Equal(Lines(
					"CREATE TABLE orders(",
					"  id INTEGER ,",
					"  customer_id INTEGER NOT NULL,",
					"  amount numeric(10,2) ,",
					"  placed date ,",
					"  PRIMARY KEY (id),",
					"  FOREIGN KEY (customer_id) REFERENCES customers (id)",
					");"), (string)rows.Rows.Single()["Text"]);
			});
		}

		[Fact]
		public void PostgresTableSourceNamesItsConstraintsAndQualifiesTheReferencedTable()
		{
			Run(Sources.Postgres, connection =>
			{
				Assert.Equal(Lines(
					"CREATE TABLE shop.orders(",
					"  id int4 NOT NULL,",
					"  customer_id int4 NOT NULL,",
					"  amount numeric(10, 2) ,",
					"  placed date ,",
					"  CONSTRAINT orders_pkey  PRIMARY KEY (id),",
					"  CONSTRAINT orders_customer_id_fkey  FOREIGN KEY (customer_id) REFERENCES shop.customers (id)",
					");"), ((TableTrl)Resolve(connection, "TABLE/shop/orders/")).RecreateSource);
			});
		}

		[Fact]
		public void ScriptControlsSendATablesAndAFunctionsSourceToAnEditor()
		{
			Run(Sources.Postgres, connection =>
			{
				SendToEditor(Tab(Resolve(connection, "TABLE/shop/orders/shop"), "Script"));
				Assert.StartsWith("CREATE TABLE shop.orders(", Text(Editors(connection).Single()));

				ITrl function = Resolve(connection, "PROCEDURE/shop/order_total/shop");
				SendToEditor(Tab(function, "Script"));
				EditorForm editor = Editors(connection).Last();
				Assert.StartsWith("CREATE OR REPLACE FUNCTION shop.order_total(integer)\nRETURNS numeric", Text(editor));
				Assert.Equal("shop", editor.SelectedDatabase);

				// A node without source opens nothing.
				BaseScriptControl.SendScriptToEditor(null, new[] { Tab(function, "Parameters") });
				Assert.Equal(2, Editors(connection).Count);
			});
		}

		[Fact]
		public void NewViewOpensTheTemplateAndAlterViewTheViewsSourceAsAlter()
		{
			Run(Sources.NewSqlite(), connection =>
			{
				ViewTrl.NewView(null, new ItemClickEventArgs(new BarButtonItem { Name = "createview" }));
				Assert.Equal("CREATE VIEW \\|view_name AS\r\n  SELECT \\^column FROM \\^table;\r\n", Text(Editors(connection).Single()));

				// Only the views of the selection are opened.
				ViewTrl.EditView(null, new[] { Resolve(connection, "TABLE//orders/"), Resolve(connection, "VIEW//big_orders/") });
				Assert.Equal(Lines("ALTER VIEW big_orders AS", "  SELECT id, customer_id, amount FROM <table_name>;"), Text(Editors(connection).Last()));
				Assert.Equal(2, Editors(connection).Count);
			});
		}

		[Fact]
		public void OpenInEditorIsOfferedOnlyOutsideTheFreeEdition()
		{
			Run(Sources.NewSqlite(), connection =>
			{
				ITrl script = Tab(Resolve(connection, "TABLE//orders/"), "Script");
				Assert.Empty(PopupItems(script));
				try
				{
					MapValidation.ValidFreeware = false;
					ToolStripItem item = PopupItems(script).Single();
					Assert.Equal("Open in Editor", item.Text);
					item.PerformClick();
					Assert.StartsWith("CREATE TABLE orders(", Text(Editors(connection).Single()));
				}
				finally
				{
					MapValidation.ValidFreeware = true;
				}
			});
		}

		/// <summary>
		/// The script control's action on the node's script, shown as the browser shows it.
		/// </summary>
		private static void SendToEditor(ITrl script)
		{
			var control = (BaseScriptControl)((ITrlShowExtended)script).Show(null);
			BaseScriptControl.SendScriptToEditor(control, control.GetDataTrls());
		}

		/// <summary>
		/// The items of the script control's popup menu, opened on the node's script as the user opens it.
		/// </summary>
		private static ToolStripItem[] PopupItems(ITrl script)
		{
			using (var form = new Form())
			{
				Control control = ((ITrlShowExtended)script).Show(null);
				form.Controls.Add(control);
				form.Show();
				Control editor = ((EditorControl)((BaseScriptControl)control).MainControl).Editor;
				editor.ContextMenuStrip.Show(editor, Point.Empty);
				ToolStripItem[] items = editor.ContextMenuStrip.Items.Cast<ToolStripItem>().ToArray();
				editor.ContextMenuStrip.Close();
				return items;
			}
		}

		/// <summary>
		/// Runs the test on an open connection to the source; the editors it opened are closed afterwards.
		/// </summary>
		private static void Run(string source, Action<OdbcToadConnection> test)
		{
			Use(source, connection =>
			{
				try
				{
					test(connection);
				}
				finally
				{
					foreach (EditorForm editor in Editors(connection))
						editor.Dispose();
				}
			});
		}

		/// <summary>
		/// The editor windows open on the connection, in the order they were opened.
		/// </summary>
		private static List<EditorForm> Editors(OdbcToadConnection connection)
		{
			return Global.MainForm.Documents.OfType<EditorForm>().Where(f => f.Connection == connection).ToList();
		}

		private static string Text(EditorForm editor)
		{
			return ((EditorControl)editor.Controls[0]).Editor.Text;
		}

		private static string Lines(params string[] lines)
		{
			return string.Join(Environment.NewLine, lines);
		}
	}
}

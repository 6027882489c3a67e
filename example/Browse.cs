// The browser verbs: `browse [location [name]]` lists the children of a browser location, `show
// <location> [name]` prints the rows of a list or tab (a tab as the control that it shows itself in
// shows them). Locations resolve through the connection's scheme as the host's browser resolves them;
// a name picks the child of that name (the tabs of a definition take their object's location).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Quest.FastData;
using Quest.Toad.Dov;
using Quest.Toad.Odbc;
using Quest.Toad.Trl;

namespace Example
{
	public static partial class Program
	{
		private static int Browse(OdbcToadConnection connection, string[] args)
		{
			ITrl trl = args.Length == 0 ? connection.TypeTrl : Resolve(connection, args);
			ITrlList list = trl as ITrlList;
			if (list == null)
			{
				Console.Error.WriteLine("no children: " + trl.Location);
				return 1;
			}
			foreach (ITrl child in list.GetTrls())
			{
				Console.WriteLine(child.Name + "\t" + child.Location);
			}
			return 0;
		}

		private static int Show(OdbcToadConnection connection, string[] args)
		{
			ITrl trl = Resolve(connection, args);
			Control control = trl is ITrlShowExtended ? ((ITrlShowExtended)trl).Show(null) : null;
			if (control is BaseGridViewControl)
			{
				BaseGridViewControl grid = (BaseGridViewControl)control;
				List<GridColumn> columns = VisibleColumns(grid);
				Console.WriteLine(string.Join("\t", columns.Select(c => c.FieldName)));
				foreach (DataRow row in ((DataTable)grid.Grid.DataSource).Rows)
				{
					Console.WriteLine(string.Join("\t", columns.Select(c => Convert.ToString(row[c.FieldName]))));
				}
				return 0;
			}
			if (control is BasePropertyViewControl)
			{
				foreach (DataGridViewRow field in ((BasePropertyViewControl)control).Fields.Rows)
				{
					Console.WriteLine(field.Cells[0].Value + "\t" + field.Cells[1].Value);
				}
				return 0;
			}
			FastTable fast = BaseGridViewControl.Rows(trl);
			ITrlRelation relation = trl as ITrlRelation;
			if (fast == null && relation != null)
			{
				if (trl is ITrlComment)
				{
					Console.WriteLine("Comment: " + ((ITrlComment)trl).Comment);
				}
				fast = Relations(relation);
			}
			if (fast == null)
			{
				Console.Error.WriteLine("no rows: " + trl.Location);
				return 1;
			}
			Console.WriteLine(string.Join("\t", fast.Columns.Select(c => c.ColumnName)));
			foreach (FastRow row in fast.Rows)
			{
				Console.WriteLine(string.Join("\t", row.ItemArray.Select(v => Convert.ToString(v))));
			}
			return 0;
		}

		/// <summary>
		/// The columns that a grid shows, in the order shown.
		/// </summary>
		public static List<GridColumn> VisibleColumns(BaseGridViewControl grid)
		{
			return grid.Grid.GridView.Columns.Cast<GridColumn>().Where(c => c.Visible && c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToList();
		}

		/// <summary>
		/// The node at a location, or its child of the given name.
		/// </summary>
		private static ITrl Resolve(OdbcToadConnection connection, string[] args)
		{
			ITrl trl = Resolve(connection, args[0]);
			if (args.Length < 2)
			{
				return trl;
			}
			ITrl child = ((ITrlList)trl).GetTrls().FirstOrDefault(c => c.Name == args[1]);
			if (child == null)
			{
				throw new ArgumentException("no child " + args[1] + " under " + trl.Location);
			}
			return child;
		}

		/// <summary>
		/// The node at a location. As in the host's browser tree, it is first looked for by expanding, from the
		/// object types of the browser definition down, the nodes whose location begins it. A node below an
		/// object (a tab: more parts than the object's owner) is one of the object's children, or else the
		/// object of a row of one of its tabs: the object is tried as each object type of the browser
		/// definition. Any other location resolves through the connection's scheme.
		/// </summary>
		private static ITrl Resolve(OdbcToadConnection connection, string location)
		{
			for (ITrl node = connection.TypeTrl; node is ITrlList; )
			{
				ITrl parent = node;
				node = null;
				foreach (ITrl child in ((ITrlList)parent).GetTrls())
				{
					if (child.Location == location)
					{
						return child;
					}
					if (node == null && child.Location != parent.Location && location.StartsWith(child.Location.TrimEnd('/') + "/"))
					{
						node = child;
					}
				}
			}
			TrlParser parser = new TrlParser(location);
			if (parser.Extra != null && parser.Extra.Length > 1)
			{
				List<ITrl> children = new List<ITrl>();
				foreach (ITrl type in ((ITrlList)connection.TypeTrl).GetTrls())
				{
					TrlParser owner = new TrlParser(location) { Type = type.Parser.Type, Extra = new[] { parser.Extra[0] } };
					ITrlList list = TrlScheme.CreateTrl(owner.Trl, connection) as ITrlList;
					children.AddRange(list == null ? new ITrl[0] : list.GetTrls().Cast<ITrl>());
				}
				ITrl child = children.FirstOrDefault(c => c.Location == location) ?? children.Select(c => Pick(c, location)).FirstOrDefault(c => c != null);
				if (child != null)
				{
					return child;
				}
			}
			return TrlScheme.CreateTrl(location, connection);
		}

		/// <summary>
		/// The object of a tab's row at the location, picked as in the host's browser: the tab shown in
		/// its grid, the row selected there.
		/// </summary>
		private static ITrl Pick(ITrl tab, string location)
		{
			BaseGridViewControl grid = tab is ITrlList && tab is ITrlShowExtended ? ((ITrlShowExtended)tab).Show(null) as BaseGridViewControl : null;
			for (int row = 0; grid != null && row < ((DataTable)grid.Grid.DataSource).Rows.Count; row++)
			{
				grid.Grid.GridView.FocusedRowHandle = row;
				ITrl picked = grid.SelectedTrl;
				if (picked != null && picked.Location == location)
				{
					return picked;
				}
			}
			return null;
		}

		/// <summary>
		/// A relation tab's relations as rows: each foreign key with the object and columns on both ends.
		/// </summary>
		private static FastTable Relations(ITrlRelation relation)
		{
			FastTable table = new FastTable();
			foreach (string column in new[] { "Direction", "Name", "Referenced", "Columns", "Referencing", "Referencing columns" })
			{
				table.Columns.Add(new FastColumn(column, typeof(string)));
			}
			AddRelations(table, "ReferedTo", relation.GetReferedTo());
			AddRelations(table, "ReferedBy", relation.GetReferedBy());
			return table;
		}

		private static void AddRelations(FastTable table, string direction, IEnumerable<TrlRelation> relations)
		{
			foreach (TrlRelation r in relations)
			{
				table.AddRow(new object[] { direction, r.Name, Location(r.ReferedObject), Names(r.ReferedTrls), Location(r.ReferingObject), Names(r.ReferingTrls) });
			}
		}

		private static string Location(ITrl trl)
		{
			return trl == null ? null : trl.Location;
		}

		private static string Names(ITrl[] trls)
		{
			return trls == null ? null : string.Join(",", trls.Select(t => t.Name));
		}
	}
}

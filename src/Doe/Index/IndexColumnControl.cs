/*
 * Lets the user choose which of a table's columns go into an index, and which of those are
 * descending, through two checked lists filled side by side from the table's columns. Setting
 * Table refills both lists. Reading SelectedColumns walks the table's columns again and matches
 * them to list items by position, so GetColumnTrls must return the same columns in the same order
 * both times.
 */
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Doe.Index
{
	/// <summary>
	/// Picks the index's columns among the table's columns, in the table's order; a column ticked
	/// in the second list is indexed in descending order.
	/// </summary>
	public sealed class IndexColumnControl : BaseUserControl
	{
		private readonly CheckedListBox columnList = new CheckedListBox();
		private readonly CheckedListBox descendingList = new CheckedListBox();
		private TableTrl table;

		public IndexColumnControl()
		{
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.RowCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.Controls.Add(new Label { Text = "Index columns", AutoSize = true }, 0, 0);
			layout.Controls.Add(new Label { Text = "Descending", AutoSize = true }, 1, 0);
			columnList.Name = "columnList";
			columnList.CheckOnClick = true;
			columnList.Dock = DockStyle.Fill;
			descendingList.Name = "descendingList";
			descendingList.CheckOnClick = true;
			descendingList.Dock = DockStyle.Fill;
			layout.Controls.Add(columnList, 0, 1);
			layout.Controls.Add(descendingList, 1, 1);
			Controls.Add(layout);
		}

		public TableTrl Table
		{
			get { return table; }
			set
			{
				table = value;
				columnList.Items.Clear();
				descendingList.Items.Clear();
				if (table == null)
					return;
				// Each column adds one item to each list in the same order, so position i in
				// either list stands for the same column.
				foreach (ColumnTrl column in table.GetColumnTrls())
				{
					columnList.Items.Add(column.Name);
					descendingList.Items.Add(column.Name + " DESC");
				}
			}
		}

		public TrlCollection SelectedColumns
		{
			get
			{
				var result = new TrlCollection();
				if (table == null)
					return result;
				int i = 0;
				foreach (ColumnTrl column in table.GetColumnTrls())
				{
					// A descending tick counts only when the column itself is ticked; a column
					// ticked only in the second list is left out.
					if (columnList.GetItemChecked(i))
					{
						// This getter writes the flag onto the column objects it returns, and
						// unticked columns keep whatever flag they had.
						column.DescendingInIndex = descendingList.GetItemChecked(i);
						result.Add(column);
					}
					i++;
				}
				return result;
			}
		}
	}
}

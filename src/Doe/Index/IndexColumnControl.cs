using System.Windows.Forms;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Doe.Index
{
	/// <summary>
	/// Picks the index's columns among the table's columns, in the table's order; a column ticked
	/// in the second list is indexed in descending order.
	/// </summary>
	public sealed class IndexColumnControl : UserControl
	{
		private readonly CheckedListBox columnList = new CheckedListBox();
		private readonly CheckedListBox descendingList = new CheckedListBox();
		private TableTrl table;

		public IndexColumnControl()
		{
			columnList.Name = "columnList";
			columnList.CheckOnClick = true;
			columnList.Dock = DockStyle.Fill;
			descendingList.Name = "descendingList";
			descendingList.CheckOnClick = true;
			descendingList.Dock = DockStyle.Right;
			Controls.Add(columnList);
			Controls.Add(descendingList);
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
					if (columnList.GetItemChecked(i))
					{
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

// Stand-in for the outside UI library's tree list columns and nodes: a node is a WinForms TreeNode that holds one
// value per column; the tree list control itself belongs to the host program.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList
{
	using DevExpress.XtraTreeList.Nodes;

	public class FocusedNodeChangedEventArgs : System.EventArgs
	{
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
		{
			OldNode = oldNode;
			Node = node;
		}

		public TreeListNode OldNode { get; private set; }
		public TreeListNode Node { get; private set; }
	}

	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListOptionsColumn
	{
		public bool AllowMove { get; set; } = true;
		public bool AllowMoveToCustomizationForm { get; set; } = true;
		public bool FixedWidth { get; set; }
		public bool ReadOnly { get; set; }
		public bool ShowInCustomizationForm { get; set; } = true;
	}

	public class TreeListColumn
	{
		// Position of the column in its tree list; the tree list that takes the column sets it.
		public int AbsoluteIndex { get; set; } = -1;
		public RepositoryItem ColumnEdit { get; set; }
		public string FieldName { get; set; }
		public string Name { get; set; }
		public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	using DevExpress.XtraTreeList.Columns;

	public class TreeListNode : TreeNode
	{
		private readonly List<object> values = new List<object>();

		public TreeListNode()
		{
		}

		public TreeListNode(object[] values)
		{
			if (values != null)
			{
				this.values.AddRange(values);
				Text = values.Length > 0 && values[0] != null ? values[0].ToString() : "";
			}
		}

		public TreeListNode ParentNode
		{
			get { return Parent as TreeListNode; }
		}

		public object this[object column]
		{
			get
			{
				int index = IndexOf(column);
				return index >= 0 && index < values.Count ? values[index] : null;
			}
			set
			{
				int index = IndexOf(column);
				if (index < 0)
				{
					return;
				}
				while (values.Count <= index)
				{
					values.Add(null);
				}
				values[index] = value;
				if (index == 0)
				{
					Text = value == null ? "" : value.ToString();
				}
			}
		}

		private static int IndexOf(object column)
		{
			TreeListColumn treeListColumn = column as TreeListColumn;
			if (treeListColumn != null)
			{
				return treeListColumn.AbsoluteIndex;
			}
			return column is int ? (int)column : -1;
		}
	}
}

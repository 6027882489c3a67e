// Stand-in for the host program's tree list control (Quest.Toad.TreeList): only what the ODBC plug-in uses.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.Toad.TreeList
{
	public class TreeListAppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
	}

	public class TreeListAppearanceObject
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public TreeListAppearanceOptions Options { get; } = new TreeListAppearanceOptions();
	}

	public class TreeListAppearance
	{
		public TreeListAppearanceObject FocusedCell { get; } = new TreeListAppearanceObject();
		public TreeListAppearanceObject FocusedRow { get; } = new TreeListAppearanceObject();
	}

	public class TreeListOptionsBehavior
	{
		public bool AllowIncrementalSearch { get; set; }
		public bool AutoSelectAllInEditor { get; set; }
		public bool DragNodes { get; set; }
		public bool Editable { get; set; }
		public bool KeepSelectedOnClick { get; set; }
		public bool ResizeNodes { get; set; }
	}

	public class TreeListOptionsMenu
	{
		public bool EnableColumnMenu { get; set; }
		public bool EnableFooterMenu { get; set; }
	}

	public class TreeListOptionsSelection
	{
		public bool EnableAppearanceFocusedCell { get; set; }
	}

	public class TreeListOptionsView
	{
		public bool ShowButtons { get; set; }
		public bool ShowColumns { get; set; }
		public bool ShowHorzLines { get; set; }
		public bool ShowIndicator { get; set; }
		public bool ShowRoot { get; set; }
		public bool ShowVertLines { get; set; }
	}

	public class TreeListColumnCollection : List<TreeListColumn>
	{
		public new void AddRange(IEnumerable<TreeListColumn> columns)
		{
			foreach (TreeListColumn column in columns)
			{
				column.AbsoluteIndex = Count;
				Add(column);
			}
		}
	}

	public class ToadTreeList : TreeView, ISupportInitialize
	{
		public TreeListAppearance Appearance { get; } = new TreeListAppearance();
		public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
		public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
		public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
		public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
		public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
		public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
		public ToolTipController ToolTipController { get; set; }

		private TreeListNode focusedNode;

		// The focused node is the tree view's selected node.
		public TreeListNode FocusedNode
		{
			get { return SelectedNode as TreeListNode; }
			set { SelectedNode = value; }
		}

		public event FocusedNodeChangedEventHandler FocusedNodeChanged;

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			TreeListNode oldNode = focusedNode;
			focusedNode = FocusedNode;
			FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(oldNode, focusedNode));
		}

		public void DeleteNode(TreeListNode node)
		{
			node.Remove();
		}

		public TreeListNode AppendNode(object nodeData, object parentNode)
		{
			TreeListNode node = new TreeListNode(nodeData as object[]);
			TreeNode parent = parentNode as TreeNode;
			if (parent != null)
			{
				parent.Nodes.Add(node);
			}
			else
			{
				Nodes.Add(node);
			}
			return node;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

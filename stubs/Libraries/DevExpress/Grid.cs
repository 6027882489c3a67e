// Stand-in for the outside UI library's data grid: a WinForms DataGridView with a view object that maps the
// column settings, row handles and events the ODBC plug-in uses onto it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
	public class GridControl : DataGridView
	{
		public GridControl()
		{
			MainView = new GridView();
			MainView.Attach(this);
		}

		public GridView MainView { get; private set; }

		public void RefreshDataSource()
		{
			if (DataSource != null && BindingContext != null)
			{
				CurrencyManager manager = BindingContext[DataSource, DataMember] as CurrencyManager;
				if (manager != null)
				{
					manager.Refresh();
				}
			}
			MainView.ApplyColumns();
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
		public DefaultBoolean AllowMerge { get; set; } = DefaultBoolean.Default;
		public bool AllowSize { get; set; } = true;
		public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
		public bool FixedWidth { get; set; }
		public bool ReadOnly { get; set; }
	}

	public class OptionsColumnFilter
	{
		public bool AllowAutoFilter { get; set; } = true;
		public bool AllowFilter { get; set; } = true;
	}

	public class GridColumn
	{
		public string Caption { get; set; }
		public RepositoryItem ColumnEdit { get; set; }
		public string FieldName { get; set; } = "";
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
		public bool Visible { get; set; } = true;
		public int VisibleIndex { get; set; } = -1;
		public int Width { get; set; } = 75;

		internal void CopyFrom(GridColumn source)
		{
			Caption = source.Caption;
			ColumnEdit = source.ColumnEdit;
			FieldName = source.FieldName;
			Visible = source.Visible;
			VisibleIndex = source.VisibleIndex;
			Width = source.Width;
			OptionsColumn.AllowEdit = source.OptionsColumn.AllowEdit;
			OptionsColumn.AllowSize = source.OptionsColumn.AllowSize;
			OptionsColumn.FixedWidth = source.OptionsColumn.FixedWidth;
			OptionsColumn.ReadOnly = source.OptionsColumn.ReadOnly;
		}

		internal void ApplyTo(DataGridViewColumn column)
		{
			if (Caption != null)
			{
				column.HeaderText = Caption;
			}
			column.Visible = Visible && VisibleIndex >= 0;
			column.Width = Width;
			column.ReadOnly = OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
			column.Resizable = OptionsColumn.AllowSize && !OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
			if (VisibleIndex >= 0 && VisibleIndex < column.DataGridView.Columns.Count)
			{
				column.DisplayIndex = VisibleIndex;
			}
		}
	}

	public class GridColumnCollection : IEnumerable
	{
		private readonly List<GridColumn> columns = new List<GridColumn>();

		public int Count
		{
			get { return columns.Count; }
		}

		public GridColumn this[int index]
		{
			get { return columns[index]; }
		}

		public GridColumn this[string fieldName]
		{
			get { return ColumnByFieldName(fieldName); }
		}

		public void Add(GridColumn column)
		{
			columns.Add(column);
		}

		public void AddRange(GridColumn[] range)
		{
			columns.AddRange(range);
		}

		public void Clear()
		{
			columns.Clear();
		}

		public GridColumn ColumnByFieldName(string fieldName)
		{
			return columns.Find(c => c.FieldName == fieldName);
		}

		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public enum DrawFocusRectStyle
	{
		None,
		CellFocus,
		RowFocus
	}

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
		{
			RowHandle = rowHandle;
			Column = column;
			Value = value;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
		{
			PrevFocusedRowHandle = prevFocusedRowHandle;
			FocusedRowHandle = focusedRowHandle;
		}

		public int PrevFocusedRowHandle { get; private set; }
		public int FocusedRowHandle { get; private set; }
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public class GridHitInfo
	{
		internal GridHitInfo(int rowHandle, GridColumn column)
		{
			RowHandle = rowHandle;
			Column = column;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public class MasterRowGetRelationCountEventArgs : EventArgs
	{
		public int RowHandle { get; set; }
		public int RelationCount { get; set; }
	}

	public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);

	public class RowCellCustomDrawEventArgs : EventArgs
	{
		public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column, object cellValue, string displayText)
		{
			Graphics = graphics;
			Bounds = bounds;
			Column = column;
			CellValue = cellValue;
			DisplayText = displayText;
		}

		public Graphics Graphics { get; private set; }
		public Rectangle Bounds { get; private set; }
		public GridColumn Column { get; private set; }
		public object CellValue { get; private set; }
		public string DisplayText { get; set; }
	}

	public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

	public class GridOptionsBehavior
	{
		public bool AutoSelectAllInEditor { get; set; } = true;
	}

	public class GridOptionsCustomization
	{
		public bool AllowColumnMoving { get; set; } = true;
		public bool AllowColumnResizing { get; set; } = true;
		public bool AllowFilter { get; set; } = true;
	}

	public class GridOptionsMenu
	{
		public bool EnableColumnMenu { get; set; } = true;
		public bool EnableFooterMenu { get; set; } = true;
		public bool EnableGroupPanelMenu { get; set; } = true;
	}

	public class GridOptionsNavigation
	{
		public bool UseTabKey { get; set; } = true;
	}

	public class GridOptionsSelection
	{
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool MultiSelect { get; set; }
	}

	public class GridOptionsView
	{
		public bool ShowFooter { get; set; }
		public bool ShowHorzLines { get; set; } = true;
		public bool ShowVertLines { get; set; } = true;
	}

	public class GridView
	{
		private DataGridView grid;
		private int focusedRowHandle = -1;

		public GridColumnCollection Columns { get; } = new GridColumnCollection();
		public DrawFocusRectStyle FocusRectStyle { get; set; }
		public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
		public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
		public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
		public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
		public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
		public GridOptionsView OptionsView { get; } = new GridOptionsView();

		public event CellValueChangedEventHandler CellValueChanged;
		public event RowCellCustomDrawEventHandler CustomDrawCell;
		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
		public event MouseEventHandler MouseDown;

		public int FocusedRowHandle
		{
			get { return grid != null && grid.CurrentCell != null ? grid.CurrentCell.RowIndex : focusedRowHandle; }
			set
			{
				focusedRowHandle = value;
				if (grid != null && value >= 0 && value < grid.Rows.Count)
				{
					DataGridViewCell cell = grid.CurrentCell;
					int columnIndex = cell != null ? cell.ColumnIndex : FirstVisibleColumn();
					if (columnIndex >= 0)
					{
						grid.CurrentCell = grid.Rows[value].Cells[columnIndex];
					}
				}
			}
		}

		internal void Attach(DataGridView owner)
		{
			grid = owner;
			grid.CurrentCellChanged += delegate
			{
				int previous = focusedRowHandle;
				focusedRowHandle = FocusedRowHandle;
				if (previous != focusedRowHandle)
				{
					FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, focusedRowHandle));
				}
			};
			grid.CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e)
			{
				if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
				{
					CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, ColumnOf(e.ColumnIndex), grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
				}
			};
			grid.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				MouseDown?.Invoke(this, e);
			};
			grid.CellPainting += OnCellPainting;
			grid.DataBindingComplete += delegate { ApplyColumns(); };
		}

		private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			GridColumn column = e.RowIndex >= 0 && e.ColumnIndex >= 0 ? ColumnOf(e.ColumnIndex) : null;
			if (CustomDrawCell == null || column == null)
			{
				return;
			}
			string text = e.FormattedValue == null ? "" : e.FormattedValue.ToString();
			RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, column, e.Value, text);
			e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
			CustomDrawCell(this, args);
			if (!string.IsNullOrEmpty(args.DisplayText))
			{
				TextRenderer.DrawText(e.Graphics, args.DisplayText, e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			}
			e.Handled = true;
		}

		private int FirstVisibleColumn()
		{
			DataGridViewColumn column = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			return column == null ? -1 : column.Index;
		}

		private GridColumn ColumnOf(int columnIndex)
		{
			DataGridViewColumn column = grid.Columns[columnIndex];
			string field = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
			return Columns.ColumnByFieldName(field);
		}

		internal void ApplyColumns()
		{
			if (grid == null)
			{
				return;
			}
			foreach (DataGridViewColumn column in grid.Columns)
			{
				GridColumn settings = ColumnOf(column.Index);
				if (settings != null)
				{
					settings.ApplyTo(column);
				}
			}
		}

		public GridHitInfo CalcHitInfo(Point point)
		{
			if (grid == null)
			{
				return new GridHitInfo(-1, null);
			}
			DataGridView.HitTestInfo hit = grid.HitTest(point.X, point.Y);
			return new GridHitInfo(hit.RowIndex, hit.ColumnIndex >= 0 ? ColumnOf(hit.ColumnIndex) : null);
		}

		public object GetRow(int rowHandle)
		{
			if (grid == null || rowHandle < 0 || rowHandle >= grid.Rows.Count)
			{
				return null;
			}
			return grid.Rows[rowHandle].DataBoundItem;
		}

		public void PostEditor()
		{
			if (grid != null)
			{
				grid.EndEdit();
			}
		}

		public void SynchronizeData(GridView source)
		{
			Columns.Clear();
			foreach (GridColumn column in source.Columns)
			{
				GridColumn copy = new GridColumn();
				copy.CopyFrom(column);
				Columns.Add(copy);
			}
			ApplyColumns();
		}
	}
}

// Stand-in for the outside UI library's data grid: a WinForms DataGridView with a view object that maps the
// column settings, row handles and events the ODBC plug-in uses onto it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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

		// Binds the data source anew, so that rows added to or removed from a plain list show.
		public void RefreshDataSource()
		{
			object source = DataSource;
			DataSource = null;
			DataSource = source;
			MainView.ApplyColumns();
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	/// <summary>
	/// Only AllowEdit, ReadOnly, AllowSize and FixedWidth reach the grid, through ApplyTo; the
	/// group, merge and sort settings are kept but change nothing here, unlike the library.
	/// </summary>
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

	/// <summary>
	/// Kept only: neither setting limits filtering in this stub, unlike the library.
	/// </summary>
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
		/// <summary>
		/// Setting it true gives the column no VisibleIndex here, unlike the library, where it puts
		/// the column last among the shown ones; a column shows only with a VisibleIndex of 0 or
		/// more (see ApplyTo).
		/// </summary>
		public bool Visible { get; set; } = true;
		public int Width { get; set; } = 75;

		// The view whose columns hold this one.
		internal GridColumnCollection Collection { get; set; }

		internal int visibleIndex = -1;

		// As in the library, a column put at a place among the shown columns of its view takes it, and
		// those from there on move one place on.
		public int VisibleIndex
		{
			get { return visibleIndex; }
			set
			{
				visibleIndex = value;
				if (Collection != null && value >= 0)
				{
					Collection.Place(this, value);
				}
			}
		}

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

		// The grid column for this column's editor: an unbound combo box for a combo editor (the
		// view shows and posts its choice), a check box for a check editor, an unbound text column
		// for a field the grid did not bind; else the grid's own column.
		internal DataGridViewColumn CreateEditorColumn(DataGridViewColumn column)
		{
			RepositoryItemComboBox combo = ColumnEdit as RepositoryItemComboBox;
			DataGridViewColumn result = column;
			if (combo != null)
			{
				DataGridViewComboBoxColumn comboColumn = column as DataGridViewComboBoxColumn ?? new DataGridViewComboBoxColumn { Name = FieldName };
				comboColumn.Items.Clear();
				foreach (object item in combo.Items)
				{
					comboColumn.Items.Add(item.ToString());
				}
				return comboColumn;
			}
			if (ColumnEdit is RepositoryItemCheckEdit && !(column is DataGridViewCheckBoxColumn))
			{
				result = new DataGridViewCheckBoxColumn { Name = FieldName, DataPropertyName = column == null ? null : column.DataPropertyName };
			}
			return result ?? new DataGridViewTextBoxColumn { Name = FieldName };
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
			column.Collection = this;
		}

		public void AddRange(GridColumn[] range)
		{
			foreach (GridColumn column in range)
			{
				Add(column);
			}
		}

		public void Clear()
		{
			columns.ForEach(c => c.Collection = null);
			columns.Clear();
		}

		// The shown columns numbered anew, the column at the place given.
		internal void Place(GridColumn column, int index)
		{
			List<GridColumn> shown = columns.Where(c => c != column && c.Visible && c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToList();
			shown.Insert(Math.Min(index, shown.Count), column);
			for (int i = 0; i < shown.Count; i++)
			{
				shown[i].visibleIndex = i;
			}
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
		/// <summary>
		/// FocusRectStyle and the Options objects below are only stored, and nothing here reads
		/// them, so lines, footer, menus, tab navigation and multiselection stay as the underlying
		/// grid has them, unlike the library.
		/// </summary>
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
		/// <summary>
		/// Never raised in this stub, which shows no detail rows, unlike the library.
		/// </summary>
		public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
		public event MouseEventHandler MouseDown;

		/// <summary>
		/// A row handle here is the grid's row index; there are no group or other special rows with
		/// handles of their own, as there are in the library.
		/// </summary>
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
					GridColumn column = ColumnOf(e.ColumnIndex);
					object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					if (column != null && grid.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
					{
						value = PostChoice(e.RowIndex, column, value);
					}
					CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, column, value));
				}
			};
			grid.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				MouseDown?.Invoke(this, e);
			};
			grid.CellPainting += OnCellPainting;
			grid.CellFormatting += OnCellFormatting;
			grid.DataBindingComplete += delegate { ApplyColumns(); };
			// A check editor tells of its new value as soon as it is clicked, before the grid posts it.
			grid.CurrentCellDirtyStateChanged += delegate
			{
				GridColumn column = grid.CurrentCell == null ? null : ColumnOf(grid.CurrentCell.ColumnIndex);
				if (grid.IsCurrentCellDirty && column != null && column.ColumnEdit is RepositoryItemCheckEdit)
				{
					// The sender is the grid's editing control, or the grid itself, not a check
					// editor as in the library, so a handler cannot take its sender as a CheckEdit
					// here.
					column.ColumnEdit.OnEditValueChanged(grid.EditingControl ?? grid);
				}
			};
			// A combo editor closes when its value is chosen.
			grid.CellEndEdit += delegate(object sender, DataGridViewCellEventArgs e)
			{
				GridColumn column = e.ColumnIndex >= 0 ? ColumnOf(e.ColumnIndex) : null;
				RepositoryItemComboBox combo = column == null ? null : column.ColumnEdit as RepositoryItemComboBox;
				if (combo != null)
				{
					// Raised when editing of the cell ends, with the grid as sender, rather than
					// when the library's popup list closes with its editor as sender.
					combo.OnClosed(grid);
				}
			};
		}

		// Unbound columns (a field the grid did not bind, a combo editor's field) show the row's
		// field.
		private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			GridColumn column = e.RowIndex >= 0 && e.ColumnIndex >= 0 ? ColumnOf(e.ColumnIndex) : null;
			if (column != null && string.IsNullOrEmpty(grid.Columns[e.ColumnIndex].DataPropertyName))
			{
				object value = FieldValue(e.RowIndex, column);
				e.Value = value == null ? "" : value.ToString();
				e.FormattingApplied = true;
			}
		}

		// A combo cell's choice is the editor's item shown as its text; it goes to the row's field.
		private object PostChoice(int rowHandle, GridColumn column, object text)
		{
			object row = GetRow(rowHandle);
			foreach (object item in ((RepositoryItemComboBox)column.ColumnEdit).Items)
			{
				if (text != null && item.ToString() == text.ToString() && row != null)
				{
					row.GetType().GetProperty(column.FieldName).SetValue(row, item, null);
					return item;
				}
			}
			return text;
		}

		private object FieldValue(int rowHandle, GridColumn column)
		{
			object row = GetRow(rowHandle);
			System.Reflection.PropertyInfo property = row == null ? null : row.GetType().GetProperty(column.FieldName);
			return property == null ? null : property.GetValue(row, null);
		}

		private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			GridColumn column = e.RowIndex >= 0 && e.ColumnIndex >= 0 ? ColumnOf(e.ColumnIndex) : null;
			if (CustomDrawCell == null || column == null)
			{
				return;
			}
			string text = e.FormattedValue == null ? "" : e.FormattedValue.ToString();
			object value = string.IsNullOrEmpty(grid.Columns[e.ColumnIndex].DataPropertyName) ? FieldValue(e.RowIndex, column) : e.Value;
			// These arguments have no Handled flag or row handle as the library's do, so only
			// DisplayText decides the drawing: a changed, non-empty text is drawn left-aligned and
			// centred vertically over the handler's drawing, while an emptied one leaves only the
			// background and that drawing.
			RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, column, value, text);
			e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
			CustomDrawCell(this, args);
			// A cell whose text the handler left alone is drawn as usual over what it drew.
			if (args.DisplayText == text)
			{
				e.Paint(e.ClipBounds, e.PaintParts & ~(DataGridViewPaintParts.Background | DataGridViewPaintParts.SelectionBackground));
			}
			else if (!string.IsNullOrEmpty(args.DisplayText))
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

		// Once the view has columns of its own, the grid shows those alone, each with its editor.
		internal void ApplyColumns()
		{
			if (grid == null)
			{
				return;
			}
			foreach (GridColumn settings in Columns)
			{
				// A new binding may have added the field's own column next to its editor column.
				DataGridViewColumn column = null;
				foreach (DataGridViewColumn same in new List<DataGridViewColumn>(grid.Columns.Cast<DataGridViewColumn>()))
				{
					if (same.Name != settings.FieldName)
					{
						continue;
					}
					if (column == null)
					{
						column = same;
					}
					else
					{
						grid.Columns.Remove(same);
					}
				}
				DataGridViewColumn editorColumn = settings.CreateEditorColumn(column);
				if (editorColumn != column)
				{
					int index = column == null ? grid.Columns.Count : column.Index;
					if (column != null)
					{
						grid.Columns.Remove(column);
					}
					grid.Columns.Insert(index, editorColumn);
				}
			}
			List<DataGridViewColumn> order = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in grid.Columns)
			{
				GridColumn settings = ColumnOf(column.Index);
				if (settings != null)
				{
					settings.ApplyTo(column);
				}
				else if (Columns.Count > 0)
				{
					column.Visible = false;
				}
				order.Add(column);
			}
			order.Sort((a, b) => DisplayRank(a).CompareTo(DisplayRank(b)));
			for (int i = 0; i < order.Count; i++)
			{
				if (order[i].Index != i)
				{
					grid.Columns.Remove(order[i]);
					grid.Columns.Insert(i, order[i]);
				}
			}
			foreach (DataGridViewColumn column in order)
			{
				column.DisplayIndex = column.Index;
			}
		}

		// Shown columns by their visible index, then the others as they are.
		private int DisplayRank(DataGridViewColumn column)
		{
			GridColumn settings = ColumnOf(column.Index);
			return settings != null && column.Visible ? settings.VisibleIndex : grid.Columns.Count + column.Index;
		}

		/// <summary>
		/// Off any row, as on the header, RowHandle is the grid's -1; the info has no hit kind or
		/// InRow flag, unlike the library's.
		/// </summary>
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
			if (source == null)
			{
				return;
			}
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

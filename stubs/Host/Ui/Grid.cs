// Stand-in for the host program's data grid and its settings (Quest.Toad.Grid): only what the ODBC plug-in uses.
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.Db;

namespace Quest.Toad.Grid
{
	public enum SettingOverride
	{
		Off,
		On,
		Disable,
		Enable
	}

	public class GridSettings
	{
		private static readonly GridSettings instance = new GridSettings();

		public static GridSettings Instance
		{
			get { return instance; }
		}

		public string DateFormat { get; set; } = "yyyy-MM-dd";

		public string TimeFormat { get; set; } = "HH:mm:ss";

		public void SetDateTimeFormat(object formatInfo)
		{
		}

		public void SetDateTimeRepository(RepositoryItemDateEdit item)
		{
		}
	}

	public class ToadGridControl : UserControl
	{
		private object dataSource;

		public ToadGridControl()
		{
			GridControl = new DevExpress.XtraGrid.GridControl();
			GridControl.Dock = DockStyle.Fill;
			Controls.Add(GridControl);
			GridControl.DataBindingComplete += delegate
			{
				if (AutoPopulateColumns && ColumnsPopulated != null)
				{
					ColumnsPopulated(this, EventArgs.Empty);
				}
			};
		}

		public event EventHandler ColumnsPopulated;

		public DevExpress.XtraGrid.GridControl GridControl { get; private set; }

		public GridView GridView
		{
			get { return GridControl.MainView; }
		}

		public GridView CardView { get; } = new GridView();

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				GridControl.DataSource = value;
			}
		}

		// As the grid does with new data: each view gets a column for each field of the data source, shown
		// in the source's order, and then ColumnsPopulated is raised.
		public void PopulateColumns()
		{
			DataTable table = (DataTable)dataSource;
			foreach (GridView view in new[] { GridView, CardView })
			{
				view.Columns.Clear();
				foreach (DataColumn column in table.Columns)
				{
					view.Columns.Add(new GridColumn { FieldName = column.ColumnName, Caption = column.Caption, VisibleIndex = column.Ordinal });
				}
			}
			ColumnsPopulated?.Invoke(this, EventArgs.Empty);
			GridView.ApplyColumns();
		}

		public IConnection Connection { get; set; }
		public string DefaultSchema { get; set; }
		public bool AllowCardView { get; set; }
		public bool AllowCompare { get; set; }
		public bool AllowDeleteRow { get; set; }
		public SettingOverride AllowFilter { get; set; }
		public SettingOverride AllowFooter { get; set; }
		public bool AllowGridView { get; set; }
		public SettingOverride AllowGroup { get; set; }
		public bool AllowInsertRow { get; set; }
		public bool AllowOpenAsChart { get; set; }
		public bool AllowOpenInPivotGrid { get; set; }
		public bool AllowOpenInReportDesigner { get; set; }
		public bool AllowOpenInTableBrowser { get; set; }
		public bool AllowPreview { get; set; }
		public bool AllowSaveToXSD { get; set; }
		public SettingOverride AllowSort { get; set; }
		public SettingOverride AutoBestFit { get; set; }
		public bool AutoPopulateColumns { get; set; }
		public bool ColumnAutoWidth { get; set; }
		public bool ColumnHints { get; set; }
		public SettingOverride CommitButtonBatchPanel { get; set; }
		public bool DisposeOldSource { get; set; }
		public bool Editable { get; set; }
		public bool ForceReadAll { get; set; }
		public bool ForceSingleClickEditing { get; set; }
		public bool SeparateCardView { get; set; }
		public SettingOverride ShowBatchPanel { get; set; }
		public bool ShowContextMenu { get; set; }
		public bool ShowLineNumbers { get; set; }
		public SettingOverride ShowNavigatorPanel { get; set; }
		public bool ShowNavigatorPanelEditButtons { get; set; }
		public bool ShowNotNullIndicator { get; set; }
		public bool ShowPreview { get; set; }
		public bool ShowRowState { get; set; }
		public bool UseEmbeddedNavigator { get; set; }
	}
}

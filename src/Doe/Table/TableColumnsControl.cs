/*
 * Lets the user edit a list of table column definitions in a grid, with a property grid beside it
 * that shows the focused column. The grid and the property pane share one
 * `List<ColumnProperties>`, which is the grid's data source. Setting `Trl` loads the data-type
 * combo box from the connection's schema. It then either imports the columns of an existing table
 * (when `IsCreateLike` is set) or adds one default column, so `IsCreateLike` must be set before
 * `Trl`. The add, remove, up, down and primary-key actions change the list first, then refresh the
 * grid and raise `ColumnChanged` for listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using NJFLib.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Grid;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Doe.Table
{
	/// <summary>
	/// User control that hosts the column grid, its buttons and a collapsible property pane for the
	/// focused column.
	/// </summary>
	public sealed class TableColumnsControl : BaseUserControl
    {
        /// <summary>
        /// Precision given to a column whenever its chosen data type requires a precision modifier,
        /// both in `AddColumn` and when the type combo closes.
        /// </summary>
        private const int DEFAULT_PRECISION = 8;
        /// <summary>
        /// Scale given to a column whenever its chosen data type requires a scale modifier; set on
        /// the same paths as `DEFAULT_PRECISION`.
        /// </summary>
        private const int DEFAULT_SCALE = 0;

        /// <summary>
        /// Key under which `ColumnChanged` handlers are stored in the component's `Events` list.
        /// </summary>
        private static readonly object columnChangedEvent = new object();

        /// <summary>
        /// When true, double-clicking the primary-key cell does nothing; only the double-click path
        /// checks this, not the key button.
        /// </summary>
        private bool isAlter;
        /// <summary>
        /// Read by the `Trl` setter to choose between importing existing columns and adding one new
        /// column, so it has to be set before `Trl`.
        /// </summary>
        private bool isCreateLike;
        private Quest.Toad.Trl.ITrl trl;

        /// <summary>
        /// Backing list bound as the grid's data source; `AddColumn` and the move methods treat a
        /// row handle as an index into it.
        /// </summary>
        private readonly List<ColumnProperties> columnList;

        /// <summary>
        /// View built in the constructor that holds the four configured columns; `SynchronizeData`
        /// copies its layout into the grid's main view.
        /// </summary>
        private readonly GridView baseView;
        /// <summary>
        /// The grid control's main view, captured once in the constructor; `CurrentGridView` reads
        /// the same view again on each access.
        /// </summary>
        private readonly GridView gridView;

        private readonly GridColumn gridColumnPrimaryKey;
        private readonly GridColumn gridColumnColumnName;
        private readonly GridColumn gridColumnColumnType;
        private readonly GridColumn gridColumnNotNull;

        /// <summary>
        /// Editor for the Type column; its items are the data types loaded by
        /// `ReloadDataTypeEditor`, and `FindDataType` searches them.
        /// </summary>
        private readonly RepositoryItemComboBox repositoryComboBoxColumnDataType;

        /// <summary>
        /// Data type given to each new column; `ReloadDataTypeEditor` sets it when a type's name
        /// matches the connection default, otherwise `AddColumn` takes it from the first column it
        /// creates.
        /// </summary>
        private Quest.Toad.Odbc.Trl.DataTypes.DataTypeTrl defaultDataTypeTrl;

        #region Auto Generated Code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.Panel panelButtonsRight;
        private System.Windows.Forms.Panel panelButtonsBottom;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDown;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUp;
        private Quest.Toad.Grid.ToadGridControl toadGridControlTableColumns;
        private DevExpress.XtraEditors.SimpleButton buttonAddColumn;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveColumn;
        private DevExpress.XtraEditors.SimpleButton buttonSetPrKey;
        private Quest.Toad.Controls.GlobalImageListManager globalImageListManager;
        private System.Windows.Forms.Panel panelColumnsGrid;
        private System.Windows.Forms.Panel panelColumnProperties;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter1;
        private Quest.Toad.GlobalizedProperties.LivePropertyGrid livePropertyGridColumnProperties;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the four grid columns by position on `baseView`, binds the column list and wires
        /// the grid view events.
        /// </summary>
        public TableColumnsControl()
            : base()
        {
            InitializeComponent();

            // Created before the columns, because the Type column uses it as its editor.
            this.repositoryComboBoxColumnDataType = new RepositoryItemComboBox();
            this.repositoryComboBoxColumnDataType.Name = "repositoryComboBoxColumnDataType";

            this.gridView = (GridView)this.toadGridControlTableColumns.GridControl.MainView;
            
            this.gridView.SynchronizeData(this.baseView);
            
            // Four blank columns, configured below by index: key marker, name, type, not-null.
            this.baseView = new GridView();
            this.baseView.Columns.AddRange(new GridColumn[] { new GridColumn(), new GridColumn(), new GridColumn(), new GridColumn() });

            // The primary-key column is 20 px wide, fixed and not editable. Its int value (1 for a
            // key) is drawn as an image in `gridView_CustomDrawCell` and changed only by
            // `PrimaryKeyToggle`.
            this.gridColumnPrimaryKey = this.baseView.Columns[0];
            this.gridColumnPrimaryKey.FieldName = "PrimaryKey";
            this.gridColumnPrimaryKey.Caption = "";
            SetColumnOptions(this.gridColumnPrimaryKey);
            this.gridColumnPrimaryKey.VisibleIndex = 0;
            this.gridColumnPrimaryKey.OptionsColumn.AllowSize = false;
            this.gridColumnPrimaryKey.OptionsColumn.AllowEdit = false;
            this.gridColumnPrimaryKey.OptionsColumn.FixedWidth = true;
            this.gridColumnPrimaryKey.Width = 20;

            this.gridColumnColumnName = this.baseView.Columns[1];
            this.gridColumnColumnName.FieldName = "ColumnName";
            this.gridColumnColumnName.Caption = Global.GetString(typeof(Odbc.Doe.Table.TableColumnsControl), "Column Name");
            SetColumnOptions(this.gridColumnColumnName);
            this.gridColumnColumnName.ColumnEdit = new RepositoryItemTextEdit();
            this.gridColumnColumnName.VisibleIndex = 1;

            this.gridColumnColumnType = this.baseView.Columns[2];
            this.gridColumnColumnType.FieldName = "DataType";
            this.gridColumnColumnType.Caption = Global.GetString(typeof(Odbc.Doe.Table.TableColumnsControl), "Type");
            SetColumnOptions(this.gridColumnColumnType);
            // The combo's `Closed` event is where defaults for length, precision and scale are
            // filled in after the user picks a type.
            this.gridColumnColumnType.ColumnEdit = this.repositoryComboBoxColumnDataType;
            // need this event handler so we capture the event associated with the combo box
            ((RepositoryItemComboBox)this.gridColumnColumnType.ColumnEdit).Closed
                += this.TableColumnsControl_Closed;
            this.gridColumnColumnType.VisibleIndex = 2;

            this.gridColumnNotNull = this.baseView.Columns[3];
            this.gridColumnNotNull.FieldName = "NotNull";
            this.gridColumnNotNull.Caption = Global.GetString(typeof(Odbc.Doe.Table.TableColumnsControl), "Not Null");
            // The check editor's change event toggles `NotNull` on the focused row in
            // `ColumnEdit_EditValueChanged`.
            this.gridColumnNotNull.ColumnEdit = new RepositoryItemCheckEdit();
            this.gridColumnNotNull.ColumnEdit.EditValueChanged += new EventHandler(this.ColumnEdit_EditValueChanged);
            SetColumnOptions(this.gridColumnNotNull);
            this.gridColumnNotNull.OptionsColumn.FixedWidth = true;
            this.gridColumnNotNull.Width = 60;
            this.gridColumnNotNull.VisibleIndex = 3;

            this.columnList = new List<ColumnProperties>();

            // The list is bound before `InitGridView` and `SynchronizeData`, so the view settings
            // and columns are applied to a view that already has its data source.
            this.toadGridControlTableColumns.DataSource = this.columnList;

            InitGridView(this.toadGridControlTableColumns);

            this.gridView.SynchronizeData(this.baseView);

            // Focus changes show the focused column in the property pane; cell edits refresh that
            // pane; a double-click toggles the key.
            this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridView.CellValueChanged += new CellValueChangedEventHandler(this.gridView_CellValueChanged);
            this.gridView.MouseDown += new MouseEventHandler(this.gridView_MouseDown);
            this.gridView.MasterRowGetRelationCount += new MasterRowGetRelationCountEventHandler(gridView_MasterRowGetRelationCount);
        }
        #endregion

        /// <summary>
        /// Runs when the type drop-down closes. It commits the editor so the row holds the new
        /// `DataType`, then overwrites `Length`, `Precision` and `Scale` with the defaults the type
        /// requires. For example, a type needing precision and scale gets 8 and 0, even if the row
        /// had other values before.
        /// </summary>
        private void TableColumnsControl_Closed(object sender, ClosedEventArgs e)
        {
            // Unhooked while the editor is posted and focus is restored, so `ShowCurrentRow` is
            // not run in the middle; the handler is re-attached at the end.
            this.gridView.FocusedRowChanged -= new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            ColumnProperties columnToShow = null;
            // Captured before `PostEditor` so the same row can be refocused afterwards.
            int currentRowHandle = this.gridView.FocusedRowHandle;
            this.gridView.PostEditor();
            // Negative handles (no data row focused) leave `columnToShow` null, and then only
            // focus is restored.
            if (currentRowHandle >= 0)
            {
                columnToShow = (ColumnProperties)this.gridView.GetRow(currentRowHandle);
            }
            if (columnToShow != null)
            {
                if (((Odbc.Trl.DataTypes.DataTypeTrl)columnToShow.DataType).RequiresLengthModifier())
                {
                    // The default length comes from the ODBC connect options, so the connection's
                    // `ConnectOptions` must be an `OdbcConnectMediator`.
                    columnToShow.Length = ((OdbcConnectMediator)this.trl.Connection.ConnectOptions)
                        .DefaultColumnLength;
                }
                if (((Odbc.Trl.DataTypes.DataTypeTrl)columnToShow.DataType).RequiresPrecisionModifier())
                {
                    columnToShow.Precision = DEFAULT_PRECISION;
                }
                if (((Odbc.Trl.DataTypes.DataTypeTrl)columnToShow.DataType).RequiresScaleModifier())
                {
                    columnToShow.Scale = DEFAULT_SCALE;
                }
                this.livePropertyGridColumnProperties.SelectedObject = columnToShow;
            }
            this.gridView.FocusedRowHandle = currentRowHandle;
            this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
        }

        #region Properties
        /// <summary>
        /// Setting a different value reloads the type list and then fills the grid. With
        /// `IsCreateLike` set, existing columns are imported; otherwise one new `Column_n` is
        /// added. Assigning the same value again does nothing.
        /// </summary>
        public Quest.Toad.Trl.ITrl Trl
        {
            get { return this.trl; }
            set
            {
                if (this.trl != value)
                {
                    this.trl = value;
                    this.ReloadDataTypeEditor();
                    if (this.isCreateLike)
                    {
                        this.AddExistingColumns();
                    }
                    else
                    {
                        this.AddColumn();
                    }
                    // hide primary key button and hide NotNull column if Excel file
                    if (this.Trl.Connection is OdbcToadConnection && ((OdbcToadConnection)this.Trl.Connection).OdbcDBType.Equals("Excel"
                        , StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.buttonSetPrKey.Visible = false;
                        this.toadGridControlTableColumns.GridView.Columns["NotNull"].Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Controls only whether double-clicking the key cell toggles the primary key.
        /// </summary>
        public bool IsAlter
        {
            get { return this.isAlter; }
            set { this.isAlter = value; }
        }

        public bool IsCreateLike
        {
            get { return this.isCreateLike; }
            set { this.isCreateLike = value; }
        }

        /// <summary>
        /// Returns the live list the grid is bound to, not a copy. Changes made through it appear
        /// in the grid only after `RefreshGrid`.
        /// </summary>
        public List<ColumnProperties> Columns
        {
            get
            {
                return this.columnList;
            }
        }

        /// <summary>
        /// Raised by `DoColumnChanged` after add, remove and move actions, with the affected column
        /// and the kind of change.
        /// </summary>
        public event EventHandler<ColumnChangedEventArgs> ColumnChanged
        {
            add
            {
                this.Events.AddHandler(TableColumnsControl.columnChangedEvent, value);
            }
            remove
            {
                this.Events.RemoveHandler(TableColumnsControl.columnChangedEvent, value);
            }
        }

        /// <summary>
        /// Looks up the combined handler in `Events`; with no subscribers the handler is null and
        /// nothing is raised.
        /// </summary>
        private void DoColumnChanged(ColumnProperties columnProperties, ColumnChangeEnum columnChangeEnum)
        {
            EventHandler<ColumnChangedEventArgs> evt = (EventHandler<ColumnChangedEventArgs>)this.Events[TableColumnsControl.columnChangedEvent];

            if (evt != null)
            {
                evt.Invoke(this, new ColumnChangedEventArgs(columnProperties, columnChangeEnum));
            }
        }

        private GridView CurrentGridView
        {
            get { return ((GridView)this.toadGridControlTableColumns.GridControl.MainView); }
        }

        /// <summary>
        /// Shared per-column settings: resizable and sortable, with grouping, merging and filtering
        /// turned off.
        /// </summary>
        private static void SetColumnOptions(GridColumn gridColumn)
        {
            gridColumn.OptionsColumn.AllowSize = true;
            gridColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            gridColumn.OptionsFilter.AllowAutoFilter = false;
            gridColumn.OptionsFilter.AllowFilter = false;
            gridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
        }
#endregion

        /// <summary>
        /// Rebuilds the combo items from the data types listed under the connection schema's base
        /// path plus "/DATATYPES", sorted by name. It also picks the default type by an exact,
        /// case-sensitive match against the connection's default type name. When no name matches,
        /// `defaultDataTypeTrl` keeps its previous value.
        /// </summary>
        private void ReloadDataTypeEditor()
        {
            string defaultDataType = ((OdbcConnectMediator)this.trl.Connection.ConnectOptions).DefaultColumnDataType;

            this.repositoryComboBoxColumnDataType.Items.Clear();
            Toad.Trl.TrlParser parser = new Toad.Trl.TrlParser(this.trl.Connection.SchemaTrl);
            Odbc.Trl.DataTypes.DataTypeListTrl dataTypeList =
                new Odbc.Trl.DataTypes.DataTypeListTrl(parser.BaseTrl + "/DATATYPES",
                                                                this.trl.Connection);

            Toad.Trl.TrlCollection dataTypes = dataTypeList.GetTrls();
            // Sorting here fixes the order that the first-match and last-match searches in
            // `FindDataType` depend on.
            dataTypes.Sort((item1, item2) => item1.Name.CompareTo(item2.Name));

            foreach (Odbc.Trl.DataTypes.DataTypeTrl dataType in dataTypes)
            {
                if (dataType.Name == defaultDataType)
                {
                    this.defaultDataTypeTrl = dataType;
                }
                // Adds each data type at most once, using the combo's `Contains` check.
                if (!this.repositoryComboBoxColumnDataType.Items.Contains(dataType))
                {
                    this.repositoryComboBoxColumnDataType.Items.Add(dataType);
                }
            }
        }

        /// <summary>
        /// Applies view options to the grid after construction. Because it runs after
        /// `InitializeComponent`, its `AllowSort = Enable` replaces the designer's `Disable`.
        /// </summary>
        private static void InitGridView(object toadGridControl)
        {
            ToadGridControl grid = (ToadGridControl)toadGridControl;
            GridView gridView = (GridView)grid.GridControl.MainView;
            grid.AllowGroup = SettingOverride.Enable;
            grid.AllowCardView = false;
            grid.ShowNavigatorPanel = SettingOverride.Enable;
            grid.SeparateCardView = true;
            grid.AllowSort = SettingOverride.Enable;
            gridView.OptionsMenu.EnableColumnMenu = false;
            gridView.OptionsMenu.EnableFooterMenu = false;
            gridView.OptionsMenu.EnableGroupPanelMenu = false;
            gridView.OptionsBehavior.AutoSelectAllInEditor = true;
            gridView.FocusRectStyle = DrawFocusRectStyle.None;
            gridView.OptionsView.ShowHorzLines = true;
            gridView.OptionsView.ShowVertLines = true;
            gridView.OptionsView.ShowFooter = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.OptionsSelection.MultiSelect = false;
            gridView.OptionsNavigation.UseTabKey = true;
            gridView.OptionsCustomization.AllowColumnMoving = false;
            gridView.OptionsCustomization.AllowColumnResizing = true;
        }

        /// <summary>
        /// With exactly one column (for example right after the first `AddColumn`), the data source
        /// is unbound and rebound, and the view setup and columns are applied again. With any other
        /// count, the data is refreshed in place and the focused handle is kept.
        /// </summary>
        public void RefreshGrid()
        {
            if (this.columnList.Count == 1)
            {
                this.toadGridControlTableColumns.DataSource = null;
                this.toadGridControlTableColumns.DataSource = this.columnList;
                InitGridView(this.toadGridControlTableColumns);
                this.gridView.SynchronizeData(this.baseView);
            }
            else
            {
                int currentRowHandle = this.gridView.FocusedRowHandle;
                this.toadGridControlTableColumns.GridControl.RefreshDataSource();
                this.gridView.FocusedRowHandle = currentRowHandle;
            }
        }

        /// <summary>
        /// `PrimaryKey` is an int flag: 0 becomes 1, and any other value becomes 0, so 1 becomes 0
        /// and 2 becomes 0. The grid is then refreshed so the key image is redrawn.
        /// </summary>
        private void PrimaryKeyToggle()
        {
            ColumnProperties currentColumn = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle)
                                                     as ColumnProperties;
            if (currentColumn != null)
            {
                currentColumn.PrimaryKey = (currentColumn.PrimaryKey == 0) ? 1 : 0;
                this.RefreshGrid();
            }
        }

        /// <summary>
        /// Finds the smallest n, starting at 1, such that no column is named exactly "Column_n"
        /// (case-sensitive). Each hit raises n and restarts the scan. For example, with Column_1
        /// and Column_3 present, 1 is taken, 2 is free, and the result is "Column_2".
        /// </summary>
        private string NewColumnName()
        {
            string columnName = "Column_{0}";
            int colNum = 1;
            bool found = true;
            while (found)
            {
                found = false;
                foreach (ColumnProperties col in this.columnList)
                {
                    if (col.ColumnName == string.Format(columnName, colNum))
                    {
                        colNum++;
                        found = true;
                        break;
                    }
                }
            }

            return string.Format(columnName, colNum);
        }

        /// <summary>
        /// Appends a new column with a unique name and the default data type, fills in the length,
        /// precision and scale that type requires, focuses the new row and raises `Added`.
        /// </summary>
        private void AddColumn()
        {
            ColumnProperties newColumn = new ColumnProperties(this.trl);
            newColumn.ColumnName = this.NewColumnName();
            // With no default type known yet, the type the new `ColumnProperties` starts with
            // becomes the default for later columns. If that type is null, the modifier steps
            // below are skipped.
            if (this.defaultDataTypeTrl == null)
            {
                this.defaultDataTypeTrl = (Odbc.Trl.DataTypes.DataTypeTrl)newColumn.DataType;
            }
            else
            {
                newColumn.DataType = this.defaultDataTypeTrl;
            }

            if (this.defaultDataTypeTrl != null && this.defaultDataTypeTrl.RequiresLengthModifier())
            {
                newColumn.Length = ((OdbcConnectMediator)this.trl.Connection.ConnectOptions)
                        .DefaultColumnLength;
            }
            if (this.defaultDataTypeTrl != null && defaultDataTypeTrl.RequiresPrecisionModifier())
            {
                newColumn.Precision = DEFAULT_PRECISION;
            }
            if (this.defaultDataTypeTrl != null && defaultDataTypeTrl.RequiresScaleModifier())
            {
                newColumn.Scale = DEFAULT_SCALE;
            }
            this.columnList.Add(newColumn);
            this.livePropertyGridColumnProperties.SelectedObject = newColumn;
            livePropertyGridColumnProperties.ToolbarVisible = false;
            // The refresh comes before the focus change so the new last row exists. Focusing it
            // then fires `FocusedRowChanged`, which shows the row in the pane.
            this.RefreshGrid();
            ((GridView)this.toadGridControlTableColumns.GridControl.MainView).FocusedRowHandle = (this.columnList.Count - 1);
            this.DoColumnChanged(newColumn, ColumnChangeEnum.Added);
        }

        /// <summary>
        /// Imports the columns of the table the `Trl` points to. It does nothing unless `Trl` is a
        /// `TableTrl`. Each column's raw type is mapped to a combo data type, and size, precision
        /// and scale are copied only where that type needs them.
        /// </summary>
        private void AddExistingColumns()
        {
            if (this.Trl is Odbc.Scheme.TableList.TableTrl)
            {
                Odbc.Scheme.TableList.TableTrl tableTrl = (Odbc.Scheme.TableList.TableTrl)this.Trl;
                ColumnProperties firstColumn = null;
                Toad.Trl.TrlCollection columns = tableTrl.GetColumnTrls();
                for (int i = 0; i < columns.Count; i++)
                {
                    ColumnTrl column = (ColumnTrl)columns[i];
                    ColumnProperties newColumn = new ColumnProperties(column);
                    Odbc.Trl.DataTypes.DataTypeTrl defaultDataType = this.FindDataType(column.RawDatatype);

                    newColumn.ColumnName = column.Name;
                    newColumn.DataType = defaultDataType;
                    if (defaultDataType.RequiresLengthModifier())
                    {
                        newColumn.Length = column.ColumnSize;
                    }

                    if (defaultDataType.RequiresPrecisionModifier())
                    {
                        newColumn.Precision = column.Precision;
                    }

                    if (defaultDataType.RequiresScaleModifier())
                    {
                        newColumn.Scale = column.Scale;
                    }

                    // The source key flag is a bool; the grid column expects 1 for a key and 0
                    // otherwise.
                    newColumn.PrimaryKey = column.PrimaryKey ? 1 : 0;

                    this.columnList.Add(newColumn);

                    if (firstColumn == null)
                    {
                        firstColumn = newColumn;
                    }
                }

                // update the property grid with the first column
                this.livePropertyGridColumnProperties.SelectedObject = firstColumn;
                livePropertyGridColumnProperties.ToolbarVisible = false;

                this.RefreshGrid();
                this.CurrentGridView.FocusedRowHandle = 0;
                this.DoColumnChanged(firstColumn, ColumnChangeEnum.Added);
            }
        }

        /// <summary>
        /// Drops a trailing parenthesised part when the string ends with ')' and '(' is not its
        /// first character. "varchar(50)" becomes "varchar", "numeric(10,2)" becomes "numeric", and
        /// "(x)" is returned unchanged.
        /// </summary>
        private string RemoveEndingParen(string typeName)
        {
            if (typeName.EndsWith(")") && (typeName.IndexOf('(') > 0))
            {
                return typeName.Substring(0, typeName.IndexOf('('));
            }
            return typeName;
        }

        /// <summary>
        /// Maps a raw type name to a combo data type, in this order. First, an exact
        /// case-insensitive match on the name without its parenthesised part. Second, for DATETIME
        /// HOUR/YEAR and INTERVAL names, a word-by-word match with each word stripped the same way.
        /// Third, a prefix match on the first word. Last, a fallback varchar type.
        /// </summary>
        private Odbc.Trl.DataTypes.DataTypeTrl FindDataType(string typeName)
        {
            string searchType = this.RemoveEndingParen(typeName);
            Odbc.Trl.DataTypes.DataTypeTrl found = null;

            // first select the generic varchar
            foreach (Odbc.Trl.DataTypes.DataTypeTrl dataType in
                this.repositoryComboBoxColumnDataType.Items )
            {
                // There is no break, so the fallback is the last item in sorted order whose name
                // starts with "varchar"; it stays null if there is none.
                if (dataType != null && dataType.Name.StartsWith("varchar", StringComparison.InvariantCultureIgnoreCase))
                {
                    found = dataType;
                }
            }

            // These three type names are matched against a type named "binary".
            if (typeName.Equals("geography", StringComparison.InvariantCultureIgnoreCase)
                || typeName.Equals("geometry", StringComparison.InvariantCultureIgnoreCase)
                || typeName.Equals("hierarchyid", StringComparison.InvariantCultureIgnoreCase))
            {
                searchType = "binary";
            }

            foreach (Odbc.Trl.DataTypes.DataTypeTrl dataType in
                this.repositoryComboBoxColumnDataType.Items)
            {
                if (dataType != null && dataType.Name.Equals(searchType, StringComparison.InvariantCultureIgnoreCase))
                {
                    return dataType;
                }
            }

            // try breaking up the type name in pieces and try again
            if (typeName.StartsWith("DATETIME HOUR", StringComparison.InvariantCultureIgnoreCase) 
                || typeName.StartsWith("DATETIME YEAR", StringComparison.InvariantCultureIgnoreCase)
                || typeName.StartsWith("INTERVAL", StringComparison.InvariantCultureIgnoreCase))
            {
                // Each word is stripped separately. "INTERVAL DAY(2) TO SECOND(6)" becomes
                // "INTERVAL DAY TO SECOND", which is compared with combo names stripped the same
                // way.
                string[] terms = typeName.Split(' ');
                if (terms.Length > 0)
                {
                    for (int i = 0; i < terms.Length; i++)
                    {
                        terms[i] = this.RemoveEndingParen(terms[i]);
                    }

                    foreach (Odbc.Trl.DataTypes.DataTypeTrl dataType in
                        this.repositoryComboBoxColumnDataType.Items)
                    {
                        // Only combo types with a connection and a name in the same
                        // DATETIME/INTERVAL family are compared.
                        if (dataType.Connection != null
                            &&
                            ( dataType.Name.StartsWith("DATETIME HOUR", StringComparison.InvariantCultureIgnoreCase) 
                            || dataType.Name.StartsWith("DATETIME YEAR", StringComparison.InvariantCultureIgnoreCase)
                            || dataType.Name.StartsWith("INTERVAL", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            string[] dataTypeTerms = dataType.Name.Split(' ');
                            if (dataTypeTerms.Length > 0)
                            {
                                for (int i = 0; i < dataTypeTerms.Length; i++)
                                {
                                    dataTypeTerms[i] = this.RemoveEndingParen(dataTypeTerms[i]);
                                }
                            }

                            if (string.Join(" ", terms).Equals(string.Join(" ", dataTypeTerms), StringComparison.InvariantCultureIgnoreCase))
                            {
                                return dataType;
                            }
                        }
                    }
                }
            }

            // now try the first term
            string[] parts = typeName.Split(new char[] { ' ' });
            if (parts.Length > 0)
            {
                foreach (Odbc.Trl.DataTypes.DataTypeTrl dataType in
                    this.repositoryComboBoxColumnDataType.Items)
                {
                    if (dataType != null && dataType.Name.StartsWith(parts[0], StringComparison.InvariantCultureIgnoreCase))
                        return dataType;
                }
            }

            return found;
        }

        /// <summary>
        /// Removes the focused column, raises `Removed` and then disposes it, so listeners still
        /// get the column before `Dispose`.
        /// </summary>
        private void RemoveColumn()
        {
            ColumnProperties currentColumn = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle)
                                                     as ColumnProperties;
            if (currentColumn != null)
            {
                this.columnList.Remove(currentColumn);
                this.DoColumnChanged(currentColumn, ColumnChangeEnum.Removed);
                currentColumn.Dispose();
                // The pane is cleared before the refresh; `ShowCurrentRow` below fills it again if
                // a row is still focused.
                this.livePropertyGridColumnProperties.SelectedObject = null;
                this.RefreshGrid();
                // The focused handle may stay the same, so the pane is pointed at the row now there.
                this.ShowCurrentRow();
            }
        }

        /// <summary>
        /// Swaps the focused column with the one before it. `Reverse` over two items starting at
        /// index-1 swaps them; for example, from index 3, items 2 and 3 are swapped and focus moves
        /// to 2. This treats the row handle as the list index.
        /// </summary>
        private void MoveColumnUp()
        {
            ColumnProperties currentColumn = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle)
                                                     as ColumnProperties;
            if (currentColumn != null)
            {
                int index = this.columnList.IndexOf(currentColumn);
                if (index > 0)
                {
                    this.columnList.Reverse(--index, 2);
                    this.DoColumnChanged(currentColumn, ColumnChangeEnum.Moved);
                    this.CurrentGridView.FocusedRowHandle = index;
                    this.RefreshGrid();
                }
            }
        }

        /// <summary>
        /// Swaps the focused column with the next one using `Reverse(index, 2)` and moves focus
        /// down by one. The last row is left unchanged.
        /// </summary>
        private void MoveColumnDown()
        {
            ColumnProperties currentColumn = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle)
                                                     as ColumnProperties;
            if (currentColumn != null)
            {
                int index = this.columnList.IndexOf(currentColumn);
                if (index < this.columnList.Count - 1)
                {
                    this.columnList.Reverse(index, 2);
                    this.DoColumnChanged(currentColumn, ColumnChangeEnum.Moved);
                    this.CurrentGridView.FocusedRowHandle = index + 1;
                    this.RefreshGrid();
                }
            }
        }

		/// <summary>
		/// Points the property pane at the focused column; with no data row focused, the pane keeps
		/// what it showed.
		/// </summary>
		private void ShowCurrentRow()
		{
            ColumnProperties currentColumn = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle)
                                                     as ColumnProperties;
			if (currentColumn != null)
			{
                this.livePropertyGridColumnProperties.SelectedObject = currentColumn;				
			}
		}

        #region Grid view events

        /// <summary>
        /// Flips `NotNull` on the focused row instead of reading the editor's value, so each change
        /// event toggles it once. The pane is then refreshed to show the new value.
        /// </summary>
        private void ColumnEdit_EditValueChanged(object sender, EventArgs e)
        {
            ColumnProperties currentColumn = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle)
                as ColumnProperties;
            if (currentColumn != null)
            {
                // toggle through the options
                currentColumn.NotNull = (!currentColumn.NotNull);
                this.livePropertyGridColumnProperties.Refresh();
            }
        }

        /// <summary>
        /// For key-column cells, draws image 57 from the shared image list as a 16x16 icon at the
        /// cell's top-left when the value is 1. The text is always blanked, so non-key cells show
        /// empty. The cell value must be an int for the cast.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == this.gridColumnPrimaryKey.FieldName)
            {
                // selected
                if (e.CellValue != null && (int)e.CellValue == 1)  // yes
                {
                    Rectangle selected = e.Bounds;
                    Rectangle r = new Rectangle(selected.X, e.Bounds.Y, 16, 16);
                    e.Graphics.DrawImage(GlobalImageListManager.ImageList.Images[57], r);
                }

                // clear the text
                e.DisplayText = "";
            }
        }

        /// <summary>
        /// Keeps the property pane in step with edits made directly in the grid.
        /// </summary>
        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            this.livePropertyGridColumnProperties.Refresh();
        }

        /// <summary>
        /// A left double-click on a data row's key cell toggles the key, unless `IsAlter` is set.
        /// Header and empty-area hits have a negative row handle or no column, and are ignored.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 2)
            {
                if (!this.IsAlter)
                {
                    Point pt = new Point(e.X, e.Y);

                    GridHitInfo info = this.CurrentGridView.CalcHitInfo(pt);
                    if (info.RowHandle >= 0 && info.Column != null && info.Column.FieldName == this.gridColumnPrimaryKey.FieldName)
                    {
                        this.PrimaryKeyToggle();
                    }
                }
            }
        }

        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.ShowCurrentRow();
        }

        /// <summary>
        /// Sets the relation count to -1 for every master row this event is raised for.
        /// </summary>
        private static void gridView_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            e.RelationCount = -1;
        }
        #endregion

        #region Button events
        /// <summary>
        /// Same toggle as the double-click path, but without the `IsAlter` check.
        /// </summary>
        private void buttonSetPrKey_Click(object sender, EventArgs e)
        {
            this.PrimaryKeyToggle();
        }

        private void buttonAddColumn_Click(object sender, EventArgs e)
        {
            this.AddColumn();
        }

        private void buttonRemoveColumn_Click(object sender, EventArgs e)
        {
            this.RemoveColumn();
        }

        private void simpleButtonUp_Click(object sender, EventArgs e)
        {
            this.MoveColumnUp();
        }

        private void simpleButtonDown_Click(object sender, EventArgs e)
        {
            this.MoveColumnDown();
        }
        #endregion

        #region Auto Generated Code
        /// <summary>
        /// Disposes the designer's component container, which owns `globalImageListManager`.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the column grid with up/down buttons on the right and add, remove and key
        /// buttons below. A collapsible splitter hides or shows the property panel. The grid
        /// settings made here are partly changed again by `InitGridView` in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableColumnsControl));
            this.panelGrid = new System.Windows.Forms.Panel();
            this.toadGridControlTableColumns = new Quest.Toad.Grid.ToadGridControl();
            this.panelButtonsRight = new System.Windows.Forms.Panel();
            this.simpleButtonDown = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonUp = new DevExpress.XtraEditors.SimpleButton();
            this.panelButtonsBottom = new System.Windows.Forms.Panel();
            this.buttonAddColumn = new DevExpress.XtraEditors.SimpleButton();
            this.buttonRemoveColumn = new DevExpress.XtraEditors.SimpleButton();
            this.buttonSetPrKey = new DevExpress.XtraEditors.SimpleButton();
            this.globalImageListManager = new Quest.Toad.Controls.GlobalImageListManager(this.components);
            this.panelColumnsGrid = new System.Windows.Forms.Panel();
            this.panelColumnProperties = new System.Windows.Forms.Panel();
            this.livePropertyGridColumnProperties = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
            this.panelGrid.SuspendLayout();
            this.panelButtonsRight.SuspendLayout();
            this.panelButtonsBottom.SuspendLayout();
            this.panelColumnsGrid.SuspendLayout();
            this.panelColumnProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.toadGridControlTableColumns);
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.helpTopicProvider.SetHelpFile(this.panelGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.panelGrid, "");
            this.panelGrid.Name = "panelGrid";
            // 
            // toadGridControlTableColumns
            // 
            this.toadGridControlTableColumns.AllowCardView = false;
            this.toadGridControlTableColumns.AllowCompare = false;
            this.toadGridControlTableColumns.AllowDeleteRow = true;
            this.toadGridControlTableColumns.AllowFilter = Quest.Toad.Grid.SettingOverride.Enable;
            this.toadGridControlTableColumns.AllowFooter = Quest.Toad.Grid.SettingOverride.Enable;
            this.toadGridControlTableColumns.AllowGridView = true;
            this.toadGridControlTableColumns.AllowGroup = Quest.Toad.Grid.SettingOverride.Enable;
            this.toadGridControlTableColumns.AllowInsertRow = true;
            this.toadGridControlTableColumns.AllowOpenAsChart = false;
            this.toadGridControlTableColumns.AllowOpenInPivotGrid = false;
            this.toadGridControlTableColumns.AllowOpenInReportDesigner = false;
            this.toadGridControlTableColumns.AllowOpenInTableBrowser = false;
            this.toadGridControlTableColumns.AllowPreview = false;
            this.toadGridControlTableColumns.AllowSaveToXSD = false;
            this.toadGridControlTableColumns.AllowSort = Quest.Toad.Grid.SettingOverride.Disable;
            this.toadGridControlTableColumns.AutoBestFit = Quest.Toad.Grid.SettingOverride.Disable;
            this.toadGridControlTableColumns.AutoPopulateColumns = true;
            this.toadGridControlTableColumns.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.toadGridControlTableColumns.ColumnAutoWidth = true;
            this.toadGridControlTableColumns.ColumnHints = false;
            this.toadGridControlTableColumns.CommitButtonBatchPanel = Quest.Toad.Grid.SettingOverride.Enable;
            this.toadGridControlTableColumns.Connection = null;
            this.toadGridControlTableColumns.DataSource = null;
            this.toadGridControlTableColumns.DisposeOldSource = false;
            resources.ApplyResources(this.toadGridControlTableColumns, "toadGridControlTableColumns");
            this.toadGridControlTableColumns.Editable = true;
            this.toadGridControlTableColumns.ForceReadAll = false;
            this.toadGridControlTableColumns.ForceSingleClickEditing = false;
            this.helpTopicProvider.SetHelpFile(this.toadGridControlTableColumns, "");
            this.helpTopicProvider.SetHelpTopic(this.toadGridControlTableColumns, "");
            this.toadGridControlTableColumns.Name = "toadGridControlTableColumns";
            this.toadGridControlTableColumns.ShowBatchPanel = Quest.Toad.Grid.SettingOverride.Enable;
            this.toadGridControlTableColumns.ShowContextMenu = false;
            this.toadGridControlTableColumns.ShowLineNumbers = false;
            this.toadGridControlTableColumns.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.Enable;
            this.toadGridControlTableColumns.ShowNavigatorPanelEditButtons = false;
            this.toadGridControlTableColumns.ShowNotNullIndicator = false;
            this.toadGridControlTableColumns.ShowPreview = false;
            this.toadGridControlTableColumns.ShowRowState = false;
            this.toadGridControlTableColumns.UseEmbeddedNavigator = false;
            // 
            // panelButtonsRight
            // 
            this.panelButtonsRight.Controls.Add(this.simpleButtonDown);
            this.panelButtonsRight.Controls.Add(this.simpleButtonUp);
            resources.ApplyResources(this.panelButtonsRight, "panelButtonsRight");
            this.helpTopicProvider.SetHelpFile(this.panelButtonsRight, "");
            this.helpTopicProvider.SetHelpTopic(this.panelButtonsRight, "");
            this.panelButtonsRight.Name = "panelButtonsRight";
            // 
            // simpleButtonDown
            // 
            resources.ApplyResources(this.simpleButtonDown, "simpleButtonDown");
            this.globalImageListManager.SetGlobalImages(this.simpleButtonDown, new string[] {
                        "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.simpleButtonDown, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButtonDown, "");
            this.simpleButtonDown.ImageIndex = 26;
            this.simpleButtonDown.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButtonDown.Name = "simpleButtonDown";
            this.simpleButtonDown.Click += new System.EventHandler(this.simpleButtonDown_Click);
            // 
            // simpleButtonUp
            // 
            resources.ApplyResources(this.simpleButtonUp, "simpleButtonUp");
            this.globalImageListManager.SetGlobalImages(this.simpleButtonUp, new string[] {
                        "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.simpleButtonUp, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButtonUp, "");
            this.simpleButtonUp.ImageIndex = 25;
            this.simpleButtonUp.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButtonUp.Name = "simpleButtonUp";
            this.simpleButtonUp.Click += new System.EventHandler(this.simpleButtonUp_Click);
            // 
            // panelButtonsBottom
            // 
            this.panelButtonsBottom.Controls.Add(this.buttonAddColumn);
            this.panelButtonsBottom.Controls.Add(this.buttonRemoveColumn);
            this.panelButtonsBottom.Controls.Add(this.buttonSetPrKey);
            resources.ApplyResources(this.panelButtonsBottom, "panelButtonsBottom");
            this.helpTopicProvider.SetHelpFile(this.panelButtonsBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.panelButtonsBottom, "");
            this.panelButtonsBottom.Name = "panelButtonsBottom";
            // 
            // buttonAddColumn
            // 
            resources.ApplyResources(this.buttonAddColumn, "buttonAddColumn");
            this.globalImageListManager.SetGlobalImages(this.buttonAddColumn, null);
            this.helpTopicProvider.SetHelpFile(this.buttonAddColumn, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonAddColumn, "");
            this.buttonAddColumn.Name = "buttonAddColumn";
            this.buttonAddColumn.TabStop = false;
            this.buttonAddColumn.Click += new System.EventHandler(this.buttonAddColumn_Click);
            // 
            // buttonRemoveColumn
            // 
            resources.ApplyResources(this.buttonRemoveColumn, "buttonRemoveColumn");
            this.globalImageListManager.SetGlobalImages(this.buttonRemoveColumn, null);
            this.helpTopicProvider.SetHelpFile(this.buttonRemoveColumn, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonRemoveColumn, "");
            this.buttonRemoveColumn.Name = "buttonRemoveColumn";
            this.buttonRemoveColumn.TabStop = false;
            this.buttonRemoveColumn.Click += new System.EventHandler(this.buttonRemoveColumn_Click);
            // 
            // buttonSetPrKey
            // 
            resources.ApplyResources(this.buttonSetPrKey, "buttonSetPrKey");
            this.globalImageListManager.SetGlobalImages(this.buttonSetPrKey, null);
            this.helpTopicProvider.SetHelpFile(this.buttonSetPrKey, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonSetPrKey, "");
            this.buttonSetPrKey.Name = "buttonSetPrKey";
            this.buttonSetPrKey.TabStop = false;
            this.buttonSetPrKey.Click += new System.EventHandler(this.buttonSetPrKey_Click);
            // 
            // panelColumnsGrid
            // 
            this.panelColumnsGrid.Controls.Add(this.panelGrid);
            this.panelColumnsGrid.Controls.Add(this.panelButtonsBottom);
            this.panelColumnsGrid.Controls.Add(this.panelButtonsRight);
            resources.ApplyResources(this.panelColumnsGrid, "panelColumnsGrid");
            this.helpTopicProvider.SetHelpFile(this.panelColumnsGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.panelColumnsGrid, "");
            this.panelColumnsGrid.Name = "panelColumnsGrid";
            // 
            // panelColumnProperties
            // 
            this.panelColumnProperties.Controls.Add(this.livePropertyGridColumnProperties);
            resources.ApplyResources(this.panelColumnProperties, "panelColumnProperties");
            this.helpTopicProvider.SetHelpFile(this.panelColumnProperties, "");
            this.helpTopicProvider.SetHelpTopic(this.panelColumnProperties, "");
            this.panelColumnProperties.Name = "panelColumnProperties";
            // 
            // livePropertyGridColumnProperties
            // 
            resources.ApplyResources(this.livePropertyGridColumnProperties, "livePropertyGridColumnProperties");
            this.helpTopicProvider.SetHelpFile(this.livePropertyGridColumnProperties, "");
            this.helpTopicProvider.SetHelpTopic(this.livePropertyGridColumnProperties, "");
            this.livePropertyGridColumnProperties.Name = "livePropertyGridColumnProperties";
            this.livePropertyGridColumnProperties.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.livePropertyGridColumnProperties.ToolbarVisible = false;
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.panelColumnProperties;
            resources.ApplyResources(this.collapsibleSplitter1, "collapsibleSplitter1");
            this.collapsibleSplitter1.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
            this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // TableColumnsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelColumnsGrid);
            this.Controls.Add(this.collapsibleSplitter1);
            this.Controls.Add(this.panelColumnProperties);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "TableColumnsControl";
            this.panelGrid.ResumeLayout(false);
            this.panelButtonsRight.ResumeLayout(false);
            this.panelButtonsBottom.ResumeLayout(false);
            this.panelColumnsGrid.ResumeLayout(false);
            this.panelColumnProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }
#endregion
    } // TableColumnsControl class

} // namespace Quest.Toad.Odbc.Doe.Table

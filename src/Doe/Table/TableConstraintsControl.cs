/*
 * Edits a table's list of ConstraintProperties, shown as a read-only grid beside a property pane
 * that edits the focused row. The add and remove buttons change the list, the grid is rebound or
 * refreshed, and subscribers learn of each change through ConstraintChanged, which carries the
 * constraint and an Added, Removed or Modified flag. Edits made in the pane raise Modified for the
 * focused row. The Columns list is shared by reference with every constraint, both existing and
 * newly added. The three grid columns live on a separate baseView and are copied onto the grid's
 * main view whenever the data source is bound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Grid;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Doe.Table
{
    public sealed class TableConstraintsControl : Quest.Toad.Controls.BaseUserControl
    {
        #region Class Data

        /// <summary>
        /// The key under which ConstraintChanged handlers are stored in the control's Events list.
        /// </summary>
        private static readonly object constraintChangedEvent = new object();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelConstraints;
        private System.Windows.Forms.Panel panelProperties;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter;
        private LivePropertyGrid livePropertyGridConstraints;
        private System.Windows.Forms.Panel panelConstraintButtons;
        private SimpleButton buttonAddConstraint;
        private SimpleButton buttonRemoveConstraint;
        private ToadGridControl toadGridControlConstraints;
        private ITrl trl;

        /// <summary>
        /// Stays null until the Columns setter runs; constraints added before then receive null as
        /// their column list.
        /// </summary>
        private List<ColumnProperties> columns = null;

        readonly List<ConstraintProperties> constraintList;
        readonly GridView baseView;
        readonly GridView gridView;

        readonly GridColumn gridColumnConstraintName;
        readonly GridColumn gridColumnConstraintSource;
        readonly GridColumn gridColumnConstraintDestination;

        #endregion

        #region Public Methods

        /// <summary>
		/// Releases the unmanaged resources used by the System.Windows.Forms.Control and
		/// optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources;
        /// false to releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #endregion

        #region Private Methods

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableConstraintsControl));
			this.panelConstraints = new System.Windows.Forms.Panel();
			this.toadGridControlConstraints = new Quest.Toad.Grid.ToadGridControl();
			this.panelConstraintButtons = new System.Windows.Forms.Panel();
			this.buttonAddConstraint = new DevExpress.XtraEditors.SimpleButton();
			this.buttonRemoveConstraint = new DevExpress.XtraEditors.SimpleButton();
			this.panelProperties = new System.Windows.Forms.Panel();
			this.livePropertyGridConstraints = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
			this.collapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
			this.panelConstraints.SuspendLayout();
			this.panelConstraintButtons.SuspendLayout();
			this.panelProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelConstraints
			// 
			this.panelConstraints.Controls.Add(this.toadGridControlConstraints);
			this.panelConstraints.Controls.Add(this.panelConstraintButtons);
			resources.ApplyResources(this.panelConstraints, "panelConstraints");
			this.helpTopicProvider.SetHelpFile(this.panelConstraints, "");
			this.helpTopicProvider.SetHelpTopic(this.panelConstraints, "");
			this.panelConstraints.Name = "panelConstraints";
			// 
			// toadGridControlConstraints
			// 
			this.toadGridControlConstraints.AllowCardView = false;
			this.toadGridControlConstraints.AllowDeleteRow = true;
			this.toadGridControlConstraints.AllowFilter = Quest.Toad.Grid.SettingOverride.On;
			this.toadGridControlConstraints.AllowFooter = Quest.Toad.Grid.SettingOverride.Off;
			this.toadGridControlConstraints.AllowGridView = true;
			this.toadGridControlConstraints.AllowGroup = Quest.Toad.Grid.SettingOverride.Off;
			this.toadGridControlConstraints.AllowInsertRow = false;
			this.toadGridControlConstraints.AllowOpenAsChart = false;
			this.toadGridControlConstraints.AllowOpenInPivotGrid = false;
			this.toadGridControlConstraints.AllowOpenInReportDesigner = false;
			this.toadGridControlConstraints.AllowOpenInTableBrowser = false;
			this.toadGridControlConstraints.AllowSaveToXSD = true;
			this.toadGridControlConstraints.AllowSort = Quest.Toad.Grid.SettingOverride.Off;
			this.toadGridControlConstraints.AutoBestFit = Quest.Toad.Grid.SettingOverride.On;
			this.toadGridControlConstraints.AutoPopulateColumns = true;
			this.toadGridControlConstraints.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.toadGridControlConstraints.ColumnAutoWidth = true;
			this.toadGridControlConstraints.Connection = null;
			this.toadGridControlConstraints.DataSource = null;
			this.toadGridControlConstraints.DefaultSchema = null;
			this.toadGridControlConstraints.DisposeOldSource = false;
			resources.ApplyResources(this.toadGridControlConstraints, "toadGridControlConstraints");
			this.toadGridControlConstraints.Editable = true;
			this.toadGridControlConstraints.ForceReadAll = false;
			this.toadGridControlConstraints.ForceSingleClickEditing = false;
			this.helpTopicProvider.SetHelpFile(this.toadGridControlConstraints, "");
			this.helpTopicProvider.SetHelpTopic(this.toadGridControlConstraints, "");
			this.toadGridControlConstraints.Name = "toadGridControlConstraints";
			this.toadGridControlConstraints.ShowContextMenu = false;
			this.toadGridControlConstraints.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.Off;
			this.toadGridControlConstraints.ShowNavigatorPanelEditButtons = false;
			this.toadGridControlConstraints.UseEmbeddedNavigator = false;
			// 
			// panelConstraintButtons
			// 
			this.panelConstraintButtons.Controls.Add(this.buttonAddConstraint);
			this.panelConstraintButtons.Controls.Add(this.buttonRemoveConstraint);
			resources.ApplyResources(this.panelConstraintButtons, "panelConstraintButtons");
			this.helpTopicProvider.SetHelpFile(this.panelConstraintButtons, "");
			this.helpTopicProvider.SetHelpTopic(this.panelConstraintButtons, "");
			this.panelConstraintButtons.Name = "panelConstraintButtons";
			// 
			// buttonAddConstraint
			// 
			resources.ApplyResources(this.buttonAddConstraint, "buttonAddConstraint");
			this.helpTopicProvider.SetHelpFile(this.buttonAddConstraint, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonAddConstraint, "");
			this.buttonAddConstraint.Name = "buttonAddConstraint";
			this.buttonAddConstraint.TabStop = false;
			this.buttonAddConstraint.Click += new System.EventHandler(this.buttonAddConstraint_Click);
			// 
			// buttonRemoveConstraint
			// 
			resources.ApplyResources(this.buttonRemoveConstraint, "buttonRemoveConstraint");
			this.helpTopicProvider.SetHelpFile(this.buttonRemoveConstraint, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonRemoveConstraint, "");
			this.buttonRemoveConstraint.Name = "buttonRemoveConstraint";
			this.buttonRemoveConstraint.TabStop = false;
			this.buttonRemoveConstraint.Click += new System.EventHandler(this.buttonRemoveConstraint_Click);
			// 
			// panelProperties
			// 
			this.panelProperties.Controls.Add(this.livePropertyGridConstraints);
			resources.ApplyResources(this.panelProperties, "panelProperties");
			this.helpTopicProvider.SetHelpFile(this.panelProperties, "");
			this.helpTopicProvider.SetHelpTopic(this.panelProperties, "");
			this.panelProperties.Name = "panelProperties";
			// 
			// livePropertyGridConstraints
			// 
			resources.ApplyResources(this.livePropertyGridConstraints, "livePropertyGridConstraints");
			this.helpTopicProvider.SetHelpFile(this.livePropertyGridConstraints, "");
			this.helpTopicProvider.SetHelpTopic(this.livePropertyGridConstraints, "");
			this.livePropertyGridConstraints.Name = "livePropertyGridConstraints";
			this.livePropertyGridConstraints.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.livePropertyGridConstraints.ToolbarVisible = false;
			this.livePropertyGridConstraints.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.livePropertyGridConstraints_PropertyValueChanged);
			// 
			// collapsibleSplitter
			// 
			this.collapsibleSplitter.AnimationDelay = 20;
			this.collapsibleSplitter.AnimationStep = 20;
			this.collapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.collapsibleSplitter.ControlToHide = this.panelProperties;
			resources.ApplyResources(this.collapsibleSplitter, "collapsibleSplitter");
			this.collapsibleSplitter.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter, "");
			this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter, "");
			this.collapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
			this.collapsibleSplitter.Name = "collapsibleSplitter";
			this.collapsibleSplitter.TabStop = false;
			this.collapsibleSplitter.UseAnimations = false;
			this.collapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.Custom;
			// 
			// TableConstraintsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelConstraints);
			this.Controls.Add(this.collapsibleSplitter);
			this.Controls.Add(this.panelProperties);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "TableConstraintsControl";
			this.panelConstraints.ResumeLayout(false);
			this.panelConstraintButtons.ResumeLayout(false);
			this.panelProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Trl of the database object.
        /// </summary>
		public ITrl Trl
		{
            set
            {
                if (trl != value)
                {
                    trl = value;
                }
            }
            get 
            {
                return trl;
            }
		}

        public List<ConstraintProperties> Constraints
        {
            get
            {
                // Returns the live list the grid is bound to, so outside changes appear only after
                // RefreshGrid.
                return constraintList;
            }
        }

        public List<ColumnProperties> Columns
        {
            get
            {
                return this.columns;
            }
            set
            {
                this.columns = value;
                // Existing constraints get the new list here; constraints added later get it in
                // AddConstraint.
                foreach( ConstraintProperties constraintProperties in this.constraintList )
                {
                    constraintProperties.Columns = this.columns;
                }
            }
        }

        #endregion

        #region Public Events

        public event EventHandler<ConstraintChangedEventArgs> ConstraintChanged
        {
            add { Events.AddHandler(constraintChangedEvent, value); }
            remove { Events.RemoveHandler(constraintChangedEvent, value); }
        }

        #endregion

        #region Private Events

        private void DoConstraintChanged(ConstraintProperties constraintProperties, ColumnChangeEnum columnChangeEnum)
        {
            // Events returns null when nothing is subscribed, which the null check covers.
            EventHandler<ConstraintChangedEventArgs> handler 
                = (EventHandler<ConstraintChangedEventArgs>)(Events[constraintChangedEvent]);
            if (handler != null)
            {
                handler(this, new ConstraintChangedEventArgs(constraintProperties, columnChangeEnum));
            }
        }
        
        #endregion

        #region Public Constructors

        public TableConstraintsControl()
        {
            InitializeComponent();

            // This reference is taken once; CurrentGridView instead reads the main view afresh
            // each time.
            this.gridView = (GridView)this.toadGridControlConstraints.GridControl.MainView;

            // Create a new GridView
            this.baseView = new GridView();
            // An unbound column must be added.
            this.baseView.Columns.AddRange(new GridColumn[] { new GridColumn(),  new GridColumn(), new GridColumn()});

            // FieldName binds each column to a ConstraintProperties property of that name
            // (ConstraintName, Source, Destination), shown in that order with localized captions.
            this.gridColumnConstraintName = baseView.Columns[0];
            this.gridColumnConstraintName.FieldName = "ConstraintName";
            this.gridColumnConstraintName.Caption = Global.GetString(typeof(TableConstraintsControl), "Name");
            SetColumnOptions(this.gridColumnConstraintName);
            this.gridColumnConstraintName.VisibleIndex = 0;

            this.gridColumnConstraintSource = baseView.Columns[1];
            this.gridColumnConstraintSource.FieldName = "Source";
            this.gridColumnConstraintSource.Caption = Global.GetString(typeof(TableConstraintsControl), "Source");
            SetColumnOptions(this.gridColumnConstraintSource);
            this.gridColumnConstraintSource.VisibleIndex = 1;

            this.gridColumnConstraintDestination = baseView.Columns[2];
            this.gridColumnConstraintDestination.FieldName = "Destination";
            this.gridColumnConstraintDestination.Caption = Global.GetString(typeof(TableConstraintsControl), "Destination");
            SetColumnOptions(this.gridColumnConstraintDestination);
            this.gridColumnConstraintDestination.VisibleIndex = 2;

            this.constraintList = new List<ConstraintProperties>();
            // The grid is bound to the list object itself, so added or removed items show up once
            // the grid is refreshed.
            this.toadGridControlConstraints.DataSource = this.constraintList;
            InitGridView(this.toadGridControlConstraints);

            // Copies the columns set up on baseView onto the grid's main view.
            this.gridView.SynchronizeData(this.baseView);

            // Focus changes keep the property pane pointed at the focused constraint.
            this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
            this.gridView.MasterRowGetRelationCount += new MasterRowGetRelationCountEventHandler(gridView_MasterRowGetRelationCount);
        }

        #endregion

        #region Public Methods

        private void AddConstraint()
        {
            // Each new constraint takes the Trl the control holds at that moment.
            ConstraintProperties constraintProperties = new ConstraintProperties(this.trl);

            constraintProperties.Columns = this.columns;

            this.constraintList.Add(constraintProperties);

            this.livePropertyGridConstraints.SelectedObject = constraintProperties;
            this.livePropertyGridConstraints.ToolbarVisible = false;

            // After this add, a count of 1 means a full rebind in RefreshGrid; larger counts take
            // the lighter refresh.
            RefreshGrid();

            // Move grid focus to new row, which is the last item in the list.
            this.CurrentGridView.FocusedRowHandle = this.constraintList.Count - 1;

            // Subscribers are told only after the grid shows and focuses the new row.
            DoConstraintChanged(constraintProperties, ColumnChangeEnum.Added);
        }

        private void RemoveConstraint()
        {
            // If the focused row does not yield a ConstraintProperties, for example when no row is
            // focused, nothing is removed.
            ConstraintProperties constraintProperties = 
                this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle) as ConstraintProperties;
            if( constraintProperties != null)
            {
                this.constraintList.Remove(constraintProperties);

                // The event fires before Dispose, so handlers still receive a usable object.
                DoConstraintChanged(constraintProperties, ColumnChangeEnum.Removed);
                constraintProperties.Dispose();
                // Clearing the pane stops it from showing the disposed constraint when no row
                // replaces it.
                this.livePropertyGridConstraints.SelectedObject = null;

                RefreshGrid();
                // The focused handle may stay the same, so the pane is pointed at the row now there.
                ShowCurrentRow();
            }
        }

        private void UpdateConstraint()
        {
            // Raises Modified for whichever row is focused; the pane edits the focused row, so
            // this is the edited constraint.
            ConstraintProperties constraintProperties = 
                CurrentGridView.GetRow(CurrentGridView.FocusedRowHandle) as ConstraintProperties;
            if( constraintProperties != null)
            {
                DoConstraintChanged(constraintProperties, ColumnChangeEnum.Modified);
            }
        }

        private static void InitGridView(object toadGridControl)
        {
        }

        public void RefreshGrid()
        {
            // A count of exactly one rebinds from scratch and copies the baseView columns again;
            // for example, the first add moves the count from 0 to 1, and a remove that leaves one
            // item also comes here. Any other count, including 0, takes the refresh path below.
            if( this.constraintList.Count == 1)
            {
                // Set data source to null to start fresh.
                this.toadGridControlConstraints.DataSource = null;
                this.toadGridControlConstraints.DataSource = this.constraintList;
                InitGridView(this.toadGridControlConstraints);
                this.gridView.SynchronizeData(this.baseView);
            }
            else
            {
                // The focused handle is saved and restored around RefreshDataSource so focus stays
                // on the same position.
                int focusedRow = this.gridView.FocusedRowHandle;
                this.toadGridControlConstraints.GridControl.RefreshDataSource();
                this.gridView.FocusedRowHandle = focusedRow;
            }
        }

        GridView CurrentGridView
        {
            get
            {
                return (GridView)(this.toadGridControlConstraints.GridControl.MainView);
            }
        }

        /// <summary>
        /// Every constraint column is read-only and can be resized and sorted, but not grouped,
        /// merged or filtered.
        /// </summary>
        static void SetColumnOptions(GridColumn gridColumn)
        {
            gridColumn.OptionsColumn.AllowSize = true;
            gridColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            gridColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            gridColumn.OptionsFilter.AllowAutoFilter = false;
            gridColumn.OptionsFilter.AllowFilter = false; 
            gridColumn.OptionsColumn.ReadOnly = true;
            gridColumn.OptionsColumn.AllowSort = DefaultBoolean.True;
        }

        private void ShowCurrentRow()
        {
            ConstraintProperties constraintProperties = this.CurrentGridView.GetRow(this.CurrentGridView.FocusedRowHandle) as ConstraintProperties;
            // When no constraint is found, the pane keeps whatever it showed before.
            if (constraintProperties != null)
            {
                this.livePropertyGridConstraints.SelectedObject = constraintProperties;
            }
        }

        void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            ShowCurrentRow();
        }

        void gridView_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            e.RelationCount = -1;
        }

        #endregion

        #region Event Handlers

        private void buttonAddConstraint_Click(object sender, EventArgs e)
        {
            this.AddConstraint();
        }

        private void buttonRemoveConstraint_Click(object sender, EventArgs e)
        {
            this.RemoveConstraint();
        }

        /// <summary>
        /// Subscribers are told of the change first, then the grid is refreshed so its cells show
        /// the new values.
        /// </summary>
        private void livePropertyGridConstraints_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            UpdateConstraint();
            RefreshGrid();
        }

        #endregion
    }

    /// <summary>
    /// Carries the changed constraint and the kind of change to ConstraintChanged handlers;
    /// TableConstraintsControl raises it with Added, Removed and Modified.
    /// </summary>
    public sealed class ConstraintChangedEventArgs : System.EventArgs
    {
        #region Private Data

        readonly ConstraintProperties constraintProperties;
        readonly ColumnChangeEnum change;
        #endregion

        #region Public Methods

        public ConstraintChangedEventArgs(ConstraintProperties constraintProperties, ColumnChangeEnum change)
        {
            this.change = change;
            this.constraintProperties = constraintProperties;
        }
        #endregion

        #region Public Properties

        public ConstraintProperties ConstraintProperties
        {
            get
            {
                return this.constraintProperties;
            }
        }

        public ColumnChangeEnum Change
        {
            get
            {
                return change;
            }
        }
        #endregion
    }
}

namespace Quest.Toad.Odbc.Scheme.BasicTab
{
    partial class BasicTabConfigControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicTabConfigControl));
            this.columnList = new Quest.Toad.TreeList.ToadTreeList();
            this.nameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.orderColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemOrder = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.hideColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemHide = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.cardViewEdit = new DevExpress.XtraEditors.CheckEdit();
            this.onlyShowOrderedEdit = new DevExpress.XtraEditors.CheckEdit();
            this.settingsSplitter = new NJFLib.Controls.CollapsibleSplitter();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
            this.bottomGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cardViewEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.onlyShowOrderedEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // helpTopicProvider
            // 
            this.helpTopicProvider.SetHelpFile(this.bottomPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomPanel, "");
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.toolTip.SetSuperTip(this.bottomPanel, null);
            // 
            // bottomGroup
            // 
            this.bottomGroup.Controls.Add(this.onlyShowOrderedEdit);
            this.bottomGroup.Controls.Add(this.cardViewEdit);
            this.bottomGroup.Controls.Add(this.columnList);
            this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
            resources.ApplyResources(this.bottomGroup, "bottomGroup");
            this.toolTip.SetSuperTip(this.bottomGroup, null);
            // 
            // dataDefinitionControl
            // 
            this.dataDefinitionControl.AllowSetSchema = true;
            this.helpTopicProvider.SetHelpFile(this.dataDefinitionControl, "");
            this.helpTopicProvider.SetHelpTopic(this.dataDefinitionControl, "");
            resources.ApplyResources(this.dataDefinitionControl, "dataDefinitionControl");
            this.toolTip.SetSuperTip(this.dataDefinitionControl, null);
            // 
            // topPanel
            // 
            this.helpTopicProvider.SetHelpFile(this.topPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
            resources.ApplyResources(this.topPanel, "topPanel");
            this.toolTip.SetSuperTip(this.topPanel, null);
            // 
            // basicGroup
            // 
            this.helpTopicProvider.SetHelpFile(this.basicGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.basicGroup, "");
            resources.ApplyResources(this.basicGroup, "basicGroup");
            this.toolTip.SetSuperTip(this.basicGroup, null);
            // 
            // columnList
            // 
            resources.ApplyResources(this.columnList, "columnList");
            this.columnList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.nameColumn,
            this.orderColumn,
            this.hideColumn});
            this.helpTopicProvider.SetHelpFile(this.columnList, "");
            this.helpTopicProvider.SetHelpTopic(this.columnList, "");
            this.columnList.Name = "columnList";
            this.columnList.OptionsMenu.EnableColumnMenu = false;
            this.columnList.OptionsMenu.EnableFooterMenu = false;
            this.columnList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.columnList.OptionsView.ShowButtons = false;
            this.columnList.OptionsView.ShowIndicator = false;
            this.columnList.OptionsView.ShowRoot = false;
            this.columnList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemOrder,
            this.repositoryItemHide});
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            this.nameColumn.FieldName = "name";
            this.nameColumn.Name = "nameColumn";
            // 
            // orderColumn
            // 
            resources.ApplyResources(this.orderColumn, "orderColumn");
            this.orderColumn.ColumnEdit = this.repositoryItemOrder;
            this.orderColumn.FieldName = "order";
            this.orderColumn.Name = "orderColumn";
            this.orderColumn.OptionsColumn.FixedWidth = true;
            // 
            // repositoryItemOrder
            // 
            resources.ApplyResources(this.repositoryItemOrder, "repositoryItemOrder");
            this.repositoryItemOrder.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemOrder.Name = "repositoryItemOrder";
            // 
            // hideColumn
            // 
            resources.ApplyResources(this.hideColumn, "hideColumn");
            this.hideColumn.ColumnEdit = this.repositoryItemHide;
            this.hideColumn.FieldName = "hide";
            this.hideColumn.Name = "hideColumn";
            this.hideColumn.OptionsColumn.FixedWidth = true;
            // 
            // repositoryItemHide
            // 
            resources.ApplyResources(this.repositoryItemHide, "repositoryItemHide");
            this.repositoryItemHide.Name = "repositoryItemHide";
            // 
            // cardViewEdit
            // 
            resources.ApplyResources(this.cardViewEdit, "cardViewEdit");
            this.helpTopicProvider.SetHelpFile(this.cardViewEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.cardViewEdit, "");
            this.cardViewEdit.Name = "cardViewEdit";
            this.cardViewEdit.Properties.Caption = resources.GetString("cardViewEdit.Properties.Caption");
            // 
            // onlyShowOrderedEdit
            // 
            resources.ApplyResources(this.onlyShowOrderedEdit, "onlyShowOrderedEdit");
            this.helpTopicProvider.SetHelpFile(this.onlyShowOrderedEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.onlyShowOrderedEdit, "");
            this.onlyShowOrderedEdit.Name = "onlyShowOrderedEdit";
            this.onlyShowOrderedEdit.Properties.Caption = resources.GetString("onlyShowOrderedEdit.Properties.Caption");
            // 
            // settingsSplitter
            // 
            this.settingsSplitter.AnimationDelay = 20;
            this.settingsSplitter.AnimationStep = 20;
            this.settingsSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.settingsSplitter.ControlToHide = this.bottomPanel;
            resources.ApplyResources(this.settingsSplitter, "settingsSplitter");
            this.settingsSplitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.settingsSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.settingsSplitter, "");
            this.settingsSplitter.HotColor = System.Drawing.Color.Lavender;
            this.settingsSplitter.Name = "settingsSplitter";
            this.toolTip.SetSuperTip(this.settingsSplitter, null);
            this.settingsSplitter.TabStop = false;
            this.settingsSplitter.UseAnimations = false;
            this.settingsSplitter.VisualStyle = NJFLib.Controls.VisualStyles.Mixed;
            // 
            // BasicTabConfigControl
            // 
            this.Controls.Add(this.settingsSplitter);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "BasicTabConfigControl";
            this.toolTip.SetSuperTip(this, null);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.settingsSplitter, 0);
            this.Controls.SetChildIndex(this.topPanel, 0);
            this.Controls.SetChildIndex(this.dataDefinitionControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
            this.bottomGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cardViewEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.onlyShowOrderedEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected Quest.Toad.TreeList.ToadTreeList columnList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn nameColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn orderColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn hideColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemOrder;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemHide;
        private DevExpress.XtraEditors.CheckEdit onlyShowOrderedEdit;
        private DevExpress.XtraEditors.CheckEdit cardViewEdit;
        protected NJFLib.Controls.CollapsibleSplitter settingsSplitter;
    }
}

namespace Quest.Toad.Odbc.Scheme.Editor
{
	sealed partial class LeftListControl
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeftListControl));
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.bar = new DevExpress.XtraBars.Bar();
			this.addTypeItem = new DevExpress.XtraBars.BarButtonItem();
			this.removeTypeItem = new DevExpress.XtraBars.BarButtonItem();
			this.addTabItem = new DevExpress.XtraBars.BarButtonItem();
			this.removeTabItem = new DevExpress.XtraBars.BarButtonItem();
			this.exampleBar = new DevExpress.XtraBars.Bar();
			this.databaseLabelItem = new DevExpress.XtraBars.BarStaticItem();
			this.schemaItem = new DevExpress.XtraBars.BarEditItem();
			this.repositoryDatabase = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.objectLabelItem = new DevExpress.XtraBars.BarStaticItem();
			this.objectItem = new DevExpress.XtraBars.BarEditItem();
			this.repositoryObject = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.treeList = new Quest.Toad.TreeList.ToadTreeList();
			this.column = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryDatabase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryObject)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.AllowQuickCustomization = false;
			this.barManager.AllowShowToolbarsPopup = false;
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar,
			this.exampleBar});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.addTypeItem,
			this.removeTypeItem,
			this.addTabItem,
			this.removeTabItem,
			this.databaseLabelItem,
			this.schemaItem,
			this.objectLabelItem,
			this.objectItem});
			this.barManager.MaxItemId = 15;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryDatabase,
			this.repositoryObject});
			// 
			// bar
			// 
			this.bar.BarName = "Tabs";
			this.bar.DockCol = 0;
			this.bar.DockRow = 0;
			this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.addTypeItem),
			new DevExpress.XtraBars.LinkPersistInfo(this.removeTypeItem),
			new DevExpress.XtraBars.LinkPersistInfo(this.addTabItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.removeTabItem)});
			this.bar.OptionsBar.AllowQuickCustomization = false;
			this.bar.OptionsBar.DisableClose = true;
			this.bar.OptionsBar.DisableCustomization = true;
			this.bar.OptionsBar.DrawDragBorder = false;
			this.bar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar, "bar");
			// 
			// addTypeItem
			// 
			resources.ApplyResources(this.addTypeItem, "addTypeItem");
			this.addTypeItem.Id = 0;
			this.addTypeItem.Name = "addTypeItem";
			// 
			// removeTypeItem
			// 
			resources.ApplyResources(this.removeTypeItem, "removeTypeItem");
			this.removeTypeItem.Id = 1;
			this.removeTypeItem.Name = "removeTypeItem";
			// 
			// addTabItem
			// 
			resources.ApplyResources(this.addTabItem, "addTabItem");
			this.addTabItem.Id = 2;
			this.addTabItem.Name = "addTabItem";
			// 
			// removeTabItem
			// 
			resources.ApplyResources(this.removeTabItem, "removeTabItem");
			this.removeTabItem.Id = 3;
			this.removeTabItem.Name = "removeTabItem";
			// 
			// exampleBar
			// 
			this.exampleBar.BarName = "ExampleData";
			this.exampleBar.DockCol = 0;
			this.exampleBar.DockRow = 1;
			this.exampleBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.exampleBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.databaseLabelItem),
			new DevExpress.XtraBars.LinkPersistInfo(this.schemaItem),
			new DevExpress.XtraBars.LinkPersistInfo(this.objectLabelItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.objectItem)});
			this.exampleBar.OptionsBar.AllowQuickCustomization = false;
			this.exampleBar.OptionsBar.DisableClose = true;
			this.exampleBar.OptionsBar.DrawDragBorder = false;
			this.exampleBar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.exampleBar, "exampleBar");
			// 
			// databaseLabelItem
			// 
			this.databaseLabelItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.databaseLabelItem, "databaseLabelItem");
			this.databaseLabelItem.Id = 10;
			this.databaseLabelItem.Name = "databaseLabelItem";
			this.databaseLabelItem.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// schemaItem
			// 
			resources.ApplyResources(this.schemaItem, "schemaItem");
			this.schemaItem.Edit = this.repositoryDatabase;
			this.schemaItem.Id = 12;
			this.schemaItem.Name = "schemaItem";
			this.schemaItem.Width = 80;
			// 
			// repositoryDatabase
			// 
			resources.ApplyResources(this.repositoryDatabase, "repositoryDatabase");
			this.repositoryDatabase.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryDatabase.Name = "repositoryDatabase";
			// 
			// objectLabelItem
			// 
			this.objectLabelItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.objectLabelItem, "objectLabelItem");
			this.objectLabelItem.Id = 13;
			this.objectLabelItem.Name = "objectLabelItem";
			this.objectLabelItem.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// objectItem
			// 
			this.objectItem.AutoFillWidth = true;
			resources.ApplyResources(this.objectItem, "objectItem");
			this.objectItem.Edit = this.repositoryObject;
			this.objectItem.Id = 14;
			this.objectItem.Name = "objectItem";
			// 
			// repositoryObject
			// 
			resources.ApplyResources(this.repositoryObject, "repositoryObject");
			this.repositoryObject.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryObject.Name = "repositoryObject";
			// 
			// barDockControlTop
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// treeList
			// 
			this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.treeList.Appearance.FocusedCell.Options.UseBackColor = true;
			this.treeList.Appearance.FocusedCell.Options.UseForeColor = true;
			this.treeList.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.treeList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.treeList.Appearance.FocusedRow.Options.UseBackColor = true;
			this.treeList.Appearance.FocusedRow.Options.UseForeColor = true;
			this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.column});
			resources.ApplyResources(this.treeList, "treeList");
			this.helpTopicProvider.SetHelpFile(this.treeList, "");
			this.helpTopicProvider.SetHelpTopic(this.treeList, "");
			this.treeList.Name = "treeList";
			this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
			this.treeList.OptionsBehavior.AutoSelectAllInEditor = false;
			this.treeList.OptionsBehavior.DragNodes = true;
			this.treeList.OptionsBehavior.Editable = false;
			this.treeList.OptionsBehavior.KeepSelectedOnClick = false;
			this.treeList.OptionsBehavior.ResizeNodes = false;
			this.treeList.OptionsMenu.EnableColumnMenu = false;
			this.treeList.OptionsMenu.EnableFooterMenu = false;
			this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList.OptionsView.ShowColumns = false;
			this.treeList.OptionsView.ShowHorzLines = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowVertLines = false;
			this.treeList.ToolTipController = this.toolTip;
			// 
			// column
			// 
			resources.ApplyResources(this.column, "column");
			this.column.FieldName = "column";
			this.column.Name = "column";
			this.column.OptionsColumn.AllowMove = false;
			this.column.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.column.OptionsColumn.ReadOnly = true;
			this.column.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// LeftListControl
			// 
			this.Controls.Add(this.treeList);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "LeftListControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryDatabase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryObject)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar bar;
		private DevExpress.XtraBars.BarButtonItem addTypeItem;
		private DevExpress.XtraBars.BarButtonItem removeTypeItem;
		private DevExpress.XtraBars.BarButtonItem addTabItem;
		private DevExpress.XtraBars.BarButtonItem removeTabItem;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private Quest.Toad.TreeList.ToadTreeList treeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn column;
		private DevExpress.XtraBars.Bar exampleBar;
		private DevExpress.XtraBars.BarStaticItem databaseLabelItem;
		private DevExpress.XtraBars.BarEditItem schemaItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryDatabase;
		private DevExpress.XtraBars.BarStaticItem objectLabelItem;
		private DevExpress.XtraBars.BarEditItem objectItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryObject;
	}
}

namespace Quest.Toad.Odbc.Scheme.ObjectList
{
    partial class ObjectListConfigControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectListConfigControl));
            this.ownerColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ownerColumnLabel = new DevExpress.XtraEditors.LabelControl();
            this.columnTabEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.columnTabLabel = new DevExpress.XtraEditors.LabelControl();
            this.inSchemaEdit = new DevExpress.XtraEditors.CheckEdit();
            this.relationTabLabel = new DevExpress.XtraEditors.LabelControl();
            this.relationTabEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
            this.bottomGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            this.basicGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ownerColumnEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTabEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inSchemaEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.relationTabEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.helpTopicProvider.SetHelpFile(this.bottomPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomPanel, "");
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.toolTip.SetSuperTip(this.bottomPanel, null);
            // 
            // bottomGroup
            // 
            this.bottomGroup.Controls.Add(this.relationTabLabel);
            this.bottomGroup.Controls.Add(this.relationTabEdit);
            this.bottomGroup.Controls.Add(this.columnTabLabel);
            this.bottomGroup.Controls.Add(this.columnTabEdit);
            this.bottomGroup.Controls.Add(this.ownerColumnLabel);
            this.bottomGroup.Controls.Add(this.ownerColumnEdit);
            this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
            resources.ApplyResources(this.bottomGroup, "bottomGroup");
            this.toolTip.SetSuperTip(this.bottomGroup, null);
            this.bottomGroup.Controls.SetChildIndex(this.ownerColumnEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.ownerColumnLabel, 0);
            this.bottomGroup.Controls.SetChildIndex(this.columnTabEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.columnTabLabel, 0);
            this.bottomGroup.Controls.SetChildIndex(this.relationTabEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.relationTabLabel, 0);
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
            this.toolTip.SetSuperTip(this.topPanel, null);
            // 
            // basicGroup
            // 
            this.basicGroup.Controls.Add(this.inSchemaEdit);
            this.helpTopicProvider.SetHelpFile(this.basicGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.basicGroup, "");
            this.toolTip.SetSuperTip(this.basicGroup, null);
            this.basicGroup.Controls.SetChildIndex(this.inSchemaEdit, 0);
            // 
            // ownerColumnEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.ownerColumnEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.ownerColumnEdit, "");
            resources.ApplyResources(this.ownerColumnEdit, "ownerColumnEdit");
            this.ownerColumnEdit.Name = "ownerColumnEdit";
            this.ownerColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            // 
            // ownerColumnLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.ownerColumnLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.ownerColumnLabel, "");
            resources.ApplyResources(this.ownerColumnLabel, "ownerColumnLabel");
            this.ownerColumnLabel.Name = "ownerColumnLabel";
            // 
            // columnTabEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.columnTabEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.columnTabEdit, "");
            resources.ApplyResources(this.columnTabEdit, "columnTabEdit");
            this.columnTabEdit.Name = "columnTabEdit";
            this.columnTabEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.columnTabEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // columnTabLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.columnTabLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.columnTabLabel, "");
            resources.ApplyResources(this.columnTabLabel, "columnTabLabel");
            this.columnTabLabel.Name = "columnTabLabel";
            // 
            // inSchemaEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.inSchemaEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.inSchemaEdit, "");
            resources.ApplyResources(this.inSchemaEdit, "inSchemaEdit");
            this.inSchemaEdit.Name = "inSchemaEdit";
            this.inSchemaEdit.Properties.Caption = resources.GetString("inSchemaEdit.Properties.Caption");
            // 
            // relationTabLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.relationTabLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.relationTabLabel, "");
            resources.ApplyResources(this.relationTabLabel, "relationTabLabel");
            this.relationTabLabel.Name = "relationTabLabel";
            // 
            // relationTabEdit
            // 
            resources.ApplyResources(this.relationTabEdit, "relationTabEdit");
            this.helpTopicProvider.SetHelpFile(this.relationTabEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.relationTabEdit, "");
            this.relationTabEdit.Name = "relationTabEdit";
            this.relationTabEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.relationTabEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // ObjectListConfigControl
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ObjectListConfigControl";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
            this.bottomGroup.ResumeLayout(false);
            this.bottomGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            this.basicGroup.ResumeLayout(false);
            this.basicGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ownerColumnEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTabEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inSchemaEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.relationTabEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit ownerColumnEdit;
        private DevExpress.XtraEditors.LabelControl ownerColumnLabel;
        private DevExpress.XtraEditors.LabelControl columnTabLabel;
        private DevExpress.XtraEditors.ComboBoxEdit columnTabEdit;
        private DevExpress.XtraEditors.CheckEdit inSchemaEdit;
        private DevExpress.XtraEditors.LabelControl relationTabLabel;
        private DevExpress.XtraEditors.ComboBoxEdit relationTabEdit;
    }
}

namespace Quest.Toad.Odbc.Scheme.ScriptTab
{
    partial class ScriptTabConfigControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptTabConfigControl));
            this.addNewLineEdit = new DevExpress.XtraEditors.CheckEdit();
            this.sourceColumnLabel = new DevExpress.XtraEditors.LabelControl();
            this.sourceColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
            this.bottomGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addNewLineEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sourceColumnEdit.Properties)).BeginInit();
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
            this.bottomGroup.Controls.Add(this.sourceColumnEdit);
            this.bottomGroup.Controls.Add(this.sourceColumnLabel);
            this.bottomGroup.Controls.Add(this.addNewLineEdit);
            this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
            resources.ApplyResources(this.bottomGroup, "bottomGroup");
            this.toolTip.SetSuperTip(this.bottomGroup, null);
            // 
            // dataDefinitionControl
            // 
            this.dataDefinitionControl.AllowOdbc = false;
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
            // addNewLineEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.addNewLineEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.addNewLineEdit, "");
            resources.ApplyResources(this.addNewLineEdit, "addNewLineEdit");
            this.addNewLineEdit.Name = "addNewLineEdit";
            this.addNewLineEdit.Properties.Caption = resources.GetString("addNewLineEdit.Properties.Caption");
            // 
            // sourceColumnLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.sourceColumnLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.sourceColumnLabel, "");
            resources.ApplyResources(this.sourceColumnLabel, "sourceColumnLabel");
            this.sourceColumnLabel.Name = "sourceColumnLabel";
            // 
            // sourceColumnEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.sourceColumnEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.sourceColumnEdit, "");
            resources.ApplyResources(this.sourceColumnEdit, "sourceColumnEdit");
            this.sourceColumnEdit.Name = "sourceColumnEdit";
            this.sourceColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // 
            // ScriptTabConfigControl
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ScriptTabConfigControl";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
            this.bottomGroup.ResumeLayout(false);
            this.bottomGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addNewLineEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sourceColumnEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit sourceColumnEdit;
        private DevExpress.XtraEditors.LabelControl sourceColumnLabel;
        private DevExpress.XtraEditors.CheckEdit addNewLineEdit;
    }
}

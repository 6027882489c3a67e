namespace Quest.Toad.Odbc.Scheme.PrivilegesTab
{
    partial class PrivilegesTabConfigControl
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
            if( disposing && ( components != null ) ) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrivilegesTabConfigControl));
            this.nameColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.nameColumnLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
            this.bottomGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameColumnEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // settingsSplitter
            // 
            this.helpTopicProvider.SetHelpFile(this.settingsSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.settingsSplitter, "");
            resources.ApplyResources(this.settingsSplitter, "settingsSplitter");
            this.toolTip.SetSuperTip(this.settingsSplitter, null);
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
            resources.ApplyResources(this.bottomGroup, "bottomGroup");
            this.bottomGroup.Controls.Add(this.nameColumnLabel);
            this.bottomGroup.Controls.Add(this.nameColumnEdit);
            this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
            this.toolTip.SetSuperTip(this.bottomGroup, null);
            this.bottomGroup.Controls.SetChildIndex(this.nameColumnEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.nameColumnLabel, 0);
            // 
            // dataDefinitionControl
            // 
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
            resources.ApplyResources(this.basicGroup, "basicGroup");
            this.helpTopicProvider.SetHelpFile(this.basicGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.basicGroup, "");
            this.toolTip.SetSuperTip(this.basicGroup, null);
            // 
            // nameColumnEdit
            // 
            resources.ApplyResources(this.nameColumnEdit, "nameColumnEdit");
            this.helpTopicProvider.SetHelpFile(this.nameColumnEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.nameColumnEdit, "");
            this.nameColumnEdit.Name = "nameColumnEdit";
            this.nameColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // 
            // nameColumnLabel
            // 
            resources.ApplyResources(this.nameColumnLabel, "nameColumnLabel");
            this.helpTopicProvider.SetHelpFile(this.nameColumnLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.nameColumnLabel, "");
            this.nameColumnLabel.Name = "nameColumnLabel";
            // 
            // PrivilegesTabConfigControl
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "PrivilegesTabConfigControl";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
            this.bottomGroup.ResumeLayout(false);
            this.bottomGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameColumnEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit nameColumnEdit;
        private DevExpress.XtraEditors.LabelControl nameColumnLabel;
    }
}

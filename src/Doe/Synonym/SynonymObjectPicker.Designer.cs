namespace Quest.Toad.Odbc.Doe.Synonym
{
    public partial class SynonymObjectPicker
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynonymObjectPicker));
            this.SynonymLabel = new DevExpress.XtraEditors.LabelControl();
            this.synonymNameEdit = new DevExpress.XtraEditors.TextEdit();
            this.dbLabel = new DevExpress.XtraEditors.LabelControl();
            this.dbComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.dbObjectComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.dbObjectLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.synonymNameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dbComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dbObjectComboBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // SynonymLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.SynonymLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.SynonymLabel, "");
            resources.ApplyResources(this.SynonymLabel, "SynonymLabel");
            this.SynonymLabel.Name = "SynonymLabel";
            // 
            // synonymNameEdit
            // 
            resources.ApplyResources(this.synonymNameEdit, "synonymNameEdit");
            this.helpTopicProvider.SetHelpFile(this.synonymNameEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.synonymNameEdit, "");
            this.synonymNameEdit.Name = "synonymNameEdit";
            this.synonymNameEdit.EditValueChanged += new System.EventHandler(this.synonymNameEdit_EditValueChanged);
            //
            // dbLabel
            //
            this.helpTopicProvider.SetHelpFile(this.dbLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.dbLabel, "");
            resources.ApplyResources(this.dbLabel, "dbLabel");
            this.dbLabel.Name = "dbLabel";
            // 
            // dbComboBox
            // 
            resources.ApplyResources(this.dbComboBox, "dbComboBox");
            this.helpTopicProvider.SetHelpFile(this.dbComboBox, "");
            this.helpTopicProvider.SetHelpTopic(this.dbComboBox, "");
            this.dbComboBox.Name = "dbComboBox";
            this.dbComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dbComboBox.Properties.Buttons"))))});
            this.dbComboBox.SelectedValueChanged += new System.EventHandler(this.dbComboBox_SelectedValueChanged);
            // 
            // dbObjectComboBox
            // 
            resources.ApplyResources(this.dbObjectComboBox, "dbObjectComboBox");
            this.helpTopicProvider.SetHelpFile(this.dbObjectComboBox, "");
            this.helpTopicProvider.SetHelpTopic(this.dbObjectComboBox, "");
            this.dbObjectComboBox.Name = "dbObjectComboBox";
            this.dbObjectComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dbObjectComboBox.Properties.Buttons"))))});
            // 
            // dbObjectLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.dbObjectLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.dbObjectLabel, "");
            resources.ApplyResources(this.dbObjectLabel, "dbObjectLabel");
            this.dbObjectLabel.Name = "dbObjectLabel";
            // 
            // SynonymObjectPicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dbObjectComboBox);
            this.Controls.Add(this.dbObjectLabel);
            this.Controls.Add(this.dbComboBox);
            this.Controls.Add(this.dbLabel);
            this.Controls.Add(this.synonymNameEdit);
            this.Controls.Add(this.SynonymLabel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SynonymObjectPicker";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.synonymNameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dbComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dbObjectComboBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.XtraEditors.LabelControl SynonymLabel;
        private DevExpress.XtraEditors.TextEdit synonymNameEdit;
        private DevExpress.XtraEditors.LabelControl dbLabel;
        private DevExpress.XtraEditors.ImageComboBoxEdit dbComboBox;
        private DevExpress.XtraEditors.ImageComboBoxEdit dbObjectComboBox;
        private DevExpress.XtraEditors.LabelControl dbObjectLabel;

    }
}

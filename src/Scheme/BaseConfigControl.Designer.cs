using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.Odbc.Scheme
{
    partial class BaseConfigControl
    {
        private IContainer components = null;
        private TextEdit nameEdit;
        private TextEdit descriptionEdit;
        private LabelControl nameLabel;
        private LabelControl descriptionLabel;
        protected PanelControl topPanel;
        protected GroupControl basicGroup;        
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseConfigControl));
            this.nameEdit = new DevExpress.XtraEditors.TextEdit();
            this.descriptionEdit = new DevExpress.XtraEditors.TextEdit();
            this.nameLabel = new DevExpress.XtraEditors.LabelControl();
            this.descriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.basicGroup = new DevExpress.XtraEditors.GroupControl();
            this.topPanel = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            this.basicGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameEdit
            // 
            this.helpTopicProvider.SetHelpFile(this.nameEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.nameEdit, "");
            resources.ApplyResources(this.nameEdit, "nameEdit");
            this.nameEdit.Name = "nameEdit";
            // 
            // descriptionEdit
            // 
            resources.ApplyResources(this.descriptionEdit, "descriptionEdit");
            this.helpTopicProvider.SetHelpFile(this.descriptionEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.descriptionEdit, "");
            this.descriptionEdit.Name = "descriptionEdit";
            // 
            // nameLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.nameLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.nameLabel, "");
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // descriptionLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.descriptionLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.descriptionLabel, "");
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // basicGroup
            // 
            resources.ApplyResources(this.basicGroup, "basicGroup");
            this.basicGroup.Controls.Add(this.descriptionEdit);
            this.basicGroup.Controls.Add(this.descriptionLabel);
            this.basicGroup.Controls.Add(this.nameEdit);
            this.basicGroup.Controls.Add(this.nameLabel);
            this.helpTopicProvider.SetHelpFile(this.basicGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.basicGroup, "");
            this.basicGroup.Name = "basicGroup";
            // 
            // topPanel
            // 
            this.topPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.topPanel.Controls.Add(this.basicGroup);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.helpTopicProvider.SetHelpFile(this.topPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
            this.topPanel.Name = "topPanel";
            // 
            // BaseConfigControl
            // 
            this.Controls.Add(this.topPanel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "BaseConfigControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            this.basicGroup.ResumeLayout(false);
            this.basicGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

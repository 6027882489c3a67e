using System.ComponentModel;

using DevExpress.XtraEditors;

namespace Quest.Toad.Odbc.Scheme.Editor
{
    partial class BaseDataConfigControl
    {
        private IContainer components = null;
        protected PanelControl bottomPanel;
        protected GroupControl bottomGroup;
        protected DataDefinitionControl dataDefinitionControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDataConfigControl));
            this.dataDefinitionControl = new Quest.Toad.Odbc.Scheme.Editor.DataDefinitionControl();
            this.bottomPanel = new DevExpress.XtraEditors.PanelControl();
            this.bottomGroup = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
            this.SuspendLayout();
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
            // dataDefinitionControl
            // 
            resources.ApplyResources(this.dataDefinitionControl, "dataDefinitionControl");
            this.helpTopicProvider.SetHelpFile(this.dataDefinitionControl, "");
            this.helpTopicProvider.SetHelpTopic(this.dataDefinitionControl, "");
            this.dataDefinitionControl.Name = "dataDefinitionControl";
            this.toolTip.SetSuperTip(this.dataDefinitionControl, null);
            // 
            // bottomPanel
            // 
            this.bottomPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.bottomPanel.Controls.Add(this.bottomGroup);
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.helpTopicProvider.SetHelpFile(this.bottomPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomPanel, "");
            this.bottomPanel.Name = "bottomPanel";
            this.toolTip.SetSuperTip(this.bottomPanel, null);
            // 
            // bottomGroup
            // 
            resources.ApplyResources(this.bottomGroup, "bottomGroup");
            this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
            this.bottomGroup.Name = "bottomGroup";
            this.toolTip.SetSuperTip(this.bottomGroup, null);
            // 
            // BaseDataConfigControl
            // 
            this.Controls.Add(this.dataDefinitionControl);
            this.Controls.Add(this.bottomPanel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "BaseDataConfigControl";
            this.toolTip.SetSuperTip(this, null);
            this.Controls.SetChildIndex(this.topPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.dataDefinitionControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

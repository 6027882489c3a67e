/*
 * Lets the user choose, from one shared list of available columns, which column supplies each of
 * five attributes: name, data type, allow-null, comment and primary key. UpdateAvailableColumns
 * refills all five combo boxes with the same list. The Definition property copies the chosen names
 * between the combo boxes and a ColumnTabDefinition in both directions, and an empty combo box
 * becomes a null column name when read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quest.Toad.Odbc.Scheme.ColumnTab
{
    public sealed class ColumnTabConfigControl : BasicTab.BasicTabConfigControl
    {
        private DevExpress.XtraEditors.LabelControl primaryKeyLabel;
        private DevExpress.XtraEditors.ComboBoxEdit primaryKeyEdit;
        private DevExpress.XtraEditors.LabelControl commentColumnLabel;
        private DevExpress.XtraEditors.LabelControl nameColumnLabel;
        private DevExpress.XtraEditors.ComboBoxEdit datatypeEdit;
        private DevExpress.XtraEditors.LabelControl datatypeLabel;
        private DevExpress.XtraEditors.LabelControl allowNullLabel;
        private DevExpress.XtraEditors.ComboBoxEdit commentColumnEdit;
        private DevExpress.XtraEditors.ComboBoxEdit allowNullEdit;
        private DevExpress.XtraEditors.ComboBoxEdit nameColumnEdit;

        public ColumnTabConfigControl()
        {
            this.InitializeComponent();

            // Stretches columnList down to 6 pixels above nameColumnEdit. For example,
            // nameColumnEdit.Top of 200 and columnList.Top of 20 give a height of 174. This has to
            // run after InitializeComponent, which sets both positions.
            this.columnList.Height = this.nameColumnEdit.Top - this.columnList.Top - 6;
        }
        
        protected override void UpdateAvailableColumns(List<string> columns)
        {
            // Each list is cleared before it is filled, so repeated calls replace the choices
            // instead of appending duplicates.
            nameColumnEdit.Properties.Items.Clear();
            nameColumnEdit.Properties.Items.AddRange(columns);
            
            datatypeEdit.Properties.Items.Clear();
            datatypeEdit.Properties.Items.AddRange(columns);

            commentColumnEdit.Properties.Items.Clear();
            commentColumnEdit.Properties.Items.AddRange(columns);

            allowNullEdit.Properties.Items.Clear();
            allowNullEdit.Properties.Items.AddRange(columns);

            primaryKeyEdit.Properties.Items.Clear();
            primaryKeyEdit.Properties.Items.AddRange(columns);

            base.UpdateAvailableColumns(columns);
        }

        public override BaseTrlDefinition Definition
        {
            get
            {
                // base.Definition must return a ColumnTabDefinition, or the cast throws. The next
                // lines write each combo text into it and turn empty text into null, so an
                // unselected column reads back as null, never as an empty string.
                ColumnTabDefinition definition = (ColumnTabDefinition)base.Definition;
                if (!string.IsNullOrEmpty(allowNullEdit.Text)) { definition.AllowNullColumn = allowNullEdit.Text; } else { definition.AllowNullColumn = null; }
                if (!string.IsNullOrEmpty(datatypeEdit.Text)) { definition.DatatypeColumn = datatypeEdit.Text; } else { definition.DatatypeColumn = null; }
                if (!string.IsNullOrEmpty(nameColumnEdit.Text)) { definition.NameColumn = nameColumnEdit.Text; } else { definition.NameColumn = null; }
                if (!string.IsNullOrEmpty(commentColumnEdit.Text)) { definition.CommentColumn = commentColumnEdit.Text; } else { definition.CommentColumn = null; }
                if (!string.IsNullOrEmpty(primaryKeyEdit.Text)) { definition.PrimaryKeyColumn = primaryKeyEdit.Text; } else { definition.PrimaryKeyColumn = null; }
                return definition;
            }
            set
            {
                // value must be a non-null ColumnTabDefinition. The combo boxes are filled before
                // base.Definition receives the same object.
                ColumnTabDefinition definition = (ColumnTabDefinition)value;
                allowNullEdit.Text = definition.AllowNullColumn;
                datatypeEdit.Text = definition.DatatypeColumn;
                nameColumnEdit.Text = definition.NameColumn;
                commentColumnEdit.Text = definition.CommentColumn;
                primaryKeyEdit.Text = definition.PrimaryKeyColumn;
                base.Definition = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Each control's position, size and text come from the resource file through
        /// ApplyResources. Each SetChildIndex call moves its control to index 0, so the last one
        /// listed ends up frontmost in bottomGroup.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnTabConfigControl));
            this.commentColumnLabel = new DevExpress.XtraEditors.LabelControl();
            this.nameColumnLabel = new DevExpress.XtraEditors.LabelControl();
            this.commentColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.nameColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.datatypeLabel = new DevExpress.XtraEditors.LabelControl();
            this.allowNullLabel = new DevExpress.XtraEditors.LabelControl();
            this.datatypeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.allowNullEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.primaryKeyLabel = new DevExpress.XtraEditors.LabelControl();
            this.primaryKeyEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
            this.bottomGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentColumnEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameColumnEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datatypeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowNullEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.primaryKeyEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // settingsSplitter
            // 
            this.helpTopicProvider.SetHelpFile(this.settingsSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.settingsSplitter, "");
            resources.ApplyResources(this.settingsSplitter, "settingsSplitter");
            this.toolTip.SetSuperTip(this.settingsSplitter, null);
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
            this.bottomGroup.Controls.Add(this.primaryKeyLabel);
            this.bottomGroup.Controls.Add(this.primaryKeyEdit);
            this.bottomGroup.Controls.Add(this.commentColumnLabel);
            this.bottomGroup.Controls.Add(this.nameColumnLabel);
            this.bottomGroup.Controls.Add(this.datatypeEdit);
            this.bottomGroup.Controls.Add(this.datatypeLabel);
            this.bottomGroup.Controls.Add(this.allowNullLabel);
            this.bottomGroup.Controls.Add(this.commentColumnEdit);
            this.bottomGroup.Controls.Add(this.allowNullEdit);
            this.bottomGroup.Controls.Add(this.nameColumnEdit);
            this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
            resources.ApplyResources(this.bottomGroup, "bottomGroup");
            this.toolTip.SetSuperTip(this.bottomGroup, null);
            this.bottomGroup.Controls.SetChildIndex(this.nameColumnEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.allowNullEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.commentColumnEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.allowNullLabel, 0);
            this.bottomGroup.Controls.SetChildIndex(this.datatypeLabel, 0);
            this.bottomGroup.Controls.SetChildIndex(this.datatypeEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.nameColumnLabel, 0);
            this.bottomGroup.Controls.SetChildIndex(this.commentColumnLabel, 0);
            this.bottomGroup.Controls.SetChildIndex(this.primaryKeyEdit, 0);
            this.bottomGroup.Controls.SetChildIndex(this.primaryKeyLabel, 0);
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
            this.toolTip.SetSuperTip(this.topPanel, null);
            // 
            // basicGroup
            // 
            this.helpTopicProvider.SetHelpFile(this.basicGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.basicGroup, "");
            this.toolTip.SetSuperTip(this.basicGroup, null);
            // 
            // commentColumnLabel
            // 
            resources.ApplyResources(this.commentColumnLabel, "commentColumnLabel");
            this.helpTopicProvider.SetHelpFile(this.commentColumnLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.commentColumnLabel, "");
            this.commentColumnLabel.Name = "commentColumnLabel";
            // 
            // nameColumnLabel
            // 
            resources.ApplyResources(this.nameColumnLabel, "nameColumnLabel");
            this.helpTopicProvider.SetHelpFile(this.nameColumnLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.nameColumnLabel, "");
            this.nameColumnLabel.Name = "nameColumnLabel";
            // 
            // commentColumnEdit
            // 
            resources.ApplyResources(this.commentColumnEdit, "commentColumnEdit");
            this.helpTopicProvider.SetHelpFile(this.commentColumnEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.commentColumnEdit, "");
            this.commentColumnEdit.Name = "commentColumnEdit";
            this.commentColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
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
            // datatypeLabel
            // 
            resources.ApplyResources(this.datatypeLabel, "datatypeLabel");
            this.helpTopicProvider.SetHelpFile(this.datatypeLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.datatypeLabel, "");
            this.datatypeLabel.Name = "datatypeLabel";
            // 
            // allowNullLabel
            // 
            resources.ApplyResources(this.allowNullLabel, "allowNullLabel");
            this.helpTopicProvider.SetHelpFile(this.allowNullLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.allowNullLabel, "");
            this.allowNullLabel.Name = "allowNullLabel";
            // 
            // datatypeEdit
            // 
            resources.ApplyResources(this.datatypeEdit, "datatypeEdit");
            this.helpTopicProvider.SetHelpFile(this.datatypeEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.datatypeEdit, "");
            this.datatypeEdit.Name = "datatypeEdit";
            this.datatypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // 
            // allowNullEdit
            // 
            resources.ApplyResources(this.allowNullEdit, "allowNullEdit");
            this.helpTopicProvider.SetHelpFile(this.allowNullEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.allowNullEdit, "");
            this.allowNullEdit.Name = "allowNullEdit";
            this.allowNullEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // 
            // primaryKeyLabel
            // 
            resources.ApplyResources(this.primaryKeyLabel, "primaryKeyLabel");
            this.helpTopicProvider.SetHelpFile(this.primaryKeyLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.primaryKeyLabel, "");
            this.primaryKeyLabel.Name = "primaryKeyLabel";
            // 
            // primaryKeyEdit
            // 
            resources.ApplyResources(this.primaryKeyEdit, "primaryKeyEdit");
            this.helpTopicProvider.SetHelpFile(this.primaryKeyEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.primaryKeyEdit, "");
            this.primaryKeyEdit.Name = "primaryKeyEdit";
            this.primaryKeyEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // 
            // ColumnTabConfigControl
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ColumnTabConfigControl";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
            this.bottomGroup.ResumeLayout(false);
            this.bottomGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentColumnEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameColumnEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datatypeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowNullEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.primaryKeyEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

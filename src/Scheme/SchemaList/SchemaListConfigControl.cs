/*
 * Builds the object-list configuration panel in code. InitializeComponent lays out six labelled
 * rows and a check box in the bottom group. UpdateAvailableColumns refills the three column
 * pickers from the query's columns. Reading Definition writes every editor back into the
 * definition the base returns. Setting it loads the editors, rebuilds the source tab list from the
 * definition's tabs, then passes the data definition and the object on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Odbc.Scheme.ObjectList;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.SchemaList
{
    /// <summary>
    /// Configuration control for the schema and object lists: name, system-object and comment
    /// columns, source tab, image, insight and the object description.
    /// </summary>
    public partial class SchemaListConfigControl
    {
        public SchemaListConfigControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The check box takes row 6 at y 176, below the six rows that AddRow places.
        /// </summary>
        private void InitializeComponent()
        {
            nameColumnLabel = new DevExpress.XtraEditors.LabelControl();
            nameColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            systemObjectColumnLabel = new DevExpress.XtraEditors.LabelControl();
            systemObjectColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            commentColumnLabel = new DevExpress.XtraEditors.LabelControl();
            commentColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            sourceTabLabel = new DevExpress.XtraEditors.LabelControl();
            sourceTabEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            objectDescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            objectDescriptionEdit = new DevExpress.XtraEditors.TextEdit();
            imageListLabel = new DevExpress.XtraEditors.LabelControl();
            imageListEdit = new Quest.Toad.Odbc.Scheme.Editor.GlobalImageListComboBoxEdit();
            inInsightEdit = new DevExpress.XtraEditors.CheckEdit();

            AddRow(nameColumnLabel, "nameColumnLabel", "Name column", nameColumnEdit, "nameColumnEdit", 0);
            AddRow(systemObjectColumnLabel, "systemObjectColumnLabel", "System object column", systemObjectColumnEdit, "systemObjectColumnEdit", 1);
            AddRow(commentColumnLabel, "commentColumnLabel", "Comment column", commentColumnEdit, "commentColumnEdit", 2);
            AddRow(sourceTabLabel, "sourceTabLabel", "Source tab", sourceTabEdit, "sourceTabEdit", 3);
            AddRow(objectDescriptionLabel, "objectDescriptionLabel", "Object description", objectDescriptionEdit, "objectDescriptionEdit", 4);
            AddRow(imageListLabel, "imageListLabel", "Image", imageListEdit, "imageListEdit", 5);
            inInsightEdit.Name = "inInsightEdit";
            inInsightEdit.Text = "Show in code insight";
            inInsightEdit.SetBounds(8, 20 + 6 * 26, 300, 20);
            bottomGroup.Controls.Add(inInsightEdit);
        }

        /// <summary>
        /// Rows are 26 pixels apart, and each label sits 4 pixels lower than its editor. Row 2, for
        /// example, puts the label at y 76 and the editor at y 72, at x 8 and 162.
        /// </summary>
        private void AddRow(Control label, string labelName, string text, Control edit, string editName, int row)
        {
            label.Name = labelName;
            label.Text = text;
            label.SetBounds(8, 24 + row * 26, 150, 20);
            edit.Name = editName;
            edit.SetBounds(162, 20 + row * 26, 220, 20);
            bottomGroup.Controls.Add(label);
            bottomGroup.Controls.Add(edit);
        }

        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);
            // Only these three pickers list columns; the source tab picker is filled from the
            // definition's tabs in the setter.
            foreach (DevExpress.XtraEditors.ComboBoxEdit edit in new[] { nameColumnEdit, systemObjectColumnEdit, commentColumnEdit })
            {
                edit.Properties.Items.Clear();
                edit.Properties.Items.AddRange(columns);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseTrlDefinition Definition
        {
            get
            {
                ObjectListDefinition definition = (ObjectListDefinition)base.Definition;
                // Empty pickers are saved as null, so an unchosen column reads as unset.
                definition.NameColumn = string.IsNullOrEmpty(nameColumnEdit.Text) ? null : nameColumnEdit.Text;
                definition.SystemObjectColumn = string.IsNullOrEmpty(systemObjectColumnEdit.Text) ? null : systemObjectColumnEdit.Text;
                definition.CommentColumn = string.IsNullOrEmpty(commentColumnEdit.Text) ? null : commentColumnEdit.Text;
                // The "(none)" entry is a string, so the cast gives null when it is chosen.
                definition.SourceTab = sourceTabEdit.EditValue as BaseTrlDefinition;
                definition.ObjectDescription = string.IsNullOrEmpty(objectDescriptionEdit.Text) ? null : objectDescriptionEdit.Text;
                // When the image picker holds no int, ImageIndex keeps its earlier value.
                if (imageListEdit.EditValue is int)
                    definition.ImageIndex = (int)imageListEdit.EditValue;
                definition.InInsight = inInsightEdit.Checked;
                definition.Definition = DataDefinitionControl.DataDefinition;
                return definition;
            }
            set
            {
                ObjectListDefinition definition = (ObjectListDefinition)value;
                nameColumnEdit.Text = definition.NameColumn;
                systemObjectColumnEdit.Text = definition.SystemObjectColumn;
                commentColumnEdit.Text = definition.CommentColumn;
                objectDescriptionEdit.Text = definition.ObjectDescription;
                imageListEdit.EditValue = definition.ImageIndex;
                inInsightEdit.Checked = definition.InInsight;

                // The list is rebuilt on every set, so it holds only the current definition's
                // tabs.
                sourceTabEdit.Properties.Items.Clear();
                sourceTabEdit.Properties.Items.Add(Global.GetString(typeof(SchemaListConfigControl), "(none)"));
                foreach (BaseTrlDefinition childTrl in definition.TabTrls)
                    sourceTabEdit.Properties.Items.Add(childTrl);
                // Index 0 is the "(none)" entry, so a definition without a source tab shows
                // "(none)".
                sourceTabEdit.SelectedIndex = 0;
                if (definition.SourceTab != null)
                    sourceTabEdit.SelectedItem = definition.SourceTab;

                DataDefinitionControl.DataDefinition = definition.Definition;
                base.Definition = value;
            }
        }
    }
}

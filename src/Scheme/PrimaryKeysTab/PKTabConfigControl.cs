/*
 * Adds a primary key name-column picker to the basic tab configuration control. The constructor
 * places the picker and its label in the bottom group and turns off query parameters.
 * UpdateAvailableColumns lets the base handle the new column list, then refills the picker from
 * it. Definition copies the picker text and the data definition into the PKTabDefinition when
 * read, and loads the picker from it when set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.PrimaryKeysTab
{
    public sealed class PKTabConfigControl : BasicTabConfigControl
    {
        private DevExpress.XtraEditors.ComboBoxEdit nameColumnEdit;
        private DevExpress.XtraEditors.LabelControl nameColumnLabel;

        public PKTabConfigControl()
        {
            nameColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            nameColumnLabel = new DevExpress.XtraEditors.LabelControl();
            nameColumnLabel.Name = "nameColumnLabel";
            nameColumnLabel.Text = "Name column:";
            // The label's top is 3 pixels below the picker's (77 against 74). The picker starts at
            // x 440, 4 pixels past the label's right edge at 436.
            nameColumnLabel.SetBounds(320, 77, 116, 20);
            nameColumnEdit.Name = "nameColumnEdit";
            nameColumnEdit.SetBounds(440, 74, 180, 20);
            bottomGroup.Controls.Add(nameColumnLabel);
            bottomGroup.Controls.Add(nameColumnEdit);
            // The primary key tab's query takes no parameters.
            DataDefinitionControl.AllowParameters = false;
        }

        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);
            // Clearing first means a repeated call replaces the list instead of appending to it.
            nameColumnEdit.Properties.Items.Clear();
            nameColumnEdit.Properties.Items.AddRange(columns);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseTrlDefinition Definition
        {
            get
            {
                // The base definition must be a PKTabDefinition, or the cast throws.
                PKTabDefinition definition = (PKTabDefinition)base.Definition;
                // An empty picker is stored as null rather than an empty string, so an unchosen
                // column reads as unset.
                definition.NameColumn = string.IsNullOrEmpty(nameColumnEdit.Text) ? null : nameColumnEdit.Text;
                definition.Definition = DataDefinitionControl.DataDefinition;
                return definition;
            }

            set
            {
                nameColumnEdit.Text = ((PKTabDefinition)value).NameColumn;
                base.Definition = value;
            }
        }
    }
}

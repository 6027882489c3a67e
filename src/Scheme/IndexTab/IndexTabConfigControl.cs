/*
 * Extends the basic tab configuration editor with two combo boxes that choose an index-name column
 * and a non-unique column from the available columns. Reading Definition copies both combo texts
 * and the data definition into the base definition; writing it fills the combos, then passes the
 * value to the base.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.IndexTab
{
    public sealed partial class IndexTabConfigControl : BasicTabConfigControl
    {
        public IndexTabConfigControl()
        {
            InitializeComponent();
            DataDefinitionControl.AllowParameters = false;
        }

        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);
            // Both combos are cleared before refilling, so stale columns never remain and each
            // holds the same list.
            nameColumnEdit.Properties.Items.Clear();
            nameColumnEdit.Properties.Items.AddRange(columns);
            uniqueColumnEdit.Properties.Items.Clear();
            uniqueColumnEdit.Properties.Items.AddRange(columns);
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseTrlDefinition Definition
        {
            get
            {
                IndexTabDefinition definition = (IndexTabDefinition)base.Definition;
                // An empty or null combo text is stored as null rather than "".
                definition.IndexNameColumn = string.IsNullOrEmpty(nameColumnEdit.Text) ? null : nameColumnEdit.Text;
                definition.NonUniqueColumn = string.IsNullOrEmpty(uniqueColumnEdit.Text) ? null : uniqueColumnEdit.Text;
                definition.Definition = DataDefinitionControl.DataDefinition;
                return definition;
            }

            set
            {
                // The cast throws InvalidCastException unless the value is an IndexTabDefinition.
                IndexTabDefinition definition = (IndexTabDefinition)value;
                nameColumnEdit.Text = definition.IndexNameColumn;
                uniqueColumnEdit.Text = definition.NonUniqueColumn;
                base.Definition = value;
            }
        }

        #endregion
    }
}

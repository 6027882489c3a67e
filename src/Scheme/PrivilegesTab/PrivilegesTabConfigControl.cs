/*
 * Extends the basic-tab editor with a combo box naming which result column holds the name, and
 * turns off parameters in the data definition control; the combo value is read and written as
 * NameColumn alongside the inherited settings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.PrivilegesTab
{
    public sealed partial class PrivilegesTabConfigControl : BasicTabConfigControl
    {
        public PrivilegesTabConfigControl()
        {
            InitializeComponent();
            DataDefinitionControl.AllowParameters = false;
        }

        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);
            // Filled from the list as the base call left it, after that call removed names already
            // shown as tree list rows.
            nameColumnEdit.Properties.Items.Clear();
            nameColumnEdit.Properties.Items.AddRange( columns );
        }

        [Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public override BaseTrlDefinition Definition
        {
            get
            {
                PrivilegesTabDefinition def = (PrivilegesTabDefinition)base.Definition;
                // Empty combo text is stored as null rather than an empty string.
                def.NameColumn = string.IsNullOrEmpty( nameColumnEdit.Text ) ? null : nameColumnEdit.Text;
                def.Definition = DataDefinitionControl.DataDefinition;
                return def;
            }
            set
            {
                PrivilegesTabDefinition def = (PrivilegesTabDefinition)value;
                nameColumnEdit.Text = def.NameColumn;
                base.Definition = value;
            }
        }
    }
}

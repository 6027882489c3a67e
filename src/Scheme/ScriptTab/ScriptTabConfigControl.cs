/*
 * Edits a ScriptTabDefinition: the data definition, the source column and the add-new-lines flag.
 * The Definition getter copies the current control state onto the base's definition object. The
 * setter fills the controls before passing the value to the base. UpdateAvailableColumns keeps the
 * source-column choices matched to the columns the base reports. DataParameters and
 * AvailableParameters supply the named example values Schema, Owner and Object.
 */
using System;
using System.Collections.Generic;

using Quest.Toad.Odbc.Scheme.Editor;

namespace Quest.Toad.Odbc.Scheme.ScriptTab
{
    public sealed partial class ScriptTabConfigControl : BaseDataConfigControl
    {
        public ScriptTabConfigControl()
        {
            InitializeComponent();
            // This moves the data definition control to the front of the z-order, above its
            // sibling controls.
            DataDefinitionControl.BringToFront();
        }

        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);

            // Clearing first stops repeated column updates from piling up duplicate entries.
            sourceColumnEdit.Properties.Items.Clear();
            sourceColumnEdit.Properties.Items.AddRange(columns);
        }

        public override BaseTrlDefinition Definition
        {
            get
            {
                ScriptTabDefinition result = (ScriptTabDefinition)base.Definition;
                result.Definition = DataDefinitionControl.DataDefinition;
                // An empty combo leaves SourceColumn as the base definition holds it, so clearing
                // the text does not erase a stored column.
                if (!string.IsNullOrEmpty(sourceColumnEdit.Text))
                    result.SourceColumn = sourceColumnEdit.Text;
                result.AddNewLines = addNewLineEdit.Checked;

                return result;
            }
            set
            {
                ScriptTabDefinition valueCasted = (ScriptTabDefinition)value;
                DataDefinitionControl.DataDefinition = valueCasted.Definition;
                // Each control is filled from the incoming value before the base stores it.
                sourceColumnEdit.Text = valueCasted.SourceColumn;
                addNewLineEdit.Checked = valueCasted.AddNewLines;
                
                base.Definition = value;
            }
        }

        protected override Dictionary<string, object> DataParameters(DataDefinitionItem item)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            result.Add("Schema", ExampleSchema);
            Quest.Toad.Trl.ITrl exampleTrl = ExampleObjectTrl;
            if (exampleTrl != null)
            {
                result.Add("Object", exampleTrl.Parser.DatabaseObject);
                // Owner is added only when Extra has at least one element, and it takes the first
                // one. Object is added whenever an example object exists.
                if (exampleTrl.Parser.Extra != null && exampleTrl.Parser.Extra.Length > 0)
                    result.Add("Owner", exampleTrl.Parser.Extra[0]);
            }
            return result;
        }

        protected override string[] AvailableParameters(DataDefinitionItem item)
        {
            // Owner is listed here even when DataParameters leaves it out.
            return new string[] { "Schema", "Owner", "Object" };
        }
    }
}

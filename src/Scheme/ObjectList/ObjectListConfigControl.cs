/*
 * A configuration control that extends the schema-list settings with an owner column, column and
 * relation tab choices, and an in-schema flag. The Definition setter fills both tab combo boxes
 * with a localized "(none)" entry followed by the definition's TabTrls, then selects the stored
 * tabs. The getter writes the editor values back onto the object returned by the base Definition.
 * When the in-schema box is checked, the data definition is offered a single "Schema" parameter
 * whose example value is ExampleSchema.
 */
using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ObjectList
{
    /// <summary>
    /// Configuration control for ObjectListControl
    /// </summary>
    public sealed partial class ObjectListConfigControl : Quest.Toad.Odbc.Scheme.SchemaList.SchemaListConfigControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ObjectListConfigControl()
        {
            InitializeComponent();
            DataDefinitionControl.AllowParameters = true;
        }

        /// <summary>
        /// Update OwnedColumn combo box
        /// </summary>
        /// <param name="columns">Column names</param>
        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);

            // Clearing first keeps repeated calls from stacking duplicate column names in the
            // owner list.
            ownerColumnEdit.Properties.Items.Clear();
            ownerColumnEdit.Properties.Items.AddRange(columns);
        }

        /// <summary>
        /// Trl definition edited by this control
        /// </summary>
        public override BaseTrlDefinition Definition
        {
            get
            {
                ObjectListDefinition result = (ObjectListDefinition)base.Definition;

                // An empty owner text is stored as null rather than as an empty string.
                if (!string.IsNullOrEmpty(ownerColumnEdit.Text))
                    result.OwnerColumn = ownerColumnEdit.Text;
                else
                    result.OwnerColumn = null;

                // If "(none)" is selected, EditValue is a string, so the as-cast yields null and
                // the tab is cleared.
                result.ColumnTab = columnTabEdit.EditValue as BaseTrlDefinition;
                result.RelationTab = relationTabEdit.EditValue as BaseTrlDefinition;

                result.InSchema = inSchemaEdit.Checked;

                return result;
            }
            set
            {
                ObjectListDefinition objListDef = (ObjectListDefinition)value;

                ownerColumnEdit.Text = objListDef.OwnerColumn;
                inSchemaEdit.Checked = objListDef.InSchema;

                columnTabEdit.Properties.Items.Clear();
                // The "(none)" entry always sits at index 0, ahead of the child definitions, so
                // the user can pick no tab.
                columnTabEdit.Properties.Items.Add(Global.GetString(typeof(ObjectListConfigControl), "(none)"));
                foreach (BaseTrlDefinition childTrl in objListDef.TabTrls)
                    columnTabEdit.Properties.Items.Add(childTrl);

                // When no column tab is stored, this setter selects nothing.
                if (objListDef.ColumnTab != null)
                    columnTabEdit.SelectedItem = objListDef.ColumnTab;

                // Both tab lists are rebuilt from the same TabTrls, so each can point at any child
                // definition.
                relationTabEdit.Properties.Items.Clear();
                relationTabEdit.Properties.Items.Add(Global.GetString(typeof(ObjectListConfigControl), "(none)"));
                foreach (BaseTrlDefinition childTrl in objListDef.TabTrls)
                    relationTabEdit.Properties.Items.Add(childTrl);

                if (objListDef.RelationTab != null)
                    relationTabEdit.SelectedItem = objListDef.RelationTab;

                base.Definition = value;
            }
        }

        /// <summary>
        /// Source for example data depend on settings
        /// </summary>
        /// <param name="item">Current data definition item</param>
        /// <returns>Dictionary of data source for each parameter</returns>
        protected override Dictionary<string, object> DataParameters(DataDefinitionItem item)
        {
            // The result follows the checkbox state at call time; unchecked returns null, not an
            // empty dictionary.
            if (inSchemaEdit.Checked)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["Schema"] = ExampleSchema;

                return parameters;
            }

            return null;
        }

        /// <summary>
        /// Available parameters for data definition depend on parent settings
        /// </summary>
        /// <param name="item">Current data definition item</param>
        /// <returns>List of available parameters</returns>
        protected override string[] AvailableParameters(DataDefinitionItem item)
        {
            // This offers the same "Schema" key that DataParameters fills in, and only under the
            // same checkbox condition.
            if (inSchemaEdit.Checked)
            {
                return new string[] { "Schema" };
            }

            return null;
        }
    }
}

/*
 * Edits a relation tab definition. It holds four queries, listed under the ids REFERENCES,
 * REFERENCEDBY, SOURCECOLUMNS and DESTINATIONCOLUMNS, plus the names of the result columns to read
 * from each. Those names go in four combo boxes whose labels and use change with the selected
 * query. The Definition setter loads the queries into the list, and the selection handler fills
 * the boxes from the definition. SaveItem writes the boxes back for whichever item currentItem
 * names, so it must run before the boxes are refilled and before the definition is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Util;
using DevExpress.XtraEditors;

namespace Quest.Toad.Odbc.Scheme.RelationTab
{
    public sealed class RelationTabConfigControl : Editor.BaseDataConfigControl
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless something assigns it, so disposal is skipped then;
            // base.Dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

            /// <summary> 
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationTabConfigControl));
                this.firstColumnLabel = new DevExpress.XtraEditors.LabelControl();
                this.firstColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
                this.secondColumnLabel = new DevExpress.XtraEditors.LabelControl();
                this.secondColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
                this.thirdColumnLabel = new DevExpress.XtraEditors.LabelControl();
                this.thirdColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
                this.fourthColumnLabel = new DevExpress.XtraEditors.LabelControl();
                this.fourthColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
                ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
                this.bottomPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).BeginInit();
                this.bottomGroup.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
                this.topPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.firstColumnEdit.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.secondColumnEdit.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.thirdColumnEdit.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.fourthColumnEdit.Properties)).BeginInit();
                this.SuspendLayout();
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
                this.bottomGroup.Controls.Add(this.fourthColumnLabel);
                this.bottomGroup.Controls.Add(this.fourthColumnEdit);
                this.bottomGroup.Controls.Add(this.thirdColumnLabel);
                this.bottomGroup.Controls.Add(this.thirdColumnEdit);
                this.bottomGroup.Controls.Add(this.secondColumnLabel);
                this.bottomGroup.Controls.Add(this.secondColumnEdit);
                this.bottomGroup.Controls.Add(this.firstColumnLabel);
                this.bottomGroup.Controls.Add(this.firstColumnEdit);
                this.helpTopicProvider.SetHelpFile(this.bottomGroup, "");
                this.helpTopicProvider.SetHelpTopic(this.bottomGroup, "");
                resources.ApplyResources(this.bottomGroup, "bottomGroup");
                this.toolTip.SetSuperTip(this.bottomGroup, null);
                // 
                // dataDefinitionControl
                // 
                this.dataDefinitionControl.AllowOdbc = false;
                this.dataDefinitionControl.AllowSetSchema = true;
                this.helpTopicProvider.SetHelpFile(this.dataDefinitionControl, "");
                this.helpTopicProvider.SetHelpTopic(this.dataDefinitionControl, "");
                resources.ApplyResources(this.dataDefinitionControl, "dataDefinitionControl");
                this.toolTip.SetSuperTip(this.dataDefinitionControl, null);
                this.dataDefinitionControl.SelectedItemChanged += new Quest.Toad.Odbc.Scheme.Editor.DataDefinitionControl.SelectedItemChangedHandler(this.dataDefinitionControl_SelectedItemChanged);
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
                // firstColumnLabel
                // 
                this.helpTopicProvider.SetHelpFile(this.firstColumnLabel, "");
                this.helpTopicProvider.SetHelpTopic(this.firstColumnLabel, "");
                resources.ApplyResources(this.firstColumnLabel, "firstColumnLabel");
                this.firstColumnLabel.Name = "firstColumnLabel";
                // 
                // firstColumnEdit
                // 
                this.helpTopicProvider.SetHelpFile(this.firstColumnEdit, "");
                this.helpTopicProvider.SetHelpTopic(this.firstColumnEdit, "");
                resources.ApplyResources(this.firstColumnEdit, "firstColumnEdit");
                this.firstColumnEdit.Name = "firstColumnEdit";
                this.firstColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                // 
                // secondColumnLabel
                // 
                this.helpTopicProvider.SetHelpFile(this.secondColumnLabel, "");
                this.helpTopicProvider.SetHelpTopic(this.secondColumnLabel, "");
                resources.ApplyResources(this.secondColumnLabel, "secondColumnLabel");
                this.secondColumnLabel.Name = "secondColumnLabel";
                // 
                // secondColumnEdit
                // 
                this.helpTopicProvider.SetHelpFile(this.secondColumnEdit, "");
                this.helpTopicProvider.SetHelpTopic(this.secondColumnEdit, "");
                resources.ApplyResources(this.secondColumnEdit, "secondColumnEdit");
                this.secondColumnEdit.Name = "secondColumnEdit";
                this.secondColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                // 
                // thirdColumnLabel
                // 
                this.helpTopicProvider.SetHelpFile(this.thirdColumnLabel, "");
                this.helpTopicProvider.SetHelpTopic(this.thirdColumnLabel, "");
                resources.ApplyResources(this.thirdColumnLabel, "thirdColumnLabel");
                this.thirdColumnLabel.Name = "thirdColumnLabel";
                // 
                // thirdColumnEdit
                // 
                resources.ApplyResources(this.thirdColumnEdit, "thirdColumnEdit");
                this.helpTopicProvider.SetHelpFile(this.thirdColumnEdit, "");
                this.helpTopicProvider.SetHelpTopic(this.thirdColumnEdit, "");
                this.thirdColumnEdit.Name = "thirdColumnEdit";
                this.thirdColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                // 
                // fourthColumnLabel
                // 
                this.helpTopicProvider.SetHelpFile(this.fourthColumnLabel, "");
                this.helpTopicProvider.SetHelpTopic(this.fourthColumnLabel, "");
                resources.ApplyResources(this.fourthColumnLabel, "fourthColumnLabel");
                this.fourthColumnLabel.Name = "fourthColumnLabel";
                // 
                // fourthColumnEdit
                // 
                resources.ApplyResources(this.fourthColumnEdit, "fourthColumnEdit");
                this.helpTopicProvider.SetHelpFile(this.fourthColumnEdit, "");
                this.helpTopicProvider.SetHelpTopic(this.fourthColumnEdit, "");
                this.fourthColumnEdit.Name = "fourthColumnEdit";
                this.fourthColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                // 
                // RelationTabConfigControl
                // 
                this.helpTopicProvider.SetHelpFile(this, "");
                this.helpTopicProvider.SetHelpTopic(this, "");
                this.Name = "RelationTabConfigControl";
                this.toolTip.SetSuperTip(this, null);
                ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
                this.bottomPanel.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.bottomGroup)).EndInit();
                this.bottomGroup.ResumeLayout(false);
                this.bottomGroup.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
                this.topPanel.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.basicGroup)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.firstColumnEdit.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.secondColumnEdit.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.thirdColumnEdit.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.fourthColumnEdit.Properties)).EndInit();
                this.ResumeLayout(false);

            }
            #endregion

        #region Constructor

            public RelationTabConfigControl()
            {
                // This call is required by the Windows Form Designer.
                InitializeComponent();

                // Moves the data definition control to the front of the z-order once the designer
                // has added every other control.
                DataDefinitionControl.BringToFront();
            }

        #endregion

        #region Public Methods


            /// <summary>
            /// Reading merges the edited queries and box values into the definition; writing loads
            /// a definition's four queries into the list and refreshes the boxes.
            /// </summary>
            public override BaseTrlDefinition Definition
            {
                get
                {
                    // The cast throws if the base holds any type other than RelationTabDefinition.
                    RelationTabDefinition definition = (RelationTabDefinition)base.Definition;

                    // Saves first so text still sitting in the boxes reaches the definition before
                    // it is returned.
                    SaveItem();
                    // Each item's edited query replaces the matching property; an item whose id is
                    // not one of the four is ignored.
                    foreach (DataDefinitionItem item in dataDefinitionControl.DataDefinitions)
                    {

                        switch (item.Id)
                        {
                            case "REFERENCES":
                                definition.ReferencesDefinition = item.Definition;
                                break;
                            case "REFERENCEDBY":
                                definition.ReferencedByDefinition = item.Definition;
                                break;
                            case "SOURCECOLUMNS":
                                definition.SourceColumnsDefinition = item.Definition;
                                break;
                            case "DESTINATIONCOLUMNS":
                                definition.DestinationColumnsDefinition = item.Definition;
                                break;
                        }
                    }
                    // This is the same object the base holds, updated in place rather than copied.
                    return definition;
                }
                set
                {
                    // The setter throws on a definition of any other type before anything in the
                    // control changes.
                    RelationTabDefinition definition = (RelationTabDefinition)value;
                    List<DataDefinitionItem> dataDefinitions = new List<DataDefinitionItem>();

                    // The items are added in the order the list shows them, each tagged with the
                    // id that the getter and the handlers switch on.
                    dataDefinitions.Add(new DataDefinitionItem(definition.ReferencesDefinition, "REFERENCES",
                        Global.GetString(typeof(RelationTabConfigControl), "References")));
                    dataDefinitions.Add(new DataDefinitionItem(definition.ReferencedByDefinition, "REFERENCEDBY",
                        Global.GetString(typeof(RelationTabConfigControl), "Referenced By")));
                    dataDefinitions.Add(new DataDefinitionItem(definition.SourceColumnsDefinition, "SOURCECOLUMNS",
                        Global.GetString(typeof(RelationTabConfigControl), "Source Columns")));
                    dataDefinitions.Add(new DataDefinitionItem(definition.DestinationColumnsDefinition, "DESTINATIONCOLUMNS",
                        Global.GetString(typeof(RelationTabConfigControl), "Destination Columns")));

                    dataDefinitionControl.DataDefinitions = dataDefinitions;
                    // The boxes still hold the previous definition's query, which is not to be
                    // saved into this one.
                    currentItem = null;
                    base.Definition = value;
                    // Called directly so the boxes are filled from the new definition for the
                    // selected item; with currentItem null, its SaveItem writes nothing.
                    dataDefinitionControl_SelectedItemChanged(null, null);
                }
            }

            /// <summary>
            /// Builds the preview parameters from the example schema and example object, plus the
            /// constraint name last typed for a column query.
            /// </summary>
            protected override Dictionary<string, object> DataParameters(DataDefinitionItem item)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                // Parameters common to all the data definitons
                parameters["Schema"] = ExampleSchema;
                Quest.Toad.Trl.ITrl otrl = ExampleObjectTrl;
                if (otrl != null)
                {
                    parameters["Object"] = otrl.Parser.DatabaseObject;
                    // Owner is added only when the parser has at least one extra part, and it
                    // takes the first one: extra parts {"A", "B"} give Owner "A", and no parts
                    // leave Owner out.
                    if (otrl.Parser.Extra != null && otrl.Parser.Extra.Length > 0)
                        parameters["Owner"] = otrl.Parser.Extra[0];
                }
                // Stays null until a column item has been saved at least once.
                parameters["Constraint"] = exampleConstraint;

                return parameters;
            }

            protected override string[] AvailableParameters(DataDefinitionItem item)
            {
                // Decides by the list's selected item, not the item argument: SOURCECOLUMNS ends
                // with COLUMNS and gets four names, while REFERENCES gets three without
                // Constraint.
                if (dataDefinitionControl.SelectedItem.Id.EndsWith("COLUMNS"))
                    return new string[] { "Schema", "Owner", "Object", "Constraint" };

                return new string[] { "Schema", "Owner", "Object" };
            }

        #endregion

        #region Event Handling

            private void dataDefinitionControl_SelectedItemChanged(object sender, Editor.DataDefinitionControl.SelectedItemChangedArgs args)
            {
                // Saves the boxes of the item being left before they are relabeled and refilled
                // for the new one.
                SaveItem();
                switch (dataDefinitionControl.SelectedItem.Id)
                {
                    case "REFERENCES":
                    case "REFERENCEDBY":
                        firstColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "Table Column:");
                        secondColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "Owner Column:");
                        thirdColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "Database Column:");
                        fourthColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "Constraint Column:");
                        secondColumnEdit.Visible = true;
                        fourthColumnEdit.Visible = true;
                        break;
                    // The column queries use only the first box (constraint name) and the third
                    // box (column name); the second and fourth labels become hints.
                    case "SOURCECOLUMNS":
                    case "DESTINATIONCOLUMNS":
                        firstColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "Constraint Name:");
                        secondColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "(Use to generate preview)");
                        thirdColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "Column name:");
                        fourthColumnLabel.Text = Global.GetString(typeof(RelationTabConfigControl), "(Leave empty to use all columns)");
                        secondColumnEdit.Visible = false;
                        fourthColumnEdit.Visible = false;
                        break;
                }

                // Uses as rather than a cast, so with no relation definition loaded the boxes are
                // cleared instead of throwing.
                RelationTabDefinition definition = base.Definition as RelationTabDefinition;
                if (definition != null)
                {
                    // Records which item the boxes now hold, so the next SaveItem writes to the
                    // matching properties.
                    currentItem = dataDefinitionControl.SelectedItem;
                    switch (currentItem.Id)
                    {
                        case "REFERENCES":
                            firstColumnEdit.Text = definition.ReferencesTableNameColumn;
                            secondColumnEdit.Text = definition.ReferencesTableOwnerColumn;
                            thirdColumnEdit.Text = definition.ReferencesTableSchemaColumn;
                            fourthColumnEdit.Text = definition.ReferencesContraintNameColumn;
                            break;
                        case "REFERENCEDBY":
                            firstColumnEdit.Text = definition.ReferencedByTableNameColumn;
                            secondColumnEdit.Text = definition.ReferencedByTableOwnerColumn;
                            thirdColumnEdit.Text = definition.ReferencedByTableSchemaColumn;
                            fourthColumnEdit.Text = definition.ReferencedByContraintNameColumn;
                            break;
                        case "SOURCECOLUMNS":
                            // Both column items show the same exampleConstraint, so a name typed
                            // under one appears under the other.
                            firstColumnEdit.Text = exampleConstraint;
                            thirdColumnEdit.Text = definition.SourceColumnNameColumn;
                            break;
                        case "DESTINATIONCOLUMNS":
                            firstColumnEdit.Text = exampleConstraint;
                            thirdColumnEdit.Text = definition.DestinationColumnNameColumn;
                            break;
                    }
                }
                else
                {
                    // With currentItem null, a later SaveItem writes nothing back.
                    currentItem = null;
                    firstColumnEdit.Text = secondColumnEdit.Text = thirdColumnEdit.Text = fourthColumnEdit.Text = null;
                }

            }

            private void SaveItem()
            {
                // Nothing is saved when no item has been loaded into the boxes.
                if (currentItem != null)
                {
                    // The plain cast assumes a relation definition is present; the handler sets
                    // currentItem only when one is.
                    RelationTabDefinition definition = (RelationTabDefinition)base.Definition;
                    switch (currentItem.Id)
                    {
                        case "REFERENCES":
                            // An empty box is stored as null, never as an empty string, and the
                            // same rule applies to every box saved below.
                            if (string.IsNullOrEmpty(firstColumnEdit.Text))
                                definition.ReferencesTableNameColumn = null;
                            else
                                definition.ReferencesTableNameColumn = firstColumnEdit.Text;
                            if (string.IsNullOrEmpty(secondColumnEdit.Text))
                                definition.ReferencesTableOwnerColumn = null;
                            else
                                definition.ReferencesTableOwnerColumn = secondColumnEdit.Text;
                            if (string.IsNullOrEmpty(thirdColumnEdit.Text))
                                definition.ReferencesTableSchemaColumn = null;
                            else
                                definition.ReferencesTableSchemaColumn = thirdColumnEdit.Text;
                            if (string.IsNullOrEmpty(fourthColumnEdit.Text))
                                definition.ReferencesContraintNameColumn = null;
                            else
                                definition.ReferencesContraintNameColumn = fourthColumnEdit.Text;
                            break;
                        case "REFERENCEDBY":
                            if (string.IsNullOrEmpty(firstColumnEdit.Text))
                                definition.ReferencedByTableNameColumn = null;
                            else
                                definition.ReferencedByTableNameColumn = firstColumnEdit.Text;
                            if (string.IsNullOrEmpty(secondColumnEdit.Text))
                                definition.ReferencedByTableOwnerColumn = null;
                            else
                                definition.ReferencedByTableOwnerColumn = secondColumnEdit.Text;
                            if (string.IsNullOrEmpty(thirdColumnEdit.Text))
                                definition.ReferencedByTableSchemaColumn = null;
                            else
                                definition.ReferencedByTableSchemaColumn = thirdColumnEdit.Text;
                            if (string.IsNullOrEmpty(fourthColumnEdit.Text))
                                definition.ReferencedByContraintNameColumn = null;
                            else
                                definition.ReferencedByContraintNameColumn = fourthColumnEdit.Text;
                            break;
                        case "SOURCECOLUMNS":
                            // The constraint name is kept only for previews, never in the
                            // definition, and is stored as typed, so an empty box gives an empty
                            // string rather than null.
                            exampleConstraint = firstColumnEdit.Text;
                            // For the column items, only the third box is saved to the definition;
                            // the hidden second and fourth boxes are ignored.
                            if (string.IsNullOrEmpty(thirdColumnEdit.Text))
                                definition.SourceColumnNameColumn = null;
                            else
                                definition.SourceColumnNameColumn = thirdColumnEdit.Text;
                            break;
                        case "DESTINATIONCOLUMNS":
                            exampleConstraint = firstColumnEdit.Text;
                            if (string.IsNullOrEmpty(thirdColumnEdit.Text))
                                definition.DestinationColumnNameColumn = null;
                            else
                                definition.DestinationColumnNameColumn = thirdColumnEdit.Text;
                            break;

                    }
                }
            }

        #endregion       

        #region Control Components

            /// <summary>
            /// Four label and combo pairs whose captions and use are set per selected item by the
            /// selection handler.
            /// </summary>
            LabelControl secondColumnLabel;
            ComboBoxEdit secondColumnEdit;
            LabelControl firstColumnLabel;
            ComboBoxEdit firstColumnEdit;
            LabelControl fourthColumnLabel;
            ComboBoxEdit fourthColumnEdit;
            LabelControl thirdColumnLabel;
            ComboBoxEdit thirdColumnEdit;
            /// <summary>
            /// Never assigned here, so Dispose finds it null.
            /// </summary>
            System.ComponentModel.IContainer components;

        #endregion

        #region Private Members

        /// <summary>
        /// The item whose values the boxes currently show; null means the boxes hold nothing that
        /// SaveItem should write.
        /// </summary>
        private DataDefinitionItem currentItem;
        /// <summary>
        /// Constraint name shared by both column items and passed to previews as the Constraint
        /// parameter.
        /// </summary>
        private string exampleConstraint;

        #endregion
    }
}

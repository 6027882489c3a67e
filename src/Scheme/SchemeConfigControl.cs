/*
 * Base user control for scheme configuration pages. It finds its enclosing SchemeEditorForm by
 * walking the parent chain and exposes that form's connection, example object and example schema.
 * Definition is a virtual placeholder that returns null and ignores assignments, for subclasses to
 * override.
 */
using System.ComponentModel;

using Quest.Toad.Controls;
using Quest.Toad.Odbc.Scheme.Editor;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme
{
    public partial class SchemeConfigControl : BaseUserControl
    {
        public SchemeConfigControl()
        {
            InitializeComponent();
        }

        private SchemeEditorForm EditorForm
        {
            get
            {
                // Starts at the direct parent and climbs upward, returning the nearest
                // SchemeEditorForm ancestor, or null when the control is not placed inside one.
                for (System.Windows.Forms.Control parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is SchemeEditorForm)
                    {
                        return parent as SchemeEditorForm;
                    }
                }

                return null;
            }
        } // EditorForm

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IConnection Connection
        {
            get
            {
                // The pass-through properties read EditorForm on every access, so they need the
                // control to sit inside a SchemeEditorForm when called.
                return EditorForm.ValidConnection;
            }
        } // Connection

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ITrl ExampleObjectTrl
        {
            get
            {
                return EditorForm.ExampleObjectTrl; 
            }
        } // ExampleObjectTrl

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ExampleSchema
        {
            get
            {
                return EditorForm.ExampleSchema; 
            }
        } // ExampleSchema

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual BaseTrlDefinition Definition
        {
            get
            {
                return null;
            }
            set
            {
            }
        } // Definition
    } // SchemeConfigControl
} // Quest.Toad.Odbc.Scheme

/*
 * Edits the name and description of a BaseTrlDefinition, copying values into the text boxes when a
 * definition is assigned and back into the object when it is read.
 */
using System.ComponentModel;

using DevExpress.XtraEditors;

namespace Quest.Toad.Odbc.Scheme
{
    public partial class BaseConfigControl : SchemeConfigControl
    {
        private BaseTrlDefinition definition;
        public BaseConfigControl()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override BaseTrlDefinition Definition
        {
            get
            {
                // Reading writes the current editor text into the held definition; with none
                // assigned it returns null.
                if (definition != null)
                {
                    definition.Name = nameEdit.Text;
                    definition.Description = descriptionEdit.Text;
                }

                return definition;
            }
            set
            {
                this.definition = value;
                nameEdit.Text = definition.Name;
                descriptionEdit.Text = definition.Description;
                // The group caption shows the facility's description.
                basicGroup.Text = definition.Facility.Description;
            }
        } // Definition
    } // BaseConfigControl
} // Quest.Toad.Odbc.Scheme

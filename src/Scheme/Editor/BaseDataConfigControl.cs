/*
 * Adds a data-definition editor below the inherited name and description fields and routes its
 * events to virtual hooks. Subclasses override DataParameters, AvailableParameters and
 * UpdateAvailableColumns to supply parameter values and parameter names and to react to preview
 * columns after an execution. The default hooks return null or do nothing.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.Odbc.Scheme.Editor
{
    public partial class BaseDataConfigControl : BaseConfigControl
    {
        public BaseDataConfigControl()
        {
            InitializeComponent();

            dataDefinitionControl.Executed += dataDefinitionControl_Executed;
            dataDefinitionControl.ExecuteParameter += dataDefinitionControl_ExecuteParameter;
            dataDefinitionControl.AvailableParameter += dataDefinitionControl_AvailableParameter;
        }

        void dataDefinitionControl_AvailableParameter(object sender, DataDefinitionControl.AvailableParameterArgs args)
        {
            args.Parameters = AvailableParameters(args.CurrentItem);            
        }

        void dataDefinitionControl_ExecuteParameter(object sender, DataDefinitionControl.ExecuteParameterArgs args)
        {
            args.Parameters = DataParameters(args.CurrentItem);            
        }

        protected virtual Dictionary<string, object> DataParameters(DataDefinitionItem item)
        {
            return null;
        }
        
        protected virtual string[] AvailableParameters(DataDefinitionItem item)
        {
            return null;
        }

        void dataDefinitionControl_Executed(object sender, EventArgs e)
        {
            // After the data editor runs, its preview column names are handed to the subclass
            // hook.
            UpdateAvailableColumns(dataDefinitionControl.PreviewColumns);
        }

        protected virtual void UpdateAvailableColumns(List<string> columns)
        {
        }

        public override BaseTrlDefinition Definition
        {
            get
            {
                return base.Definition;
            }
            set
            {
                // The connection is set on the data editor before the base setter fills the
                // fields; Connection looks up the enclosing editor form, so the control must
                // already be hosted in one.
                this.dataDefinitionControl.Connection = base.Connection;
                base.Definition = value;
            }
        }

        public DataDefinitionControl DataDefinitionControl
        {
            get
            {
                return this.dataDefinitionControl;
            }
        }
    }
}

/*
 * Edits a basic-tab definition through a tree list whose rows hold a column name, an optional
 * display order and a hide flag, plus card-view and only-ordered check boxes and the shared data
 * definition control. The Definition setter turns a stored definition into rows,
 * UpdateAvailableColumns adds rows for newly reported names, and the getter rebuilds the ordered
 * and hidden lists from the rows.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Odbc.Scheme.Editor;
using Quest.Toad.TreeList;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Odbc.Scheme.BasicTab
{
    public partial class BasicTabConfigControl : BaseDataConfigControl
    {
        public BasicTabConfigControl()
        {
            InitializeComponent();
            DataDefinitionControl.BringToFront();
        }

        protected override void UpdateAvailableColumns(List<string> columns)
        {
            base.UpdateAvailableColumns(columns);
            // Removes from the caller's own list every name already in a row's first cell, so the
            // caller sees the shortened list; only the names left are appended, with no order and
            // not hidden.
            foreach( string col in new IterIsolate<string>( columns ) ) {
                foreach( DevExpress.XtraTreeList.Nodes.TreeListNode node in columnList.Nodes )
                    if( node[0].ToString() == col )
                        columns.Remove( col );
            }

            foreach( string col in columns )
                columnList.AppendNode( new object[] { col, null, false }, null );
        }

        public override BaseTrlDefinition Definition
        {
            get
            {
                BasicTabDefinition def = (BasicTabDefinition)base.Definition;
                def.Definition = DataDefinitionControl.DataDefinition;
                def.CardView = cardViewEdit.Checked;
                def.OnlyShowSpecifiedColumns = onlyShowOrderedEdit.Checked;
                def.HiddenColumns.Clear();
                def.ColumnOrder.Clear();
                List<ColumnOrder> orderValues = new List<ColumnOrder>();

                foreach( DevExpress.XtraTreeList.Nodes.TreeListNode node in columnList.Nodes ) {
                    string name = (string)node[nameColumn];
                    object order = node[orderColumn];
                    // A hidden row goes to HiddenColumns whatever its order; a visible row counts
                    // only if its order parses as a nonzero integer, so a blank or 0 leaves the
                    // column unordered.
                    if( (bool)node[hideColumn] )
                        def.HiddenColumns.Add( name );
                    else if( order != null ) {
                        int orderValue;
                        if( int.TryParse( order.ToString(), out orderValue ) && orderValue != 0 )
                            orderValues.Add( new ColumnOrder( orderValue, name ) );
                    }
                }

                // Ascending by Order, e.g. A=3, B=1, D=0 gives B, A and drops D; List.Sort is not
                // stable, so equal orders may come out in either sequence.
                orderValues.Sort();
                foreach( ColumnOrder o in orderValues )
                    def.ColumnOrder.Add( o.Name );
                return def;
            }
            set
            {
                BasicTabDefinition def = (BasicTabDefinition)value;
                DataDefinitionControl.DataDefinition = def.Definition;
                // Ordered names are numbered 1, 2, 3 in list order, which the getter sorts back
                // into the same sequence; hidden names follow with no order.
                int order = 0;
                foreach( string s in def.ColumnOrder )
                    columnList.AppendNode( new object[] { s, ++order, false }, null );
                foreach( string s in def.HiddenColumns )
                    columnList.AppendNode( new object[] { s, null, true }, null );
                cardViewEdit.Checked = def.CardView;
                onlyShowOrderedEdit.Checked = def.OnlyShowSpecifiedColumns;
                base.Definition = value;
            }
        }

        protected override Dictionary<string, object> DataParameters(DataDefinitionItem item)
        {
            var result = new Dictionary<string, object>();

            result["Schema"] = this.ExampleSchema;

            var trl = this.ExampleObjectTrl;
            // Object and Owner are set only when there is an example object; Owner takes the first
            // Extra entry and is left out when Extra is null or empty.
            if( trl != null ) {
                result["Object"] = trl.Parser.DatabaseObject;
                if( trl.Parser.Extra != null && trl.Parser.Extra.Length > 0 )
                    result["Owner"] = trl.Parser.Extra[0];
            }
            return result;
        }

        protected override string[] AvailableParameters(DataDefinitionItem item)
        {
            return new string[] { "Schema", "Owner", "Object" };
        }

        private struct ColumnOrder : IComparable
        {
            public readonly int Order;
            public readonly string Name;

            public ColumnOrder(int order, string name)
            {
                this.Order = order;
                this.Name = name;
            }

            /// <summary>
            /// Compares by Order alone; an argument that is not a ColumnOrder fails the cast.
            /// </summary>
            public int CompareTo(object obj)
            {
                return this.Order.CompareTo(((ColumnOrder)obj).Order);
            }
        };
    }
}

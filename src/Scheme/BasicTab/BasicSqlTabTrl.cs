/*
 * Drives a schema tab whose content comes from a configured statement. The constructor picks the
 * definition's version for the connection and uses its SQL or schema text as the statement.
 * Parameters feeds schema, object and owner values into that version unless a caller has set its
 * own. PreExecuteCommand can switch the schema before the command runs. CreateControl is given to
 * the base class as the control factory. It shows the result either as a property card view or as
 * a grid, depending on the definition's CardView flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Dov;

namespace Quest.Toad.Odbc.Scheme.BasicTab
{
    public sealed class BasicSqlTabTrl : ShowListTrl, ITrlSchemeDefinition
    {
        readonly BasicTabDefinition definition;
        readonly DataVersion version;

        public BasicSqlTabTrl(BasicTabDefinition definition, string location, IConnection connection)
            : this(definition, location, connection, null)
        {
        }


        public BasicSqlTabTrl(BasicTabDefinition definition, string location, IConnection connection, CreateTrlCallback createTrlCallback)
            : base(location, connection, CreateControl, createTrlCallback)
        {
            this.definition = definition;
            // The version is resolved once, for the connection passed here. Statement, Parameters
            // and PreExecuteCommand all read this same choice later.
            version = definition.Definition.GetVersion(connection);
            Statement = version.SqlOrSchema;
            this.Name = definition.Name;
        }

        #region Extra

        public override object[] Parameters
        {
            get
            {
                // Explicitly assigned parameters take priority. Only when none were set are they
                // built from the parsed location through the version.
                if (base.Parameters != null)
                {
                    return base.Parameters;
                }
                var dict = new Dictionary<string, object>();
                dict["Schema"] = Parser.Schema;
                dict["Object"] = Parser.DatabaseObject;
                // The owner is taken from the first extra segment of the parsed location, not from
                // the schema.
                dict["Owner"] = Parser.Extra[0];
                return version.GetParameters(dict);
            }
            set
            {
                base.Parameters = value;
            }
        }

        protected override void PreExecuteCommand(IDbConnection dbconnection)
        {
            if (version.SetSchemaFirst)
            {
                Connection.ChangeSchema(dbconnection, this.Parser.Schema);
            }
        }

        #endregion Extra

        #region Create BasicSqlTabControl

        private static Control CreateControl(ShowTrl trl, Control oldControl)
        {
            BasicSqlTabTrl bstrl = (BasicSqlTabTrl)trl;
            if (bstrl != null && bstrl.definition.CardView)
            {
                BasePropertyViewControl newControl = BasePropertyViewControl.CheckControl(trl, oldControl);
                newControl.Trl = trl;
                return newControl;
            }

            // Grid path: the existing control may be reused. The columns-populated handler is
            // attached only when a different grid comes back, so a reused grid does not get the
            // handler a second time.
            var newGridCtrl = BaseGridViewControl.CheckControl(trl, oldControl, bstrl.CreateTrlCallback);
            if (newGridCtrl != oldControl)
            {
                newGridCtrl.Grid.ColumnsPopulated += new EventHandler(BasicOdbcTabTrl.Grid_ColumnsPopulated);
            }
            newGridCtrl.Trl = trl;
            return newGridCtrl;
        }
        #endregion Create BasicSqlTabControl

        #region ITrlSchemeDefinition Members

        public BaseTrlDefinition Definition
        {
            get { return definition; }
        }

        #endregion
    }
}

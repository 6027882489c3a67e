/*
 * Defines a tab node that runs a script-tab definition's SQL for the selected object. It shows the
 * rows in a ScriptControl and exposes them joined as source text. The constructor picks the
 * definition's version for the connection, and that version supplies both the statement and the
 * parameter mapping. Explicitly set Parameters override the mapping.
 */
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Quest.FastData;
using Quest.Toad.Dov;
using Quest.Toad.Trl;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.ScriptTab {    
    public sealed class ScriptSqlTabTrl : ShowTrl, ITrlSchemeDefinition, ITrlSource {
        readonly ScriptTabDefinition definition;
        readonly DataVersion version;

        public ScriptSqlTabTrl(ScriptTabDefinition definition, string location, IConnection connection)
            : base(location, connection, CreateControl) {
            this.definition = definition;
            // The definition must have a version for this connection; a null result makes the next
            // line throw.
            version = definition.Definition.GetVersion(connection);
            Statement = version.SqlOrSchema;
            Name = definition.Name;
        }

        /// <summary>
        /// Explicitly set parameters win. Otherwise the parsed location's schema, object and first
        /// extra value are mapped by name, so Extra must hold at least one element.
        /// </summary>
        public override object[] Parameters {
            get {
                if (base.Parameters != null)
                    return base.Parameters;
                var p = new Dictionary<string, object>();
                p["Schema"] = Parser.Schema;
                p["Object"] = Parser.DatabaseObject;
                p["Owner"] = Parser.Extra[0];
                return version.GetParameters(p);
            }
            set {
                base.Parameters = value;
            }
        }

        /// <summary>
        /// Runs before the statement, so a version that needs it queries within the object's
        /// schema.
        /// </summary>
        protected override void PreExecuteCommand(IDbConnection dbconnection) {
            if (version.SetSchemaFirst)
                Connection.ChangeSchema(dbconnection, Parser.Schema);
        }

        /// <summary>
        /// Reuses the existing control when it is already a ScriptControl, so switching objects
        /// does not rebuild it.
        /// </summary>
        static Control CreateControl(ShowTrl trl, Control oldControl) {
            var script = oldControl as ScriptControl;
            if (script == null)
                script = new ScriptControl();
            script.Trl = trl;
            return script;
        }

        #region ITrlSchemeDefinition Members

        public BaseTrlDefinition Definition {
            get {
                return definition;
            }
        }

        #endregion

        #region ITrlSource Members

        /// <summary>
        /// Appends one value per row, taken from SourceColumn when set and otherwise from the first
        /// column. With AddNewLines, rows "a" and "b\n" give "a\nb\n".
        /// </summary>
        public string Source {
            get {
                StringBuilder sb = new StringBuilder();
                foreach (FastRow row in FastTable.Rows) {
                    string val;
                    if (definition.SourceColumn != null)
                        val = BaseTrlDefinition.FindColumnString(row, definition.SourceColumn);
                    else
                        val = row[0].ToString();
                    sb.Append(val);
                    if (definition.AddNewLines && !val.EndsWith("\n"))
                        sb.Append('\n');
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Recreating the object uses the same text as displaying it.
        /// </summary>
        public string RecreateSource { get { return Source; } }
        #endregion
    }
}

/*
 * Supplies the procedure-columns tab through the shared Instance. It builds its definition from
 * XML, then creates the background data object for a connection and path. That object receives a
 * child factory that turns a result row into a procedure node. No configuration control is
 * offered.
 */
using System.Windows.Forms;
using System.Xml;

using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Odbc.Trl;

namespace Quest.Toad.Odbc.Scheme.ProcedureList
{
    internal sealed class ProcedureColumnsTabImplementation : BaseTrlImplementation
    {
        /// <summary>
        /// This tab resolves its own facility path.
        /// </summary>
        public static Facility Facility
        {
            get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:ProcedureColumns"); }
        }

        public static ProcedureColumnsTabImplementation Instance = new ProcedureColumnsTabImplementation();

        public override SchemeConfigControl ConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// CreateChildTrl later casts the parent's definition to ProcedureColumnsTabDefinition, so
        /// the definition passed here is expected to be the one CreateDefinition returns.
        /// </summary>
        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            BasicTabDefinition tabDef = (BasicTabDefinition)definition;
            return new ProcedureColumnsBackgroundData(tabDef, path, connection, CreateChildTrl);
        }

        /// <summary>
        /// Receives a parent node and one row. The parent must implement ITrlSchemeDefinition; the
        /// row's value under the definition's NameColumn becomes the procedure name, and the schema
        /// is left empty.
        /// </summary>
        static ITrl CreateChildTrl(ITrl parent, FastRow row)
        {
            ITrlSchemeDefinition def = (ITrlSchemeDefinition)parent;
            ProcedureColumnsTabDefinition tabdef = (ProcedureColumnsTabDefinition)def.Definition;
            string name = BaseTrlDefinition.FindColumnString(row, tabdef.NameColumn);
            return new ProcedureTrl(parent.ToString(), name, "", parent.Connection);
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            return new ProcedureColumnsTabDefinition(facility, rootElement);
        }
    }
}

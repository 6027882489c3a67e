/*
 * Connects the privileges tab to the scheme framework. A single shared instance supplies the
 * configuration control, reads definitions from XML and creates the tab's background-data node.
 * That node receives CreateChildTrl, which builds a child location for a result row: it appends
 * the encoded value of the definition's name column to the parent's location.
 */
using Quest.FastData;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.PrivilegesTab
{
    internal sealed class PrivilegesTabImplementation : BaseTrlImplementation
    {
        public static PrivilegesTabImplementation Instance = new PrivilegesTabImplementation();

        public static Facility Facility
        {
            get
            {
                return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:Privileges");
            }
        }

        public override SchemeConfigControl ConfigurationControl()
        {
            return new PrivilegesTabConfigControl();
        }

        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            BasicTabDefinition def = (BasicTabDefinition)definition;
            return new PrivilegesTabBackgroundData(def, path, connection, CreateChildTrl);
        }

        private static ITrl CreateChildTrl(ITrl parent, FastRow row)
        {
            // The parent must be a scheme-definition node that carries a PrivilegesTabDefinition,
            // or these casts throw.
            ITrlSchemeDefinition src = (ITrlSchemeDefinition)parent;
            PrivilegesTabDefinition def = (PrivilegesTabDefinition)src.Definition;
            string newName = BaseTrlDefinition.FindColumnString(row, def.NameColumn);
            return new BaseTrl(parent.Location + "/" + TrlParser.Encode(newName), parent.Connection);
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, System.Xml.XmlElement rootElement)
        {
            return new PrivilegesTabDefinition(facility, rootElement);
        }
    }
}

/*
 * Hooks the projection-columns tab into the scheme framework. It builds the tab's definition from
 * XML, creates the tab's TRL from a BasicTabDefinition, and supplies a callback that turns each
 * result row into a child TRL. No configuration control is offered, and one shared instance is
 * exposed.
 */
using Quest.Toad.Db;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Data.Common;
using System.Xml;
using Quest.FastData;

namespace Quest.Toad.Odbc.Scheme.ProjectionList {
    internal sealed class ProjectionColumnsTabImplementation : BaseTrlImplementation {
        public static Facility Facility {
            get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:ProjectionColumns"); }
        }

        public override SchemeConfigControl ConfigurationControl() {
            return null;
        }

        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition) {
            // The cast throws if the framework passes a definition of any other type.
            BasicTabDefinition basicDef = (BasicTabDefinition)definition;
            return new ProjectionColumnsTrl(basicDef, path, connection, CreateChildTrl);
        }

        private static ITrl CreateChildTrl(ITrl parent, FastRow row) {
            ITrlSchemeDefinition schemeTrl = (ITrlSchemeDefinition)parent;
            ProjectionColumnsTabDefinition columnDef = (ProjectionColumnsTabDefinition)schemeTrl.Definition;
            // The child's name is the row's value in the definition's name column, and the
            // parent's string form and connection are passed along with that name.
            string name = BaseTrlDefinition.FindColumnString(row, columnDef.NameColumn);
            return new ProjectionTrl(parent.ToString(), name, "", parent.Connection);
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement) {
            return new ProjectionColumnsTabDefinition(facility, rootElement);
        }

        public static ProjectionColumnsTabImplementation Instance = new ProjectionColumnsTabImplementation();
    }
}

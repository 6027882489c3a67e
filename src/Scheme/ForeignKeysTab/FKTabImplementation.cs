/*
 * Creates the foreign keys tab for ODBC scheme objects: its definition read from XML, its
 * configuration control and its background data. Each row that the data produces becomes an index
 * node named by the row's configured name column.
 */
using System.Xml;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ForeignKeysTab {

	sealed class FKTabImplementation : BaseTrlImplementation {

		public static FKTabImplementation Instance = new FKTabImplementation();

		public static Facility Facility {
			get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:ForeignKeys"); }
		}

		public override SchemeConfigControl ConfigurationControl() {
			return new FKTabConfigControl();
		}

		public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition) {
			// Throws InvalidCastException when given a definition that is not a
			// BasicTabDefinition.
			BasicTabDefinition basicDefinition = (BasicTabDefinition)definition;
			return new FKTabBackgroundData(basicDefinition, path, connection,
																		 new CreateTrlCallback(CreateChildTrl));
		}

		private static ITrl CreateChildTrl(ITrl parent, FastRow row) {
			// The parent must be a scheme-definition node whose definition is an FKTabDefinition;
			// otherwise these casts throw.
			ITrlSchemeDefinition parentInfo = (ITrlSchemeDefinition)parent;
			FKTabDefinition definition = (FKTabDefinition)parentInfo.Definition;

			string name = BaseTrlDefinition.FindColumnString(row, definition.NameColumn);

			return new IndexTrl(false, parent.ToString(),
													name, parent.Connection);

		}

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement) {
			return new FKTabDefinition(facility, rootElement);
		}
	}
}

/*
 * Hooks the primary-keys tab into the ODBC scheme. It supplies the config control and the
 * definition type, and creates background data whose rows become IndexTrl children through
 * CreateChildTrl. The shared Instance and the Facility looked up by path are the entry points.
 */
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Trl;
using System.Xml;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.PrimaryKeysTab
{
	sealed class PKTabImplementation : BaseTrlImplementation
	{
		public static PKTabImplementation Instance = new PKTabImplementation();

		public static Facility Facility
		{
			get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:PrimaryKeys"); }
		}

		public override SchemeConfigControl ConfigurationControl()
		{
			return new PKTabConfigControl();
		}

		public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
		{
			BasicTabDefinition tabDefinition = (BasicTabDefinition)definition;
			return new PKTabBackgroundData(tabDefinition, path, connection, new CreateTrlCallback(CreateChildTrl));
		}

		/// <summary>
		/// The parent must be an ITrlSchemeDefinition whose Definition is a PKTabDefinition. Each
		/// row's NameColumn value names a new IndexTrl placed under the parent's path.
		/// </summary>
		private static ITrl CreateChildTrl(ITrl parent, FastRow row)
		{
			ITrlSchemeDefinition parentImpl = (ITrlSchemeDefinition)parent;
			PKTabDefinition definition = (PKTabDefinition)parentImpl.Definition;

			string name = BaseTrlDefinition.FindColumnString(row, definition.NameColumn);
			return new IndexTrl(false, parent.ToString(), name, parent.Connection);
		}

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
		{
			return new PKTabDefinition(facility, rootElement);
		}
	}
}

/*
 * Lazily creates one shared instance that plugs the ODBC scheme's data tab into the base
 * implementation. It supplies the base configuration control and builds plain definitions from an
 * XML element. It also creates the data node, passing a .chm file name and a page path to it.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.DataTab
{
    public sealed class DataTabImplementation : BaseTrlImplementation
    {
        private static DataTabImplementation instance;

        public static DataTabImplementation Instance
        {
            get
            {
                // The instance is created on first read and the same one is returned afterwards.
                if (instance == null)
                {
                    instance = new DataTabImplementation();
                }
                return instance;
            }
        }

        public static Facility Facility
        {
            get
            {
			    // The facility is looked up by this fixed key on every read rather than cached.
			    return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:Data");
            }
        }

        #region BaseTrlImplementation Members

        public override SchemeConfigControl ConfigurationControl()
        {
			return new BaseConfigControl();
        }

		public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
			// The node path is the given path with "/DATA" appended, so "Root/Tbl" becomes
			// "Root/Tbl/DATA".
			return new DataTabShowTrl(path + "/DATA", connection, "Toad.chm", "Database_Browser\\Data.htm");
        }

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
			return new BaseTrlDefinition(facility, rootElement);
        }

        #endregion
    }
}

/*
 * Supplies the basic ODBC tab scheme: a shared instance created on first use, its facility, a
 * configuration control, and factories that build a BasicTabDefinition from XML and then a runtime
 * object from that definition. CreateTrl needs a definition produced by CreateDefinition.
 */
using System.Xml;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.BasicTab
{
    public sealed class BasicTabImplementation : BaseTrlImplementation
    {
        // Singleton instance
        private static BasicTabImplementation instance;

        public BasicTabImplementation() { }

        // Accessor properties
        public static BasicTabImplementation Instance
        {
            get
            {
                // Created on first read, but the public constructor still allows other instances.
                if (instance == null)
                    instance = new BasicTabImplementation();
                return instance;
            }
        }


        
        public static Facility Facility
        {
            get
            {
                // Looked up again on every read, not cached here.
                return FacilityFactory.GetFacility(@"Database:Odbc/Scheme:Odbc/Tabs:Basic");
            }
        }


        public override SchemeConfigControl ConfigurationControl()
        {
            return new BasicTabConfigControl();
        }

        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            // Throws InvalidCastException if given a definition of another type.
            BasicTabDefinition tabDefinition = (BasicTabDefinition)definition;
            DataVersion version = tabDefinition.Definition.GetVersion(connection);
            // Schema data gets the ODBC-backed object, and any other data type gets the SQL-backed
            // one.
            if (version.DataType == DataTypeEnum.Schema)
                return new BasicOdbcTabTrl(tabDefinition, path, connection);
            return new BasicSqlTabTrl(tabDefinition, path, connection);
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            return new BasicTabDefinition(facility, rootElement);
        }
    }
}

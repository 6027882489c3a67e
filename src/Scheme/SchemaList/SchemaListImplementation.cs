/*
 * Builds the schema-list objects for the ODBC scheme. It offers one shared instance, a facility
 * looked up by a fixed path, a config control, and definitions read from XML. CreateTrl asks the
 * definition's data definition which version applies to the connection. A Schema data type gets a
 * dedicated schema list; any other type gets a generic SQL-driven object list.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;


using Quest.Toad.Odbc.Scheme.ObjectList;

namespace Quest.Toad.Odbc.Scheme.SchemaList
{
    public sealed class SchemaListImplementation : ObjectListImplementation
    {
        #region Singleton provider

        private static SchemaListImplementation instance;

        /// <summary>
        /// The instance is created on the first read and reused by every later read.
        /// </summary>
        public static SchemaListImplementation Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SchemaListImplementation();
                }
                return instance;
            }
        }

        #endregion

        #region Static information

        public static Facility Facility
        {
            get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/ObjectList:SchemaList"); }
        }

        #endregion

        public override SchemeConfigControl ConfigurationControl()
        {
            return new SchemaListConfigControl();
        }

        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            // The cast throws if the definition passed in is of any other type.
            ObjectListDefinition definitionCasted = (ObjectListDefinition)definition;
            // The version picked depends on the connection, so the same definition can produce
            // different list types on different databases.
            DataVersion version = definitionCasted.Definition.GetVersion(connection);
            switch (version.DataType)
            {
                case DataTypeEnum.Schema:
                    return new SchemaListTrl(path, connection);
                default:
                    return new ObjectListSqlTrl(definitionCasted, path, connection);
            }
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            return new ObjectListDefinition(facility, rootElement);
        }
    }
}

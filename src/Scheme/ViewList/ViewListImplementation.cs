/*
 * Acts as a singleton factory for view list nodes that reuses ObjectListImplementation's
 * definition handling. CreateTrl picks the node type from the path and from the data version the
 * definition reports for the connection.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

using Quest.Toad.Odbc.Scheme.ObjectList;
using Quest.Toad.Odbc.Scheme.ProcedureList;
using Quest.Toad.NativeOdbc;
using System.Xml;
using Quest.FastData;

namespace Quest.Toad.Odbc.Scheme.ViewList
{
	internal sealed class ViewListImplementation : ObjectListImplementation
	{
		private static ViewListImplementation instance;
        public static ViewListImplementation Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ViewListImplementation();
                }
                return instance;
            }
        }

        /// <summary>
        /// Looked up by a fixed facility key on every read; the value is not cached here.
        /// </summary>
        public static Facility Facility
        {
            get
            {
                return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/ObjectList:ViewList");
            }
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            ObjectListDefinition definition = (ObjectListDefinition)base.CreateDefinition(facility, rootElement);
            // A default definition built without XML gets image index 115, while one read from XML
            // keeps whatever the base set.
            if (rootElement == null)
            {
                definition.ImageIndex = 115;
            }
            return definition;
        }

        /// <summary>
        /// The order of checks matters. A path naming a database object yields a single ViewTrl.
        /// Otherwise, a version whose data type is Schema yields ViewListTrl, and anything else
        /// falls back to an SQL-driven ObjectListSqlTrl.
        /// </summary>
        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            ObjectListDefinition odbcDef = (ObjectListDefinition)definition;
            // The version depends on the connection, so the same definition can produce different
            // node types for different connections.
            DataVersion version = odbcDef.Definition.GetVersion(connection);

            TrlParser parser = new TrlParser(path);

            if (parser.DatabaseObject != null)
            {
                return new ViewTrl(path, null, null, connection);
            }

            if (DataTypeEnum.Schema == version.DataType)
            {
                return new ViewListTrl(path, connection);
            }

            return new ObjectListSqlTrl(odbcDef, path, connection);
        }
	}
}

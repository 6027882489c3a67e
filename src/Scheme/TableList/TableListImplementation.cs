/*
 * Builds the table-list objects for the ODBC scheme. It offers a shared instance, a facility
 * looked up by a fixed path, and definitions built through the base class. CreateTrl first parses
 * the path: when the path names a database object, it returns a TableTrl for it. Otherwise the
 * version chosen for the connection decides the result. A Schema data type gets a TableListTrl;
 * any other type gets a generic SQL object list.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

using Quest.Toad.Odbc.Scheme.ObjectList;

namespace Quest.Toad.Odbc.Scheme.TableList
{
	public sealed class TableListImplementation : ObjectListImplementation
	{
		#region Singleton provider

        private static TableListImplementation instance;

		/// <summary>
		/// The instance is created on the first read and then reused.
		/// </summary>
		public static TableListImplementation Instance
		{
			get 
			{
                if (instance == null)
                {
                    instance = new TableListImplementation();
                }
				return instance;
			}
		}

		#endregion

		#region Static information

		public static Facility Facility
		{
			get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/ObjectList:TableList"); }
		}

		#endregion

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            // The cast assumes the base implementation returns an ObjectListDefinition.
            ObjectListDefinition result = (ObjectListDefinition)base.CreateDefinition(facility, rootElement);
                        
            // The image index is set only when no XML root is given. Definitions read from XML
            // keep what the base produced.
            if (rootElement == null)
            {
                result.ImageIndex = 111;
            }
            return result;
        }

        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            ObjectListDefinition definitionCasted = (ObjectListDefinition)definition;
            DataVersion version = definitionCasted.Definition.GetVersion(connection);

            TrlParser parser = new TrlParser(path);
            // A non-null DatabaseObject in the parsed path means the path points to one object
            // rather than a list. That case wins over the version check below.
            if (parser.DatabaseObject != null)
            {
                return new TableTrl(path, null, null, connection);
            }
            switch (version.DataType)
            {
                case DataTypeEnum.Schema:
                    return new TableListTrl(path, connection);
                default:
                    return new ObjectListSqlTrl(definitionCasted, path, connection);
            }
        }
	}
}

/*
 * Picks the data source for a projection list. One shared instance returns its facility and casts
 * object-list definitions. It builds each list's reader from the version the definition reports
 * for the connection: a schema-based reader or one driven by the definition's SQL.
 */
using System.Xml;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.ObjectList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.ProjectionList
{
	internal sealed class ProjectionListImplementation : ObjectListImplementation
	{
		#region Singleton Pattern

			private static ProjectionListImplementation instance;
			/// <summary>
			/// Creates the one shared instance on first read and returns that same object on every
			/// later read.
			/// </summary>
			public static ProjectionListImplementation Instance
			{
				get
				{
					if (instance == null) 
					{
						instance = new ProjectionListImplementation();
					}
					return instance;
				}
			}

		#endregion

		#region Facility Interface

			public static Facility Facility
			{
				get
				{
					return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/ObjectList:ProjectionList");
				}
			}

			public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
			{
				// Casts the base result so callers get an ObjectListDefinition; the cast throws if
				// the base returns any other type.
				return (ObjectListDefinition)base.CreateDefinition(facility, rootElement);
			}

            public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
            {
                ObjectListDefinition def = (ObjectListDefinition)definition;

                // The data type of the version chosen for this connection selects the reader.
                DataVersion version = def.Definition.GetVersion(connection);
                TrlParser parser = new TrlParser(path);
                // Schema versions read the list through ProjectionListTrl; every other data type
                // runs the definition's SQL through ObjectListSqlTrl.
                switch (version.DataType)
                {
                    case DataTypeEnum.Schema:
                        return new ProjectionListTrl(path, connection);
                    default:
                        return new ObjectListSqlTrl(def, path, connection);
                }
            }

		#endregion
	}
}

/*
 * Supplies the ODBC object-list facility through a lazily created shared instance. That instance
 * hands out configuration controls, definitions read from XML, and TRL objects for a path.
 * CreateTrl chooses between a single-object TRL and two kinds of list TRL. Subclasses can override
 * CreateObjectTrl or CreateTrl to change that choice.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Odbc;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ObjectList
{
	public class ObjectListImplementation: BaseTrlImplementation
	{
		private static ObjectListImplementation instance;

		public static ObjectListImplementation Instance
		{
			get
			{
				// Created on the first read, and the same object is returned on every later read.
				if (instance == null)
					instance = new ObjectListImplementation();

				return instance;
			}
		}

		public static Facility Facility
		{
			get { return FacilityFactory.GetFacility(@"Database:Odbc/Scheme:Odbc/ObjectList:ObjectList"); }
		}

		public override SchemeConfigControl ConfigurationControl()
		{
			return new ObjectListConfigControl();
		}

		public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
		{
			// The cast throws if the definition is of another type, so callers must pass one built
			// by CreateDefinition.
			ObjectListDefinition objectListDefinition = (ObjectListDefinition)definition;
			DataVersion version = objectListDefinition.Definition.GetVersion(connection);
			TrlParser parser = new TrlParser(path);

			// If the list lives inside a schema, a path that names a database object means a
			// single object was chosen. Otherwise a path that already names a schema counts as an
			// object. Either case leaves the list branch.
			if (objectListDefinition.InSchema ? parser.DatabaseObject != null : parser.Schema != null)
				return CreateObjectTrl(connection, path, objectListDefinition);

			// Otherwise the connection's data version picks the list source: schema-type data gets
			// the ODBC list TRL, and anything else gets the SQL one.
			if (version.DataType == DataTypeEnum.Schema)
				return new ObjectListOdbcTrl(objectListDefinition, path, connection);
			else
				return new ObjectListSqlTrl(objectListDefinition, path, connection);
		}

		/// <summary>
		/// Virtual so that a derived implementation can supply its own single-object TRL.
		/// </summary>
		public virtual ObjectTrl CreateObjectTrl(IConnection connection, string path, ObjectListDefinition definition)
		{
			return new ObjectOdbcTrl(definition, path, connection);
		}

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
		{
			return new ObjectListDefinition(facility, rootElement);
		}
	}
}

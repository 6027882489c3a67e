/*
 * Specialises the object list for procedures, with its own lazily created instance and facility
 * path. Definitions created without XML get a fixed image index. CreateTrl ignores the
 * definition's InSchema flag: any path naming a database object yields a ProcedureTrl. Lists
 * follow the same data-version choice as the base class, but with a procedure-specific ODBC list.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Odbc.Scheme.ObjectList;

namespace Quest.Toad.Odbc.Scheme.ProcedureList
{
	sealed class ProcedureListImplementation : ObjectListImplementation
	{
		private static ProcedureListImplementation instance;

		public static ProcedureListImplementation Instance
		{
			get
			{
				if (instance == null)
					instance = new ProcedureListImplementation();

				return instance;
			}
		}

		/// <summary>
		/// Hides the base Facility, so the path returned depends on the static type named at the
		/// call.
		/// </summary>
		public new static Facility Facility
		{
			get { return FacilityFactory.GetFacility(@"Database:Odbc/Scheme:Odbc/ObjectList:ProcedureList"); }
		}

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
		{
			ObjectListDefinition definition = (ObjectListDefinition)base.CreateDefinition(facility, rootElement);

			// Only a definition built without an XML element gets this image; one loaded from XML
			// keeps whatever the base constructor set.
			if (rootElement == null)
				definition.ImageIndex = 96;

			return definition;
		}

		public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
		{
			ObjectListDefinition procDefinition = (ObjectListDefinition)definition;
			DataVersion version = procDefinition.Definition.GetVersion(connection);
			TrlParser parser = new TrlParser(path);

			// Unlike the base class, this never calls CreateObjectTrl, so overriding that method
			// has no effect here.
			if (parser.DatabaseObject != null)
				return new ProcedureTrl(path, null, null, connection);

			if (version.DataType == DataTypeEnum.Schema)
				return new ProcedureListTrl(path, connection);
			else
				return new ObjectListSqlTrl(procDefinition, path, connection);
		}

	}
}

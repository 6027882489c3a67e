/*
 * Singleton factory for the synonym-list node under the ODBC scheme. CreateTrl returns a single
 * SynonymTrl when the path names an object. Otherwise it returns a SynonymListTrl when the
 * definition's version has data type Schema, and a SQL-backed object list in every other case.
 */
using System;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Xml;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.SynonymList {
	public sealed class SynonymListImplementation : global::Quest.Toad.Odbc.Scheme.ObjectList.ObjectListImplementation {

		static SynonymListImplementation instance;
		public static SynonymListImplementation Instance {
			get {
				// The instance is created on first access, without locking.
				if( instance == null ) {
					instance = new SynonymListImplementation();
				}
				return instance;
			}
		}

		public static new Facility Facility {
			get { return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/ObjectList:SynonymList"); }
		}

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement) {
			global::Quest.Toad.Odbc.Scheme.ObjectList.ObjectListDefinition definition = (global::Quest.Toad.Odbc.Scheme.ObjectList.ObjectListDefinition) base.CreateDefinition(facility, rootElement);
			// The image index is set only when there is no XML element to supply one.
			if( null == rootElement ) {
				definition.ImageIndex = 111;
			}
			return definition;
		}

		public override ITrl CreateTrl(IConnection connection, String path, BaseTrlDefinition definition) {
			global::Quest.Toad.Odbc.Scheme.ObjectList.ObjectListDefinition objDef = (global::Quest.Toad.Odbc.Scheme.ObjectList.ObjectListDefinition) definition;
			DataVersion version = objDef.Definition.GetVersion(connection);
			TrlParser parser = new TrlParser(path);
			// A path that names a specific object yields a single synonym, and this check runs
			// before the version's data type is considered.
			if( parser.DatabaseObject != null ) {
				return new SynonymTrl(path, null, null, connection);
			}
			if( version.DataType == DataTypeEnum.Schema ) {
				return new SynonymListTrl(path, connection);
			} else {
				return new global::Quest.Toad.Odbc.Scheme.ObjectList.ObjectListSqlTrl(objDef, path, connection);
			}
		}
	}
}

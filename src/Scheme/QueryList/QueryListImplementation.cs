/*
 * Supplies the query-list node for the ODBC schema tree: one shared instance builds its definition
 * and then picks which Trl object serves a given path. Whether the path names a database object is
 * checked first, before the connection's data version is used to choose.
 */
using System;
using System.Drawing.Design;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.QueryList {
  sealed internal class QueryListImplementation : Odbc.Scheme.ObjectList.ObjectListImplementation {

    private static QueryListImplementation instance;
    /// <summary>
    /// Created on first access and reused for every later call.
    /// </summary>
    public static QueryListImplementation Instance {
      get {
        if (instance == null) {
          instance = new QueryListImplementation();
        }
        return instance;
      }
    }

    public new static Facility Facility {
      get { return FacilityFactory.GetFacility(@"Database:Odbc/Scheme:Odbc/ObjectList:QueryList"); }
    }

    #region Trl

    public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement) {
      Odbc.Scheme.ObjectList.ObjectListDefinition definition = (Odbc.Scheme.ObjectList.ObjectListDefinition)base.CreateDefinition(facility, rootElement);

      if(rootElement == null) {
        // Only a definition built without XML gets this default image index.
        definition.ImageIndex = 197;
      }

      return definition;
    }

    public override ITrl CreateTrl(IConnection connection, String path, BaseTrlDefinition definition) {
      Odbc.Scheme.ObjectList.ObjectListDefinition objectListDefinition = (Odbc.Scheme.ObjectList.ObjectListDefinition)definition;

      DataVersion version = objectListDefinition.Definition.GetVersion(connection);

      TrlParser parser = new TrlParser(path);

      // A path that names a single database object is served as a view query, whatever the
      // version.
      if(parser.DatabaseObject != null) {
        return new QueryTrl(path, null, QueryTrl.QueryTypeEnum.View, connection);
      }

      // Schema-typed versions get the dedicated list; every other data type falls back to the
      // SQL-driven object list.
      switch(version.DataType) {
        case DataTypeEnum.Schema:
          return new QueryListTrl(path, connection);
        default:
          return new Odbc.Scheme.ObjectList.ObjectListSqlTrl(objectListDefinition, path, connection);
      }
    }

    #endregion
  }
}

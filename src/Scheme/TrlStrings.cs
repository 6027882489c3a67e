/*
 * Builds TRL path strings for ODBC schema objects, taking an existing TRL as context.
 * CreateNewStringTrl parses the context once with TrlReadOnlyParser and takes its base, schema,
 * database object and owner. It then compares the requested type against a fixed set of TRL and
 * tab types and hands these parts to one private builder. Each builder turns null parts into empty
 * strings, then joins the base, a fixed keyword and the parts encoded with TrlParser.Encode, using
 * slashes. The class holds no state, so its calls need no order.
 */
using System;
using System.Text;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.Scheme.ColumnTab;
using Quest.Toad.Odbc.Scheme.ForeignKeysTab;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Odbc.Scheme.PrimaryKeysTab;
using Quest.Toad.Odbc.Scheme.PrivilegesTab;
using Quest.Toad.Odbc.Scheme.ProcedureList;
using Quest.Toad.Odbc.Scheme.ProjectionList;
using Quest.Toad.Odbc.Scheme.QueryList;
using Quest.Toad.Odbc.Scheme.SchemaList;
using Quest.Toad.Odbc.Scheme.SynonymList;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.ViewList;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme
{
    public static class TrlStrings
    {
        /// <summary>
        /// For single-object types, objectName and objectOwner win only when they are non-empty; a
        /// null or empty argument falls back to the object or owner parsed from the context. For
        /// example, ColumnListTrl with objectName "ORDERS" and no owner keeps ORDERS but takes the
        /// owner from the context. List and tab types ignore both arguments. A type outside the
        /// list passes every branch and the context string comes back unchanged.
        /// </summary>
        public static string CreateNewStringTrl(Type type, string context, string objectName = null, string objectOwner = null)
        {
            // The parse runs before any type check, so even a type outside the list parses the
            // context; every branch reads only these four locals.
            TrlReadOnlyParser parser = new TrlReadOnlyParser(context);

            string baseTrl = parser.BaseTrl;
            string schema = parser.Schema;
            string databaseObject = parser.DatabaseObject;
            // The owner comes from OdbcUtil.GetOwner on the same parser rather than from a parser
            // property.
            string owner = OdbcUtil.GetOwner(parser);

            // Type.Equals matches the exact type only, so a subclass of a listed type matches no
            // branch and reaches the fallback return.
            if (type.Equals(typeof(SchemaTrl)))
            {
                // A schema TRL uses objectName as the schema name and falls back to the schema
                // parsed from the context, not to its database object.
                if (string.IsNullOrEmpty(objectName))
                    objectName = schema;
                return CreateNewSchemaTrl(baseTrl, objectName);
            }
            else 
            if (type.Equals(typeof(SchemaListTrl)))
            {
                // The schema list depends only on the base; schema and both name arguments are
                // ignored.
                return CreateNewSchemaListTrl(baseTrl);
            }
            else 
            if (type.Equals(typeof(IndexTrl)))
            {
                // The table and owner come from the context, and objectName becomes the index name
                // with no fallback. objectOwner is ignored here, and a null objectName ends up as
                // an empty last segment.
                return CreateNewIndexTrl(baseTrl, schema, databaseObject, owner, objectName);
            }
            else 
            if (type.Equals(typeof(TableListTrl)))
            {
                // List types take only the schema from the context; objectName and objectOwner are
                // ignored.
                return CreateNewTableListTrl(baseTrl, schema);
            }
            else 
            if (type.Equals(typeof(TableTrl)))
            {
                // An empty name or owner comes out empty only when the context also lacks that
                // value, since any null or empty argument is replaced first.
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewTableTrl(baseTrl, schema, objectName, objectOwner);
            }
            else
            if (type.Equals(typeof(SynonymListTrl)))
            {
                return CreateNewSynonymListTrl(baseTrl, schema);
            }
            else
            if (type.Equals(typeof(SynonymTrl)))
            {
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewSynonymTrl(baseTrl, schema, objectName, objectOwner);
            }
            else
            if (type.Equals(typeof(ViewListTrl)))
            {
                return CreateNewViewListTrl(baseTrl, schema);
            }
            else 
            if (type.Equals(typeof(ViewTrl)))
            {
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewViewTrl(baseTrl, schema, objectName, objectOwner);
            }
            else
            if (type.Equals(typeof(QueryListTrl)))
            {
                return CreateNewQueryListTrl(baseTrl, schema);
            }
            else
            if (type.Equals(typeof(QueryTrl)))
            {
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewQueryTrl(baseTrl, schema, objectName, objectOwner);
            }
            else 
            if (type.Equals(typeof(ProcedureListTrl)))
            {
                return CreateNewProcedureListTrl(baseTrl, schema);
            }
            else
            if (type.Equals(typeof(ProcedureTrl)))
            {
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewProcedureTrl(baseTrl, schema, objectName, objectOwner);
            }
            else
            if (type.Equals(typeof(ColumnListTrl)))
            {
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewColumnListTrl(baseTrl, schema, objectName, objectOwner);
            }
            else
            if (type.Equals(typeof(ColumnTrl)))
            {
                // A column TRL has no fallback for objectName: the table is always the database
                // object from the context and objectName is the column. A missing column name
                // therefore gives an empty last segment.
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewColumnTrl(baseTrl, schema, databaseObject, objectOwner, objectName);
            }
            else
            if (type.Equals(typeof(ProjectionListTrl)))
            {
                return CreateNewProjectionListTrl(baseTrl, schema);
            }
            else
            if (type.Equals(typeof(ProjectionTrl)))
            {
                if (string.IsNullOrEmpty(objectName))
                    objectName = databaseObject;
                if (string.IsNullOrEmpty(objectOwner))
                    objectOwner = owner;
                return CreateNewProjectionTrl(baseTrl, schema, objectName, objectOwner);
            }
            else
            if (type.Equals(typeof(IndexTabBackgroundData)))
            {
                // The tab branches compare against background-data types and build only from the
                // context. Both name arguments are ignored, so these paths always describe the
                // object the context points to.
                return CreateNewIndexTabTrl(baseTrl, schema, databaseObject, owner);
            }
            else
            if (type.Equals(typeof(PKTabBackgroundData)))
            {
                return CreateNewPKTabTrl(baseTrl, schema, databaseObject, owner);
            }
            else
            if (type.Equals(typeof(FKTabBackgroundData)))
            {
                return CreateNewFKTabTrl(baseTrl, schema, databaseObject, owner);
            }
            else
            if (type.Equals(typeof(PrivilegesTabBackgroundData)))
            {
                return CreateNewPrivilegesTabTrl(baseTrl, schema, databaseObject, owner);
            }
            else
            if (type.Equals(typeof(ColumnTabBackgroundData)))
            {
                return CreateNewColumnTabTrl(baseTrl, schema, databaseObject, owner);
            }
            // Reached for any type outside the list; the caller gets the context back as it was,
            // and no error is raised.
            return context;
        }

        /// <summary>
        /// The result is the base, "/DATABASE/" and the encoded schema. The last separator is added
        /// even when the schema is empty, while the list builders drop the schema segment in that
        /// case.
        /// </summary>
        private static string CreateNewSchemaTrl(string trlBase, string schema)
		{
			#region Garbage checking
			// Nulls become empty strings so that TrlParser.Encode is never passed null; an empty
			// base leaves the result starting with "/".
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("DATABASE");
			sb.Append("/");
			sb.Append(TrlParser.Encode(schema));

			return sb.ToString();
		}

        /// <summary>
        /// With base "B" the result is "B/DATABASE"; nothing else is appended.
        /// </summary>
        private static string CreateNewSchemaListTrl(string trlBase)
        {
            #region Garbage checking
            if (trlBase == null) trlBase = string.Empty;
            #endregion

            StringBuilder sb = new StringBuilder();
            sb.Append(trlBase);
            sb.Append("/");
            sb.Append("DATABASE");

            return sb.ToString();
        }

		/// <summary>
		/// Table list: the base, TABLE, and an optional schema segment.
		/// </summary>
		private static string CreateNewTableListTrl(string trlBase, string schema)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("TABLE");
			// The schema segment is optional. Base "B" with schema "" gives "B/TABLE", while
			// schema "S" gives "B/TABLE/" followed by the encoded S.
			if (!string.IsNullOrEmpty(schema))
			{
				sb.Append("/");
                sb.Append(TrlParser.Encode(schema));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Table path: TABLE, then the encoded schema, table name and owner. Every separator is
		/// written even when its part is empty, so the segment count stays the same whatever is
		/// missing.
		/// </summary>
		private static string CreateNewTableTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("TABLE");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));

			return sb.ToString();
		}

		/// <summary>
		/// Same shape as the table list, with the keyword SYNONYM; the schema segment is dropped
		/// when it is empty.
		/// </summary>
		private static string CreateNewSynonymListTrl(string trlBase, string schema)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("SYNONYM");
			if (!string.IsNullOrEmpty(schema))
			{
				sb.Append("/");
                sb.Append(TrlParser.Encode(schema));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the table path, with the keyword SYNONYM; the tableName parameter holds
		/// the synonym's own name.
		/// </summary>
		private static string CreateNewSynonymTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("SYNONYM");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));

			return sb.ToString();
		}

		/// <summary>
		/// View list: VIEW plus the encoded schema, or just VIEW when the schema is empty.
		/// </summary>
		private static string CreateNewViewListTrl(string trlBase, string schema)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("VIEW");
			if (!string.IsNullOrEmpty(schema))
			{
				sb.Append("/");
                sb.Append(TrlParser.Encode(schema));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Base, VIEW, then the encoded schema, view name and owner, each segment present even when
		/// empty.
		/// </summary>
		private static string CreateNewViewTrl(string trlBase, string schema,
			string viewName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (viewName == null) viewName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("VIEW");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(viewName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));

			return sb.ToString();
		}

		/// <summary>
		/// Query list: QUERY plus an optional encoded schema segment, following the same rule as
		/// the other lists.
		/// </summary>
		private static string CreateNewQueryListTrl(string trlBase, string schema)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("QUERY");
			if (!string.IsNullOrEmpty(schema))
			{
				sb.Append("/");
                sb.Append(TrlParser.Encode(schema));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Base, QUERY, then the encoded schema, query name and owner in that fixed order.
		/// </summary>
		private static string CreateNewQueryTrl(string trlBase, string schema,
			string queryName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (queryName == null) queryName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("QUERY");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(queryName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));

			return sb.ToString();
		}

		/// <summary>
		/// Procedure list: PROCEDURE, followed by the encoded schema only when it is not empty.
		/// </summary>
		private static string CreateNewProcedureListTrl(string trlBase, string schema)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("PROCEDURE");
			if (!string.IsNullOrEmpty(schema))
			{
				sb.Append("/");
                sb.Append(TrlParser.Encode(schema));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Projection list: PROJECTION, followed by the encoded schema only when it is not empty.
		/// </summary>
		private static string CreateNewProjectionListTrl(string trlBase, string schema)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("PROJECTION");
			if (!string.IsNullOrEmpty(schema))
			{
				sb.Append("/");
                sb.Append(TrlParser.Encode(schema));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Base, PROCEDURE, then the encoded schema, procedure name and owner, each always present.
		/// </summary>
		private static string CreateNewProcedureTrl(string trlBase, string schema,
			string procedureName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (procedureName == null) procedureName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("PROCEDURE");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(procedureName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));

			return sb.ToString();
		}

		/// <summary>
		/// Base, PROJECTION, then the encoded schema, projection name and owner, each always
		/// present.
		/// </summary>
		private static string CreateNewProjectionTrl(string trlBase, string schema,
			string projectionName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (projectionName == null) projectionName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("PROJECTION");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(projectionName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));

			return sb.ToString();
		}

		/// <summary>
		/// A column list uses the COLUMN keyword, like a single column TRL, but ends in the fixed
		/// segment COLUMNS where a column TRL has the encoded column name. Base "B" with parts S, T
		/// and O gives "B/COLUMN/" plus the encoded S, T and O separated by slashes, then
		/// "/COLUMNS".
		/// </summary>
		private static string CreateNewColumnListTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("COLUMN");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			// COLUMNS is a literal and is not passed through Encode.
			sb.Append("/COLUMNS");

			return sb.ToString();
		}

        /// <summary>
        /// Same prefix as the column list, with the encoded column name as the fifth part instead
        /// of the COLUMNS literal.
        /// </summary>
        private static string CreateNewColumnTrl(string trlBase, string schema, 
            string tableName, string owner, string columnName)
        {
            #region Garbage checking
            if (trlBase == null) trlBase = string.Empty;
            if (schema == null) schema = string.Empty;
            if (tableName == null) tableName = string.Empty;
            if (owner == null) owner = string.Empty;
            if (columnName == null) columnName = string.Empty;
            #endregion

            StringBuilder sb = new StringBuilder();
            sb.Append(trlBase);
            sb.Append("/");
            sb.Append("COLUMN");
            sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
            sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
            sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
            sb.Append("/");
            sb.Append(TrlParser.Encode(columnName));

            return sb.ToString();
        }

		/// <summary>
		/// Index path: INDEX, then five encoded parts (schema, table, owner and index name), with
		/// the index name always last.
		/// </summary>
		private static string CreateNewIndexTrl(string trlBase, string schema,
			string tableName, string owner, string indexName)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			if (indexName == null) indexName = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("INDEX");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			sb.Append("/");
            sb.Append(TrlParser.Encode(indexName));

			return sb.ToString();
		}

		/// <summary>
		/// Here the keyword and its separators are written as one literal. The result is the base,
		/// "/INDEXTAB/", the encoded schema, table and owner joined by slashes, then the fixed
		/// "/INDEXES" ending.
		/// </summary>
		private static string CreateNewIndexTabTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/INDEXTAB/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			sb.Append("/INDEXES");

			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the index tab, with PRIMARYKEYTAB as the keyword and PRIMARYKEYS as the
		/// fixed last segment.
		/// </summary>
		private static string CreateNewPKTabTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/PRIMARYKEYTAB/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			sb.Append("/PRIMARYKEYS");

			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the index tab, with FOREIGNKEYTAB as the keyword and FOREIGNKEYS as the
		/// fixed last segment.
		/// </summary>
		private static string CreateNewFKTabTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/FOREIGNKEYTAB/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			sb.Append("/FOREIGNKEYS");

			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the index tab, with PRIVILEGESTAB as the keyword and PRIVILEGES as the
		/// fixed last segment.
		/// </summary>
		private static string CreateNewPrivilegesTabTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/PRIVILEGESTAB/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			sb.Append("/PRIVILEGES");

			return sb.ToString();
		}

		/// <summary>
		/// The column tab reuses the TABLE keyword, so its path is the table TRL for the same parts
		/// plus "/COLUMNS". It is not under the COLUMN keyword that the column list uses.
		/// </summary>
		private static string CreateNewColumnTabTrl(string trlBase, string schema,
			string tableName, string owner)
		{
			#region Garbage checking
			if (trlBase == null) trlBase = string.Empty;
			if (schema == null) schema = string.Empty;
			if (tableName == null) tableName = string.Empty;
			if (owner == null) owner = string.Empty;
			#endregion

			StringBuilder sb = new StringBuilder();
			sb.Append(trlBase);
			sb.Append("/");
			sb.Append("TABLE");
			sb.Append("/");
            sb.Append(TrlParser.Encode(schema));
			sb.Append("/");
            sb.Append(TrlParser.Encode(tableName));
			sb.Append("/");
            sb.Append(TrlParser.Encode(owner));
			// This fixed ending is the only thing that tells this path apart from the plain table
			// TRL of the same table.
			sb.Append("/COLUMNS");

			return sb.ToString();
		}
	}
}

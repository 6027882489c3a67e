/*
 * Supplies ODBC-specific SQL for shared statement definitions by subscribing handlers to their
 * DynamicSQLGeneration events, and declares four more Sql definitions of its own. Init must run
 * before those definitions are used, because it attaches the handlers and adds two histogram
 * templates. Each handler except the projection one returns early unless the connection's Type is
 * "Odbc". It then chooses a statement from the connection's OdbcDBType string, or from how many
 * name parts OdbcScheme.NumSchemaArgs reports. The statements carry {{Quote(?)}}, {{Unquote(?)}}
 * and {{StringQuote(?)}} markers in place of literal names and values.
 */
using System;


using Quest.Toad.Db;

using Quest.FastData;


namespace Quest.Toad.Odbc{
    /// <summary>
    /// Has only static members; it is never instantiated, and Init connects everything.
    /// </summary>
    public sealed class CommonSQLEvents {
        /// <summary>
        /// Sql used for retrieving table comments
        /// </summary>
        public static readonly Sql SelectTableComment = new Sql(typeof(CommonSQLEvents), "SelectTableComment", "SQL for selecting table comments");
        /// <summary>
        /// Init subscribes handlers to GetProcedureSource and GetProjectionSource; the third
        /// argument of each Sql is its human-readable description.
        /// </summary>
        public static readonly Sql GetProcedureSource = new Sql(typeof(CommonSQLEvents), "ProcedureSource", "SQL for getting procedure source");
        public static readonly Sql GetProjectionSource = new Sql(typeof(CommonSQLEvents), "ProjectionSource", "SQL for getting projection source");
        public static readonly Sql GetMacroSource = new Sql(typeof(CommonSQLEvents), "MacroSource", "SQL for getting macro source");

        /// <summary>
        /// Each call adds another subscription with +=, so calling Init more than once makes every
        /// handler run repeatedly for one request.
        /// </summary>
        public static void Init() {
            CommonSql.SelectTableData.DynamicSQLGeneration +=new DynamicSQLHandler(SelectTableData_DynamicSQLGeneration);
            CommonSql.SelectTableDataLimited.DynamicSQLGeneration += new DynamicSQLHandler(SelectTableDataLimited_DynamicSQLGeneration);
            CommonSql.TableRowCount.DynamicSQLGeneration += new DynamicSQLHandler(TableRowCount_DynamicSQLGeneration);
            CommonSql.ChangeCurrentDatabase.DynamicSQLGeneration += new DynamicSQLHandler(ChangeCurrentDatabase_DynamicSQLGeneration);
            
            CommonSQLEvents.GetProcedureSource.DynamicSQLGeneration += new DynamicSQLHandler(GetProcedureSource_DynamicSQLGeneration);
            CommonSQLEvents.SelectTableComment.DynamicSQLGeneration += new DynamicSQLHandler(SelectTableComment_DynamicSQLGeneration);
            CommonSQLEvents.GetProjectionSource.DynamicSQLGeneration+= new DynamicSQLHandler(GetProjectionSource_DynamicSQLGeneration);


            #region Histogram
            // The templates take {0} as row limit, {1} as column and {2} as table, and ORDER BY 1
            // sorts on the count. For example, 10, city and people give "SELECT TOP 10 count(city)
            // AS cnt, city FROM people GROUP BY city ORDER BY 1 DESC", which returns the ten most
            // frequent values. The Bottom variant sorts ascending and returns the least frequent
            // ones.
            CommonSql.ColumnHistogramTop.Add("SELECT TOP {0} count({1}) AS cnt, {1} FROM {2} GROUP BY {1} ORDER BY 1 DESC", "Odbc", "1.0");
            CommonSql.ColumnHistogramBottom.Add("SELECT TOP {0} count({1}) AS cnt, {1} FROM {2} GROUP BY {1} ORDER BY 1", "Odbc", "1.0");
            #endregion Histogram

        }

       
        private static void GetProjectionSource_DynamicSQLGeneration(object sender, DynamicSqlArgs args) {
            // Sets the statement for every connection type without checking it, and passes one
            // string-quoted argument.
            args.Sql = "SELECT export_objects('', {{StringQuote(?)}}, false)";

        }


        private static void GetProcedureSource_DynamicSQLGeneration(object sender, DynamicSqlArgs args)
        {
            // Returning early leaves args.Sql as it was for non-ODBC connections.
            if (args.Connection.Type != "Odbc")
                return;
            OdbcToadConnection conn = (OdbcToadConnection)args.Connection;

            // These are separate if statements, not else-if, so when OdbcDBType contains several
            // of the names, the last matching block wins. When none matches, args.Sql is left
            // unchanged.
            if (conn.OdbcDBType.IndexOf("netezza", StringComparison.InvariantCultureIgnoreCase) >= 0)
                args.Sql = @"SHOW PROCEDURE {{Unquote(?)}} VERBOSE";
            
            
            // Returns one row per procedure ('P') or macro ('M'), holding a ready-made SHOW
            // statement and the kind. The arguments are the database name, then the object name.
            if (conn.OdbcDBType.IndexOf("teradata", StringComparison.InvariantCultureIgnoreCase) >= 0)
                args.Sql = @" 
SELECT 
CASE
WHEN TABLEKIND = 'P' THEN
'SHOW PROCEDURE ' || TRIM(DATABASENAME) || '.' || TRIM(TABLENAME) || ';'
WHEN TABLEKIND = 'M' THEN
'SHOW MACRO ' || TRIM(DATABASENAME) || '.' || TRIM(TABLENAME) || ';' END,
TABLEKIND
FROM DBC.TABLES WHERE TABLEKIND IN ('P','M') AND DATABASENAME = {{StringQuote(?)}} AND TABLENAME = {{StringQuote(?)}} 
"; 
           
            // Builds a CREATE OR REPLACE FUNCTION text from the catalog and skips functions
            // written in the c and internal languages. The verbatim string passes its backslash
            // escapes to the server unchanged. The arguments are the schema, then the function
            // name.
            if (conn.OdbcDBType.IndexOf("PostgreSQL", StringComparison.InvariantCultureIgnoreCase) >= 0)
                args.Sql =
@"

      SELECT 'CREATE OR REPLACE FUNCTION ' ||
         n.nspname::text || '.'::text || p.proname::text  ||
         '('::text || oidvectortypes(p.proargtypes) || ')\012'::text ||
         'RETURNS ' || t.typname || ' AS \'\012' ||
         p.prosrc || '  \'\012' || 
         'LANGUAGE \'' || l.lanname || '\' ;\012' as text,
         proname as function, nspname as schema, t.typname as rettype,
         oidvectortypes(p.proargtypes) as args, l.lanname as language
      FROM pg_proc p, pg_type t, pg_namespace n, pg_language l
      WHERE p.prorettype = t.oid AND p.pronamespace = n.oid AND p.prolang = l.oid
     AND l.lanname <> 'c' AND l.lanname <> 'internal' 
     AND n.nspname = {{StringQuote(?)}} AND p.proname = {{StringQuote(?)}};
";
            // Reads the routine definition and attributes from QSYS2.sysprocs, matched on specific
            // schema, then specific name.
            if (conn.OdbcDBType.IndexOf("DB2/400 SQL", StringComparison.InvariantCultureIgnoreCase) >= 0)
                args.Sql =
@"
SELECT 
ROUTINE_NAME, 
ROUTINE_BODY,
IS_DETERMINISTIC,
SQL_DATA_ACCESS,
RESULT_SETS,
ROUTINE_DEFINITION,
NEW_SAVEPOINT_LEVEL
FROM QSYS2.sysprocs  where specific_schema = {{StringQuote(?)}} AND specific_name = {{StringQuote(?)}} ";

            // Returns every column of the matching user function row, matched on schema, then
            // function name.
            if (conn.OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
                args.Sql =
@"select *
from v_catalog.user_functions 
where schema_name = {{StringQuote(?)}} AND function_name = {{StringQuote(?)}}";
        }


        /// <summary>
        /// The first marker is the row limit and is unquoted; one to three quoted name parts
        /// follow. Any NumSchemaArgs result other than 1 or 2, including 0, falls to the three-part
        /// form.
        /// </summary>
        private static void SelectTableDataLimited_DynamicSQLGeneration(object sender, DynamicSqlArgs args){
            if (args.Connection.Type != "Odbc")
                return;
            OdbcToadConnection conn = (OdbcToadConnection)args.Connection;
            switch (OdbcScheme.NumSchemaArgs(conn, "")) {
                case 1:
                    args.Sql = @"SELECT TOP {{Unquote(?)}} * FROM {{Quote(?)}}";
                    break;
                case 2:
                    args.Sql = @"SELECT TOP {{Unquote(?)}} * FROM {{Quote(?)}}.{{Quote(?)}}";
                    break;
                default:
                    args.Sql = @"SELECT TOP {{Unquote(?)}} * FROM {{Quote(?)}}.{{Quote(?)}}.{{Quote(?)}}";
                    break;
            }
        }


        private static void SelectTableComment_DynamicSQLGeneration(object sender, DynamicSqlArgs args)
        {
            if (args.Connection.Type != "Odbc")
                return;
            OdbcToadConnection conn = (OdbcToadConnection)args.Connection;
            // Uses whole-string Equals, not the IndexOf containment test the other handlers use,
            // so a driver type such as "DB2/400 SQL V7" would not match. Note that the table name
            // comes first and the schema second here.
            if (conn.OdbcDBType.Equals("AS", StringComparison.InvariantCultureIgnoreCase) ||
                conn.OdbcDBType.Equals("DB2/400 SQL", StringComparison.InvariantCultureIgnoreCase))
            {                     
                args.Sql = @"select LONG_COMMENT as COMMENT from QSYS2.SYSTABLES where TABLE_NAME = {{StringQuote(?)}} and TABLE_SCHEMA = {{StringQuote(?)}}";
            }
            else
                args.Sql = string.Empty;
        }

        /// <summary>
        /// Picks the same one-, two- or three-part name as the select handlers, so all of them must
        /// be given the same number of name arguments.
        /// </summary>
        private static void TableRowCount_DynamicSQLGeneration(object sender, DynamicSqlArgs args) {
            if (args.Connection.Type != "Odbc")
                return;
            OdbcToadConnection conn = (OdbcToadConnection)args.Connection;
            switch (OdbcScheme.NumSchemaArgs(conn, "")) {
                case 1:
                    args.Sql = @"SELECT COUNT(*) FROM {{Quote(?)}}";
                    break;
                case 2:
                    args.Sql = @"SELECT COUNT(*) FROM {{Quote(?)}}.{{Quote(?)}}";
                    break;
                default:
                    args.Sql = @"SELECT COUNT(*) FROM {{Quote(?)}}.{{Quote(?)}}.{{Quote(?)}}";
                    break;
            }
        }


        private static void ChangeCurrentDatabase_DynamicSQLGeneration(object sender, DynamicSqlArgs args) {
            if (args.Connection.Type != "Odbc")
                return;
            // The statement is only an SQL comment line, so running it changes neither schema nor
            // database.
            args.Sql =  @"--Changing schema/database via SQL on ODBC currently not supported";
        }

        /// <summary>
        /// The name-part choice mirrors TableRowCount. The DB2 suffix is appended after the switch.
        /// For example, a two-part DB2 connection gets "SELECT * FROM {{Quote(?)}}.{{Quote(?)}} FOR
        /// READ ONLY WITH UR", a read-only query at uncommitted-read isolation.
        /// </summary>
        private static void SelectTableData_DynamicSQLGeneration(object sender, DynamicSqlArgs args){
            if (args.Connection.Type != "Odbc")
                return;
            OdbcToadConnection conn = (OdbcToadConnection)args.Connection;
            switch (OdbcScheme.NumSchemaArgs(conn, "")){
                case 1:
                    args.Sql = @"SELECT * FROM {{Quote(?)}}";
                    break;
                case 2:
                    args.Sql = @"SELECT * FROM {{Quote(?)}}.{{Quote(?)}}";
                    break;
                default:
                    args.Sql = @"SELECT * FROM {{Quote(?)}}.{{Quote(?)}}.{{Quote(?)}}";
                    break;
            }
            if (conn.OdbcDBType.IndexOf("DB2", StringComparison.InvariantCultureIgnoreCase) >= 0)
                args.Sql += " FOR READ ONLY WITH UR";
        }

        
    }
}

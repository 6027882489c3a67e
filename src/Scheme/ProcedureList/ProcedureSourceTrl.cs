/*
 * Builds the script text shown for a stored procedure or function on an ODBC connection. The
 * constructor places this item under the procedure's location plus "/SCRIPT", sets the source
 * query and picks its parameters by the connection's database type. It also subscribes a handler
 * that runs once the query is done. That handler rewrites the first result row into a column named
 * "Text". For Netezza, DB2/400 SQL and Vertica it assembles a CREATE statement from the returned
 * columns; for Teradata it runs a second query. The show callback then creates the script control,
 * and Source reads the text back through BaseScriptControl.
 */
using System;
using System.Data;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Dov;
using Quest.FastData;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Util;
using Quest.Toad.Formatting;
using Quest.Toad.Odbc.Scheme.ColumnList;

namespace Quest.Toad.Odbc.Scheme.ProcedureList
{
    public sealed class ProcedureSourceTrl : ShowTrl, ITrlSource
    {
        private readonly ProcedureTrl _procedureTrl;

        /// <summary>
        /// The parser reads the procedure's own location, not the longer "/SCRIPT" one, so its
        /// Schema and DatabaseObject name the procedure itself.
        /// </summary>
        public ProcedureSourceTrl(ProcedureTrl procedureTrl) : base(procedureTrl.Location + "/SCRIPT", procedureTrl.Connection)
        {
            _procedureTrl = procedureTrl;
            var parser = new TrlParser(procedureTrl.Location);

            Name = Global.GetString(typeof(ProcedureSourceTrl), "Script");
            // Name must be assigned first, because the description puts that localized string into
            // its placeholder.
            Description = Global.GetString(typeof(ProcedureSourceTrl), "Procedure {0}", Name);

            Sql = CommonSQLEvents.GetProcedureSource;
            // Other database types get null parameters here.
            Parameters = getSqlProcedureParameters(procedureTrl.Connection, parser);

            // The handler changes the fetched table in place before the show callback displays it.
            QueryDone += CreateScriptTrlQueryDone;
            ShowCallback += BaseScriptControl.CreateControl;
            HelpFile = "TS90.chm";
            HelpTopic = "Script.htm";
        }

        /// <summary>
        /// Netezza is checked first and gets only the object name. Teradata, PostgreSQL, DB2/400
        /// SQL and Vertica get schema then object name, and any other type gets null. Matching is a
        /// case-insensitive substring test on OdbcDBType.
        /// </summary>
        private object[] getSqlProcedureParameters(IConnection conn, TrlParser parser)
        {
            if (((OdbcToadConnection)conn).OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return new object[] { parser.DatabaseObject };
            }
            else if (((OdbcToadConnection)conn).OdbcDBType.IndexOf("Teradata", StringComparison.InvariantCultureIgnoreCase) >= 0
                || ((OdbcToadConnection)conn).OdbcDBType.IndexOf("PostgreSQL", StringComparison.InvariantCultureIgnoreCase) >= 0
                || ((OdbcToadConnection)conn).OdbcDBType.IndexOf("DB2/400 SQL", StringComparison.InvariantCultureIgnoreCase) >= 0
                || ((OdbcToadConnection)conn).OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return new object[] { parser.Schema, parser.DatabaseObject };
            }

            return null;
        }

        /// <summary>
        /// The handler acts only when the sender is a BaseSqlTrl with at least one row, and it
        /// reads only the first row. PostgreSQL has parameters but no branch below, so its row
        /// keeps its columns and is only committed.
        /// </summary>
        private void CreateScriptTrlQueryDone(object sender, EventArgs e)
        {
            var baseSqlTrl = sender as BaseSqlTrl;
            if (baseSqlTrl != null && baseSqlTrl.FastTable.Rows.Count > 0)
            {
                var scriptText = new StringBuilder();
                if (((OdbcToadConnection)Connection).OdbcDBType.IndexOf("Netezza", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    scriptText.Append("CREATE OR REPLACE PROCEDURE ");
                    scriptText.Append(Parser.DatabaseObject);
                    // ARGUMENTS and RESULT are appended exactly as returned, with no added
                    // parentheses.
                    scriptText.Append(" " + baseSqlTrl.FastTable.Rows[0]["ARGUMENTS"]);
                    scriptText.Append(" RETURNS " + baseSqlTrl.FastTable.Rows[0]["RESULT"]);

                    if (Convert.ToBoolean(baseSqlTrl.FastTable.Rows[0]["EXECUTEDASOWNER"]))
                    {
                        scriptText.Append(" EXECUTE AS OWNER ");
                    }
                    else
                    {
                        scriptText.Append(" EXECUTE AS CALLER ");
                    }

                    scriptText.Append(" LANGUAGE NZPLSQL AS ");
                    scriptText.Append("BEGIN_PROC ");
                    scriptText.Append(baseSqlTrl.FastTable.Rows[0]["PROCEDURESOURCE"]);
                    scriptText.Append(" END_PROC;");

                    // The whole assembled statement is formatted and written back over
                    // PROCEDURESOURCE. Every branch ends with the text in a column renamed to
                    // "Text".
                    baseSqlTrl.FastTable.Rows[0]["PROCEDURESOURCE"] = SqlFormatter.FormatText(((OdbcToadConnection)Connection).Parser, scriptText.ToString());
                    baseSqlTrl.FastTable.Columns["PROCEDURESOURCE"].ColumnName = "Text";
                }
                else if (((OdbcToadConnection)Connection).OdbcDBType.IndexOf("teradata", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    FastTable orgData = null;
                    // For Teradata, the first cell of the first query holds further SQL. That SQL
                    // is run on the special native connection.
                    var query = baseSqlTrl.FastTable.Rows[0][0].ToString();

                    NativeOdbcConnection nativeToadConnection = (NativeOdbcConnection)Connection.Db(ConnectionType.Special);
                    orgData = nativeToadConnection.ExecuteSQL(query);

                    if (orgData != null)
                    {
                        foreach (FastRow row in orgData.Rows)
                        {
                            // The first cell of each returned row is concatenated in order, with
                            // no separator. If there is no result, the formatted text is empty.
                            scriptText.Append(row[0]);
                        }
                    }

                    baseSqlTrl.FastTable.Rows[0][0] = SqlFormatter.FormatText(((OdbcToadConnection)Connection).Parser, scriptText.ToString());
                    baseSqlTrl.FastTable.Columns[0].ColumnName = "Text";
                }
                else if (((OdbcToadConnection)Connection).OdbcDBType.IndexOf("DB2/400 SQL", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    var parser = new TrlParser(_procedureTrl.Location);
                    NativeOdbcConnection nativeToadConnection = (NativeOdbcConnection)Connection.Db(ConnectionType.Special);
                    // Parameter rows come from the native connection's procedure-column lookup,
                    // using the procedure's schema and name.
                    FastTable orgData = nativeToadConnection.GetProcedureColumns(parser.Schema, parser.DatabaseObject);

                    scriptText.Append("CREATE PROCEDURE ");
                    scriptText.Append(Parser.DatabaseObject);
                    scriptText.Append(" (");
                    foreach (FastRow row in orgData.Rows)
                    {
                        // The mode is matched in upper case. A type other than these three adds no
                        // IN/OUT keyword before the name.
                        switch (row["COLUMN_TYPE_NAME"].ToString().ToUpper())
                        {
                            case "INPUT":
                                scriptText.Append("IN ");
                                break;
                            case "OUTPUT":
                                scriptText.Append("OUT ");
                                break;
                            case "INPUT/OUTPUT":
                                scriptText.Append("INOUT ");
                                break;
                        }

                        scriptText.Append(row["COLUMN_NAME"]);
                        scriptText.Append(" ");

                        scriptText.Append(ColumnTrl.ContructDatatype(row));
                        scriptText.Append(", ");
                    }

                    if (orgData.Rows.Count > 0)
                    {
                        // This drops the trailing ", " left by the loop. For example, "IN A
                        // INTEGER, OUT B CHAR(1), " becomes "IN A INTEGER, OUT B CHAR(1)". With no
                        // parameter rows nothing is removed, which yields "()".
                        scriptText.Remove(scriptText.Length - 2, 2);
                    }

                    scriptText.Append(") ");
                    scriptText.Append(Environment.NewLine);

                    // The RESULT SETS clause is written only for a count above zero.
                    var resultSets = Convert.ToInt32(baseSqlTrl.FastTable.Rows[0]["RESULT_SETS"]);
                    if (resultSets > 0)
                    {
                        scriptText.Append("RESULT SETS ");
                        scriptText.Append(resultSets);
                        scriptText.Append(Environment.NewLine);
                    }

                    // Object.Equals is used, so only a cell holding exactly the string "NO"
                    // produces NOT DETERMINISTIC. Any other value gives DETERMINISTIC.
                    if (baseSqlTrl.FastTable.Rows[0]["IS_DETERMINISTIC"].Equals("NO"))
                    {
                        scriptText.Append("NOT ");
                    }
                    scriptText.Append("DETERMINISTIC ");
                    scriptText.Append(Environment.NewLine);

                    scriptText.Append("LANGUAGE ");
                    scriptText.Append(baseSqlTrl.FastTable.Rows[0]["ROUTINE_BODY"]);
                    scriptText.Append(Environment.NewLine);

                    scriptText.Append(baseSqlTrl.FastTable.Rows[0]["SQL_DATA_ACCESS"]);
                    scriptText.Append(" SQL DATA");
                    scriptText.Append(Environment.NewLine);

                    // As above, only the exact string "NO" selects OLD SAVEPOINT LEVEL.
                    if (baseSqlTrl.FastTable.Rows[0]["NEW_SAVEPOINT_LEVEL"].Equals("NO"))
                    {
                        scriptText.Append("OLD SAVEPOINT LEVEL");
                    }
                    else
                    {
                        scriptText.Append("NEW SAVEPOINT LEVEL");
                    }
                    scriptText.Append(Environment.NewLine);

                    scriptText.Append(baseSqlTrl.FastTable.Rows[0]["ROUTINE_DEFINITION"]);

                    // Unlike the Netezza and Teradata branches, the DB2 text is stored without
                    // passing through SqlFormatter.
                    baseSqlTrl.FastTable.Rows[0][0] = scriptText.ToString();
                    baseSqlTrl.FastTable.Columns[0].ColumnName = "Text";
                }
                else if (((OdbcToadConnection)Connection).OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // Vertica output qualifies the function name with the schema; the Netezza and
                    // DB2 branches use the bare object name.
                    scriptText.Append("CREATE OR REPLACE FUNCTION ");
                    scriptText.Append(Parser.Schema);
                    scriptText.Append(".");
                    scriptText.Append(Parser.DatabaseObject);
                    scriptText.Append(" (" + baseSqlTrl.FastTable.Rows[0]["function_argument_type"] + ")");
                    scriptText.Append(Environment.NewLine);

                    scriptText.Append(" RETURN " + baseSqlTrl.FastTable.Rows[0]["function_return_type"]);
                    scriptText.Append(Environment.NewLine);
                    scriptText.Append("AS");
                    scriptText.Append(Environment.NewLine);
                    scriptText.Append("BEGIN");
                    scriptText.Append(Environment.NewLine);

                    // A semicolon is appended after the stored definition, before END.
                    scriptText.Append(baseSqlTrl.FastTable.Rows[0]["function_definition"] + ";");
                    scriptText.Append(Environment.NewLine);
                    scriptText.Append("END;");

                    baseSqlTrl.FastTable.Rows[0]["function_definition"] = scriptText.ToString();
                    baseSqlTrl.FastTable.Columns["function_definition"].ColumnName = "Text";
                }

                //commit to avoid that somebody sets a modified flag.
                //commit the fasttable, otherwise it is still seen as a 'new' object
                baseSqlTrl.FastTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Source reads the text back through BaseScriptControl. RecreateSource always throws
        /// NotSupportedException.
        /// </summary>
        public string Source { get { return BaseScriptControl.GetTextFromTrl(this); } }
        public string RecreateSource { get { throw new NotSupportedException(); } }
    }
}

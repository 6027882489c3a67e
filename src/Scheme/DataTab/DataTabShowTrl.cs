/*
 * Builds the ODBC-specific data adapter that fills a table browser's data tab, or returns its row
 * count. A user filter's SQL is used directly when one is active. Otherwise the connection is
 * switched to the parsed schema and a count, limited or full select statement is chosen. The
 * object name is then bound to that statement in a way that depends on the DBMS: Informix, Access
 * procedures, Jet with a row limit, UniVerse with a schema prefix, or the default path.
 * IsAccessProcedure and BuildAccessProcedureSQL serve only the Access path, which runs the
 * procedure with an "execute" statement instead of selecting from a table.
 */
using System;
using System.Data;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Trl;
using System.Data.Common;
using System.Text;
using Quest.Toad.Util;
using Quest.FastData;
using System.Configuration;

namespace Quest.Toad.Odbc.Scheme.DataTab
{
    public sealed class DataTabShowTrl : Quest.Toad.Trl.DataTabShowTrl
	{

        public DataTabShowTrl(string location, IConnection connection, string helpFile, string helpTopic): base(location, connection, helpFile, helpTopic)
		{
		}

        /// <summary>
        /// The filtered path returns early, so the database switch, RowLimit, OriginalSql and
        /// SpoolResults settings below apply only to unfiltered reads.
        /// </summary>
        protected override ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
		{
			DataFilterInfo filter = filterInfo as DataFilterInfo;
			// A filter is honoured only when it is a DataFilterInfo not marked Unfiltered, and its
			// Sql is passed through as written.
			if ( filter != null && ! filter.Unfiltered)
				return Connection.Adapter(connection, filter.Sql);

            // The cast throws InvalidCastException if the connection is not a
            // NativeOdbcConnection.
            NativeOdbcConnection conn = (NativeOdbcConnection)connection;
            // The database change happens before any statement is built, so every later branch
            // works inside Parser.Schema.
            conn.ChangeDatabase(Parser.Schema);

            Sql statement=null;
            
            // If we are retrieving a count only, use the given SQL.
            if (countOnly)
            {
                // Count-only wins over the row limit, even on Jet connections.
                statement = CommonSql.TableRowCount;
            }
            // Otherwise, if we are retrieving data and the row limit is > 0, use the given SQL.
            else if (conn.IsJetEngineConnection && ReadRows > 0)
            {
                // The limited statement is chosen only for Jet with ReadRows > 0. Other engines
                // get the full select and are capped through RowLimit further down.
                statement = CommonSql.SelectTableDataLimited;
            }
            else
            {
                statement = CommonSql.SelectTableData;
            }

            ToadDataAdapter adapter;
            // Informix - object name needs to not be quoted in this case
            if (conn.IsInformix)
            {
                adapter = Connection.Adapter(connection, statement, Parser.DatabaseObject);
            }
            // Access - need to build the SQL for procedure name.
            else if (conn.DBMSInformation.DBMSName.IndexOf("ACCESS", StringComparison.InvariantCultureIgnoreCase) >= 0
                        && IsAccessProcedure(conn))
            {
                // Short-circuit evaluation means the procedure list is read only when the DBMS
                // name contains "ACCESS" in any case. The statement chosen above is not used here.
                adapter = Connection.Adapter(connection, Parser, BuildAccessProcedureSQL());
            }
            else
            {
                if (conn.IsJetEngineConnection && ReadRows > 0)
                {
                    // ReadRows goes in as a string ahead of the object name, and the arguments are
                    // passed in that order.
                    adapter = Connection.Adapter(connection, statement, new object[] { ReadRows.ToString(), Parser.DatabaseObject });
                }
                else if (conn.IsUniVerse)
                {
                    // The schema prefix is added only when the schema is non-empty and differs,
                    // ignoring case, from the localized "<None>" text.
                    if (!string.IsNullOrEmpty(Parser.Schema) && !Parser.Schema.Equals(Global.GetString(typeof(DataTabShowTrl), "<None>"), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The statement text gets a quoted placeholder appended after a dot, so
                        // two arguments are needed: schema first, then object name.
                        string schemaObjectSQL = statement.String(Connection) + ".{{Quote(?)}}";

                        adapter = Connection.Adapter(connection, schemaObjectSQL, new object[] { Parser.Schema, Parser.DatabaseObject });
                    }
                    else
                    {
                        adapter = Connection.Adapter(connection, statement, Parser.DatabaseObject);
                    }
                }
                else
                {
                        adapter = Connection.Adapter(connection, Parser, statement.String(Connection));
                }
            }

            // A non-positive ReadRows stores -1 as the limit. For example, ReadRows 500 caps the
            // command at 500 rows, while 0 stores -1.
            if (ReadRows > 0)
                ((OdbcCommand)adapter.DbDataAdapter.SelectCommand).RowLimit = ReadRows;
            else
                ((OdbcCommand)adapter.DbDataAdapter.SelectCommand).RowLimit = -1;

			adapter.OriginalSql = null;
			adapter.SpoolResults = true;
            return adapter;
		}

        /// <summary>
        /// Scans the procedures of Parser.Schema in order and returns true on the first exact,
        /// case-sensitive name match. Rows with a null name are skipped, and an empty table gives
        /// false.
        /// </summary>
        private bool IsAccessProcedure(NativeOdbcConnection conn)
        {
            FastTable tbl = conn.GetProcedures(Parser.Schema);
            foreach (FastRow row in tbl.Rows)
            {
                if (row["PROCEDURE_NAME"] != null && row["PROCEDURE_NAME"].ToString().Equals(Parser.DatabaseObject))
                {
                    return true;
                }
            }
            return false;
        }

        private string BuildAccessProcedureSQL()
        {
            StringBuilder sb = new StringBuilder();
            TrlScheme scheme = (TrlScheme)Connection.Scheme;
            sb.Append("execute ");
            // The object name is quoted only when the scheme reports that it needs quoting, and is
            // appended bare otherwise.
            if (scheme.NeedsQuoteInSql(Connection, Parser.DatabaseObject))
            {
                sb.Append(scheme.Quote(Connection, Parser.DatabaseObject, true));
            }
            else
            {
                sb.Append(Parser.DatabaseObject);
            }

            // Parameters are turned into statement values only when the procedure has any, so args
            // stays null for a procedure without parameters.
            OdbcParameterCollection parms = ((OdbcToadConnection)Connection).ObtainParameters(Parser.Schema, Parser.DatabaseObject);
            object[] args = null;
            if (parms.Count > 0)
            {
                args = ActionManager.StatementParameters(Connection, parms);
            }

            if (args != null && args.Length > 0)
            {
                CommaDelimitedStringCollection arguments = new CommaDelimitedStringCollection();
                foreach (DbParameter parm in args)
                {
                    // String-typed values are unquoted and then quoted again by the scheme, so the
                    // value written into the SQL carries the scheme's quoting exactly once.
                    if (Global.IsDbTypeStringType(parm.DbType))
                    {
                        string parmVal = scheme.Unquote(Connection, parm.Value.ToString(), false);
                        arguments.Add(scheme.Quote(Connection, parmVal, false));
                    }
                    else
                    {
                        arguments.Add((string)parm.Value);
                    }
                }
                // With values a and b the result is "execute name a,b", where string values carry
                // scheme quoting. With no values it is just "execute name".
                sb.Append(" ");
                sb.Append(arguments.ToString());
            }
            return sb.ToString();
        }
	}
}

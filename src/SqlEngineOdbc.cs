/*
 * Builds the database-specific pieces of SQL that the query tools put into statements run over
 * ODBC: date literals, the aggregate and scalar function lists offered to the user, and the
 * qualified table names used in FROM clauses. Each method reads the back-end type from the
 * connection, as OdbcDBType on an OdbcToadConnection or as the ProviderType connect option. It
 * picks a dialect by a case-insensitive test on that string. Types it does not recognise fall back
 * to the base SqlEngine. The class holds no fields, so calls share no state and need no order.
 */
using System;
using System.Collections;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc
{
    /// <summary>
    /// Marked serializable so the engine can travel with objects that are serialized along with it;
    /// it adds no fields that would need handling.
    /// </summary>
    [Serializable]
    public class SqlEngineOdbc : SqlEngine
    {
        /// <summary>
        /// Formats a datetime for display in a widget.
        /// </summary>
        /// <param name="connection">The connection associated with the widget.</param>
        /// <param name="dateTime">The datetime to format.</param>
        /// <returns>The formatted date.</returns>
        public override string FormatDateTime(IConnection connection, DateTime dateTime)
        {
            // A direct cast, so passing any connection that is not an OdbcToadConnection throws
            // InvalidCastException instead of falling through to the default branch.
            OdbcToadConnection cnn = (OdbcToadConnection)connection;
            // The checks run in order and test by substring, so the first listed type whose name
            // appears anywhere in OdbcDBType wins; Oracle is tested before Informix.
            if (cnn.OdbcDBType.IndexOf("Oracle", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                // The "s" pattern gives yyyy-MM-ddTHH:mm:ss; swapping the T for a space yields
                // yyyy-MM-dd HH:mm:ss, which is wrapped in an Oracle to_date call with a matching
                // mask.
                return "to_date('" + dateTime.ToString("s").Replace('T', ' ') + "', 'yyyy/mm/dd hh24:mi:ss')";
            }
            else if (cnn.OdbcDBType.IndexOf("Informix", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                // Same date text as the Oracle branch, but with Informix's percent-style format
                // codes for the to_date call.
                return "to_date('" + dateTime.ToString("s").Replace('T', ' ') + "', '%Y-%m-%d %H:%M:%S')";
            }
            else if (cnn.OdbcDBType.IndexOf("ACCESS", System.StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                     cnn.OdbcDBType.IndexOf("EXCEL", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                string s = dateTime.ToString("s");   //2006-08-30T10:09:45
                s.Replace('T', ' ');
                // Access and Excel get the space-separated date text wrapped in CVDATE, so the
                // conversion happens inside the SQL rather than through a typed literal.
                return "CVDATE('" + dateTime.ToString("s").Replace('T', ' ') + "')";
            }
            else
            {
                // Every other back end gets only the month, day and year as MM-dd-yyyy, with the
                // time of day dropped, quoted as a string by the connection's own scheme.
                return connection.Scheme.Quote(connection, dateTime.ToString("MM-dd-yyyy"), false);
            }
        }

        /// <summary>
        /// Gets a list of aggregate functions supported by this connector.
        /// </summary>
        /// <param name="connection">The connection associated with the widget.</param>
        /// <param name="stringFunctions">True if these functions apply to string columns; False if they apply to numeric columns.</param>
        public override ArrayList AggregateFunctions(Quest.Toad.Db.IConnection connection, bool stringFunctions)
        {
            // A new list is built on each call, so callers may change the result without affecting
            // later calls.
            ArrayList aggregateFunctions = new ArrayList();
            // String columns get only functions that make sense on text; numeric columns add Avg,
            // Stdev and Sum.
            if (stringFunctions)
            {
                // The first entry is the localized "no aggregate" choice, kept first in both lists
                // so it can serve as the default selection.
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "<none>"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Count"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Count(Distinct)"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Max"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Min"));
            }
            else
            {
                // Every entry passes through Global.GetString, so the list holds display text;
                // AggregateFunctionDisplayToSql compares against the same lookups to map it back.
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "<none>"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Avg"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Count"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Count(Distinct)"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Max"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Min"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Stdev"));
                aggregateFunctions.Add(Global.GetString(typeof(SqlEngineOdbc), "Sum"));
            }
            // The numeric list has eight entries and the string list five.
            return aggregateFunctions;
        }

        /// <summary>
        /// Converts an aggregate function from its display format to its SQL form.
        /// </summary>
        /// <param name="connection">The connection associated with the widget.</param>
        /// <param name="function">The function to convert.</param>
        /// <returns>An SQL string of the function.</returns>
        public override string AggregateFunctionDisplayToSql(Quest.Toad.Db.IConnection connection, string function)
        {
            // Compares with the same Global.GetString lookup used to build the list, so a display
            // value taken from AggregateFunctions matches here; only Stdev is handled locally and
            // everything else goes to the base engine.
            if (function == Global.GetString(typeof(SqlEngineOdbc), "Stdev"))
            {
                // Returns a composite format string whose {0} slot is filled with the aggregated
                // expression by the caller.
                return Global.GetString(typeof(SqlEngineOdbc), "STDEV({0})");
            }
            else
                return base.AggregateFunctionDisplayToSql(connection, function);
        }

        /// <summary>
        /// Gets a list of scalar functions supported by this connector.
        /// </summary>
        /// <param name="connection">The connection associated with the widget.</param>
        public override ArrayList ScalarFunctions(IConnection connection)
        {
            // Starts empty; only the Access/Excel branch fills it, while the other branch replaces
            // it entirely.
            ArrayList scalarFunctions = new ArrayList();
            // Unlike FormatDateTime, this uses the ProviderType connect option and requires an
            // exact case-insensitive match rather than a substring.
            if (connection.ConnectOptions.ProviderType.Equals("Access", System.StringComparison.InvariantCultureIgnoreCase) ||
                connection.ConnectOptions.ProviderType.Equals("Excel", System.StringComparison.InvariantCultureIgnoreCase)
                )
            {
                // Each template names its arguments between dollar signs, such as $Fieldname$ or
                // $expression$, for the query builder to substitute.
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Abs($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Asc($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CCur($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CDbl($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Chr($charcode$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CInt($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CLng($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CSng($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CStr($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CVar($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "CVDate($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Date()"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "DateAdd($interval$, $number$, $date$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "DateDiff($interval$, $date1$, $date2$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "DatePart($interval$, $date$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "DateSerial($year$, $month$, $day$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "DateValue($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Day($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Fix($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Format($expression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Hex($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Hour($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "InStr($strexpr1$ , $strexpr2$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Int($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "IsDate($variant$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "IsEmpty($variant$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "IsNull($variant$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "IsNumeric($variant$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "LCase($strexpr$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Left($strexpr$, $n$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Len($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "LTrim($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Mid($stringexpr$, $start$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Minute($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Month($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Now()"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Oct($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Right($stringexpr$ , $n$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "RTrim($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Second($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Sgn($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Space($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Str($number$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "String($number$, $charcode$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Time()"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "TimeSerial($hour$, $minute$, $second$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "TimeValue($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Trim($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "UCase($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Val($Fieldname$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "VarType($variant$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Weekday($dateexpression$)"));
                scalarFunctions.Add(Quest.Toad.Util.Global.GetString(typeof(SqlEngineOdbc), "Year($dateexpression$)"));
            }
            else
            {
                // Non-Access, non-Excel providers get the base engine's list unchanged, with
                // nothing appended.
                scalarFunctions = base.ScalarFunctions(connection);
            }
            // Returns either the fixed Access/Excel list or the base list, never a mix.
            return scalarFunctions;
        }

        /// <summary>
        /// Determines the table name for use in a query.
        /// </summary>
        /// <param name="tableObject">The object to use for generating the table name.</param>
        /// <param name="quotingScheme">The quoting scheme to use; null to use the connection's own handling.</param>
        /// <returns>The table name.</returns>
        public override string BuildTableName(TableObject tableObject, ITrlScheme quotingScheme)
        {
            // The table's tag is expected to hold its tree reference; without one, or when the
            // caller supplies a quoting scheme, the base engine builds the name.
            ITrl trl = tableObject.Tag as ITrl;
            if (trl != null && quotingScheme == null)
            {
                ToadViewTrl viewTrl = trl as ToadViewTrl;
                if (viewTrl != null)
                {
                    // Views return their own quoted name whatever the back-end type, ahead of
                    // every database-specific rule below.
                    return viewTrl.QuotedName;
                }

                // Another direct cast: a tree reference whose connection is not an
                // OdbcToadConnection throws here.
                OdbcToadConnection cnn = (OdbcToadConnection)trl.Connection;
                // The back-end types are tested in order, Netezza then Informix then the
                // DB2/AS/Oracle/PostgreSQL group; any other type falls through to the base engine
                // at the end.
                if (cnn.OdbcDBType.IndexOf("NetezzaSQL", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string table = tableObject.Name;
                    ITrlScheme scheme = trl.Connection.Scheme;
                    ITrlParser parser = trl.Parser;

                    // quotingScheme is always null on this path, so IncludeSchema alone decides
                    // whether the name is qualified.
                    if (this.IncludeSchema(quotingScheme))
                    {
                        // The schema is quoted through the connection's scheme before use; an
                        // empty result leaves the name unqualified.
                        string schema = scheme.GetSqlName(trl.Connection, SqlEngine.SchemaName(trl));

                        if (!String.IsNullOrEmpty(schema))
                        {
                            // The separator is added only when a schema exists, so an empty schema
                            // does not leave a leading dot.
                            schema += ".";
                        }
                        // A single non-empty extra parser value is treated as the database and
                        // placed between schema and table, giving schema.database.table with each
                        // part quoted.
                        if (parser.Extra != null && parser.Extra.Length == 1 && !String.IsNullOrEmpty(parser.Extra[0]))
                        {
                            string database = parser.Extra[0];
                            return schema + scheme.GetSqlName(trl.Connection, database) + "." + scheme.GetSqlName(trl.Connection, table);
                        }
                        else
                            return schema + scheme.GetSqlName(trl.Connection, table);
                    }
                    else
                    {
                        // Without schema qualification the raw table name is returned, without the
                        // quoting the other paths apply.
                        return table;
                    }
                }
                else if (cnn.OdbcDBType.IndexOf("Informix", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    ITrlScheme scheme = trl.Connection.Scheme;
                    ITrlParser parser = trl.Parser;

                    // Unlike the Netezza path, Informix quotes the table name before the schema
                    // decision, so even the unqualified form is quoted.
                    string table = scheme.GetSqlName(trl.Connection, tableObject.Name);

                    if (this.IncludeSchema(quotingScheme))
                    {
                        // The schema comes from SqlEngine.SchemaName unquoted; it is quoted only
                        // when it is replaced by the parser's single extra value.
                        string schema = SqlEngine.SchemaName(trl);
                        if (parser.Extra != null && parser.Extra.Length == 1 && !String.IsNullOrEmpty(parser.Extra[0]))
                        {
                            // A single non-empty extra value takes the place of the schema rather
                            // than being added to it, giving value.table.
                            schema = scheme.GetSqlName(trl.Connection, parser.Extra[0]);
                        }

                        return schema + "." + table;
                    }
                    else
                    {
                        return table;
                    }
                }
                else if (cnn.OdbcDBType.IndexOf("DB2", System.StringComparison.InvariantCultureIgnoreCase) >= 0
                     || cnn.OdbcDBType.IndexOf("AS", System.StringComparison.InvariantCultureIgnoreCase) >= 0
                     || cnn.OdbcDBType.IndexOf("Oracle", System.StringComparison.InvariantCultureIgnoreCase) >= 0
                     || cnn.OdbcDBType.IndexOf("PostgreSQL", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    ITrlScheme scheme = trl.Connection.Scheme;
                    ITrlParser parser = trl.Parser;
                    string table = tableObject.Name;

                    // With qualification both schema and table are quoted and joined with a dot;
                    // without it the table name is returned as stored, unquoted.
                    if (this.IncludeSchema(quotingScheme))
                    {
                        string schema = SqlEngine.SchemaName(trl);
                        table = scheme.GetSqlName(trl.Connection, table);
                        schema = scheme.GetSqlName(trl.Connection, schema);
                        return schema + "." + table;
                    }
                    else
                    {
                        return table;
                    }
                }
            }

            // Reached when there is no tree reference, when a quoting scheme is supplied, or when
            // the back-end type matches none of the branches above.
            return base.BuildTableName(tableObject, quotingScheme);
        }
    }
}

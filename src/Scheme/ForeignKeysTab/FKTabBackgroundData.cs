/*
 * Builds the foreign-key tab data for a table on a background thread. For native ODBC connections
 * it asks the driver for the exported keys of the table named by the location. It then copies
 * their columns and rows into a fresh table. Finally it blanks the caption of each column the
 * definition lists as hidden. Any other connection type gets an empty table with only that
 * hidden-column pass applied.
 */
using System;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Exceptions;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.ForeignKeysTab
{
    internal sealed class FKTabBackgroundData : BasicTabBackgroundData
    {
        public FKTabBackgroundData(BasicTabDefinition definition, string location, IConnection connection, CreateTrlCallback createtrlCallback)
            : base(definition, TrlStrings.CreateNewStringTrl(typeof(FKTabBackgroundData), location, null, null), connection, createtrlCallback)
        {
        }

        protected override object BackgroundData
        {
            get
            {
                //Get key info for the current table.
                FastTable source = new FastTable();
                if (Connection is OdbcToadConnection)
                {
                    NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.OdbcQueryData);
                    var trl = new TableTrl(Location, null, null, Connection);

                    FastTable result;
                    try
                    {
                        // The owner falls back to the parsed schema when the table node has none.
                        // It is cleared entirely for file-based databases, so their lookup passes
                        // no owner.
                        string owner = trl.Owner;
                        if (String.IsNullOrEmpty(owner))
                        {
                            owner = trl.Parser.Schema;
                        }
                        if (((OdbcToadConnection)Connection).IsFileBasedDatabase)
                        {
                            owner = null;
                        }
                        result = conn.GetForeignKeys(owner, trl.Name, OdbcAPI.ForeignKeyType.ExportedKey);
                    }
                    finally
                    {
                        // The borrowed driver connection is given back even when the lookup
                        // throws.
                        Connection.Release(conn);
                    }

                    if (result != null)
                    {
                        if (source.Columns.Count == 0)
                        {
                            foreach (FastColumn col in result.Columns)
                            {
                                source.Columns.Add(col);
                            }
                        }

                        foreach (FastRow row in result.Rows)
                        {
                            source.AddRow(row.ItemArray);
                        }
                    }
                }

                foreach (string name in _definition.HiddenColumns)
                {
                    if (source.Columns.Contains(name))
                    {
                        // Clearing the caption keeps the column and its data in the table. Hidden
                        // names that are not in the result are skipped.
                        source.Columns[name].Caption = null;
                    }
                }

                return source;
            }
        }
    }
}

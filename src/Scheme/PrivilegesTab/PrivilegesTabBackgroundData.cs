/*
 * Fetches the privileges of one table over an ODBC connection as a FastTable and clears the
 * captions of the columns that the tab definition lists as hidden. The base class gets a string
 * TRL for this type, while a separate TableTrl supplies the owner and object name for the query.
 */
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme.TableList;

namespace Quest.Toad.Odbc.Scheme.PrivilegesTab
{
    internal sealed class PrivilegesTabBackgroundData : BasicTabBackgroundData
    {
        private readonly TableTrl _tableTrl;
        public PrivilegesTabBackgroundData(BasicTabDefinition definition, string location, Db.IConnection connection, CreateTrlCallback createtrlCallback) : base(definition, TrlStrings.CreateNewStringTrl(typeof(PrivilegesTabBackgroundData), location, null, null), connection, createtrlCallback)
        {
            // Parses the same location string into the owner and object name that each read of
            // BackgroundData uses.
            _tableTrl = new TableTrl(location, null, null, connection);
        }

        protected override object BackgroundData
        {
            get
            {
                var table = default(FastData.FastTable);
                NativeOdbc.NativeOdbcConnection conn;
                // Other connection types skip the query and return the default value.
                if (Connection is OdbcToadConnection)
                {
                    conn = (NativeOdbc.NativeOdbcConnection)Connection.Db(Db.ConnectionType.Ado);
                    // The finally block hands the native connection back through Release even when
                    // the privileges query throws.
                    try
                    {
                        table = conn.GetTablePrivileges(_tableTrl.Owner, _tableTrl.Parser.DatabaseObject);
                    }
                    finally
                    {
                        Connection.Release(conn);
                    }

                    foreach (string item in _definition.HiddenColumns)
                    {
                        // The check skips hidden names the result lacks, so only existing columns
                        // have their caption set to null.
                        if (table.Columns.Contains(item))
                            table.Columns[item].Caption = null;
                    }
                }
                return table;
            }
        }
    }
}

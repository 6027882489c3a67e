/*
 * Supplies the data for a procedure's columns tab by querying the native ODBC data connection for
 * the columns of the procedure named by the location, then clearing the captions of the
 * definition's hidden columns.
 */
using System.Data.Odbc;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.ProcedureList {
	internal sealed class ProcedureColumnsBackgroundData : BasicTabBackgroundData {
        private readonly ProcedureTrl _procedure;

        public ProcedureColumnsBackgroundData(BasicTabDefinition definition, string location, IConnection connection,
                                              CreateTrlCallback createtrlCallback)
            : base(definition, location, connection, createtrlCallback) {
            // The location is parsed once here, and its schema and object name are the inputs to
            // the column query.
            _procedure = new ProcedureTrl(location, "", "", connection);
        }

		protected override object BackgroundData{
			get{
				FastTable table;
				NativeOdbcConnection cnn = (NativeOdbcConnection)Connection.Db(ConnectionType.Data);
				try{
				    table = cnn.GetProcedureColumns(_procedure.Parser.Schema, _procedure.Parser.DatabaseObject);
				} finally {
					// The connection is handed back even when the query throws.
					Connection.Release(cnn);
				}

                foreach (string hiddenCol in _definition.HiddenColumns) {
                    // Hidden column names that are not in the result are skipped rather than
                    // failing.
                    if (table.Columns.Contains(hiddenCol)) {
                        table.Columns[hiddenCol].Caption = null;
                    }
                }

				return table;
			}
		}
	}
}

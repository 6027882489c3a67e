/*
 * Loads the column list of one database object for a column tab, in place of the base tab's schema
 * query. The catalog, schema and object arguments given to GetColumns depend on whether the
 * connection has owners. Configured hidden columns have their captions cleared, and each row's
 * TYPE_NAME is replaced with a constructed data type.
 */
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Trl;
namespace Quest.Toad.Odbc.Scheme.ColumnTab {
	internal sealed class ColumnTabBackgroundData : BasicTabBackgroundData {
		public ColumnTabBackgroundData(BasicTabDefinition definition, string location, Connection connection) :
			base(definition, TrlStrings.CreateNewStringTrl(typeof(ColumnTabBackgroundData), location), connection) {
		}
		public ColumnTabBackgroundData(BasicTabDefinition definition, string location, IConnection connection,
				CreateTrlCallback createtrlCallback) :
			base(definition, TrlStrings.CreateNewStringTrl(typeof(ColumnTabBackgroundData), location), connection, createtrlCallback) {
		}

	  protected override object BackgroundData {
			get {
				FastTable table;
				NativeOdbcConnection connection = (NativeOdbcConnection)Connection.Db(ConnectionType.Query);
				try {
					// With owners, Parser.Schema goes first and Parser.Extra[0] (or an empty
					// string when Extra is null) second; without owners, null goes first and
					// Parser.Schema second.
					if (connection.HasOwner) {
						string objectSchema = string.Empty;
						if (Parser.Extra != null) {
							objectSchema = Parser.Extra[0];
						}
						table = connection.GetColumns(Parser.Schema, objectSchema, Parser.DatabaseObject);
					} else {
						table = connection.GetColumns(null, Parser.Schema, Parser.DatabaseObject);
					}
				} finally {
					Connection.Release(connection);
				}

				foreach (string columnname in _definition.HiddenColumns) {
					// The table is null-checked here, so a null result is returned as is.
					if (table != null && table.Columns.Contains(columnname)) {
						table.Columns[columnname].Caption = null;
					}	
				}

                // Need to use the construed Type as oppose to just TYPE_NAME
				if (table != null  &&  table.Rows.Count > 0) {
					foreach (FastRow row in table.Rows) {
                        // Overwrites TYPE_NAME in place with the value ContructDatatype builds
                        // from the same row.
                        row["TYPE_NAME"] = ColumnList.ColumnTrl.ContructDatatype(row);
					}
				}

				return table;
			}
		}

	}
}

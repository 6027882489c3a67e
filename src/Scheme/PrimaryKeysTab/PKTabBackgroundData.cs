/*
 * Supplies the primary-key table for the table named by a location. BackgroundData switches the
 * shared read-only native connection to the connection's LastSchema and asks it for the primary
 * keys of the table under the resolved owner. It then clears the captions of the definition's
 * hidden columns.
 */
using System;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.PrimaryKeysTab {
	internal sealed class PKTabBackgroundData : BasicTabBackgroundData
	{
		private readonly TableTrl _tableTrl;

		/// <summary>
		/// The base gets a generated string TRL, while the real table location is kept in _tableTrl
		/// for owner and object lookups.
		/// </summary>
		public PKTabBackgroundData(BasicTabDefinition definition, string location, Db.IConnection connection, CreateTrlCallback createtrlCallback) : base(definition, TrlStrings.CreateNewStringTrl(typeof(PKTabBackgroundData), location, null, null), connection, createtrlCallback) {
			_tableTrl = new TableTrl(location, null, null, connection);
		}

		protected override object BackgroundData {
			get {
				NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(Db.ConnectionType.ReadOnlyShared);
				FastData.FastTable table;

				// The connection is released in finally, so it goes back to the pool even when
				// ChangeDatabase or GetPrimaryKeys throws.
				try {
					conn.ChangeDatabase(Connection.LastSchema);
					// The owner comes from the table's Owner, falls back to the parsed schema, and
					// is dropped entirely for file-based databases.
					string owner = _tableTrl.Owner;
					if (string.IsNullOrEmpty(owner)) {
						owner = _tableTrl.Parser.Schema;
					}
					if (((OdbcToadConnection)Connection).IsFileBasedDatabase) {
						owner = null;
					}
					table = conn.GetPrimaryKeys(owner, _tableTrl.Parser.DatabaseObject);
				} finally {
					Connection.Release(conn);
				}

				// Hidden columns stay in the table with a null Caption. Names the result lacks are
				// skipped.
				foreach (string column in _definition.HiddenColumns) {
					if (table.Columns.Contains(column)) {
						table.Columns[column].Caption = null;
					}
				}

				return table;
			}
		}
	}
}

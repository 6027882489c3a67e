/*
 * Lists the views of a schema as child items. GenerateData fetches view rows from the native ODBC
 * connection, adding system views when the connection options include system tables. GetTrls
 * filters those rows again and builds one ViewTrl per row, marking system views and taking the
 * schema from the row only when the driver reports catalog support. The class also reports a fixed
 * name, description and images, and offers at most one extra column taken from the connection's
 * extra-column name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;
namespace Quest.Toad.Odbc.Scheme.ViewList {
	public sealed class ViewListTrl : OdbcCachedTrl, ITrlHasColumnList, ITrlImages, ITrlExtraColumnsAvailable {

		public ViewListTrl(string trl, IConnection conn)
		: base(TrlStrings.CreateNewStringTrl(typeof(ViewListTrl), trl), conn) {}

		public override TrlCollection GetTrls() {
		    var coll = new TrlCollection();
		    FastTable viewTables = Data as FastTable;
		    var connection = (NativeOdbcConnection)Connection.Db(ConnectionType.Query);
		    bool hasCatalogSupport;
		    try {
		        // The catalog flag is read and the connection released before the rows are walked,
		        // so the query connection is not held during the loop.
		        hasCatalogSupport = connection.HasCatalogSupport;
		    }
		    finally {
		        Connection.Release(connection);
		    }

		    bool includeSystemTables =  ((OdbcConnectMediator)Connection.ConnectOptions).IncludeSystemTables;

		    if (viewTables != null && viewTables.Rows.Count > 0) {
		        foreach (FastRow row in viewTables.Rows) {
		            string schema = string.Empty;
		            string name = row["TABLE_NAME"].ToString();
		            bool isSystemView = SystemViewCheck(row);
		            // System views are kept only when the connection options include system
		            // tables, as in GenerateData.
		            if (includeSystemTables || !isSystemView) {
		                // The schema stays an empty string when catalogs are unsupported or
		                // TABLE_SCHEM is null or empty.
		                if (hasCatalogSupport && row["TABLE_SCHEM"] != null &&
		                    !String.IsNullOrEmpty(row["TABLE_SCHEM"].ToString()))
		                    schema = row["TABLE_SCHEM"].ToString();

		                var viewTrl = new ViewTrl(Location, name, schema, Connection);
		                viewTrl.IsSystemView = isSystemView;
		                coll.Add(viewTrl);
		            }
		        }
		    }
		    return coll;
		}

	      private static bool SystemViewCheck(IFastRow row) {
                      // Exact, case-sensitive match on the TABLE_TYPE text.
                      return row["TABLE_TYPE"].ToString().Equals("SYSTEM VIEW");
              }

		#region ITrl Members

		public override string Description {
			get { return "List of Views"; }
		}

		public override string Name {
			get { return "Views"; }
		}

		#endregion

		#region ITrlImages Members

		public int ImageIndex {
			get { return 115; }
		}


		public int SelectedImageIndex {
			get { return 115; }
		}

		public int StateImageIndex {
			get { return -1; }
		}

		#endregion

		#region BackgroundTrl overrides
		protected override object GenerateData {
			get {
                // Connections of any other type produce no data (null).
                if (Connection is OdbcToadConnection) {
					NativeOdbcConnection cnn = (NativeOdbcConnection) Connection.Db(ConnectionType.Query);
					try {
						var objectSchema = Parser.Schema;

						// For Jet engine connections the schema filter is dropped by passing null.
						if (cnn.IsJetEngineConnection)
							objectSchema = null;
						// With system tables included, both view types are requested in one call.
						return ((OdbcConnectMediator)Connection.ConnectOptions).IncludeSystemTables
                                                        ? cnn.GetTables(objectSchema, NativeOdbcConnection.TableTypes.Views | NativeOdbcConnection.TableTypes.SystemView)
                                                        : cnn.GetTables(objectSchema, NativeOdbcConnection.TableTypes.Views);
					}
					catch (NativeOdbcException e) {
						// Driver errors are rethrown as DatabaseException carrying the connection
						// and the original exception; the finally block still releases the native
						// connection.
						throw new DatabaseException(e.Message, Connection, e);
					}
					finally {
						Connection.Release(cnn);
					}
				}
				return null;
			}
		}
		#endregion

		#region ITrlHasColumnList Members

		public bool HasColumnList {
			get {
				return true;
			}
		}

		#endregion

		#region ITrlExtraColumnsAvailable Members

		/// <summary>
		/// Returns an empty list when the connection has no extra-column name; otherwise one column
		/// titled with the name's display form and the value "1".
		/// </summary>
		public List<TrlExtraColumn> ExtraColumnsAvailable {
			get {
				List<TrlExtraColumn> result = new List<TrlExtraColumn>();

				string extraColumnInfoName = ((OdbcToadConnection)Connection).ExtraColumnInfoName;
				if (!String.IsNullOrEmpty(extraColumnInfoName)) {
					string title = OdbcUtil.ToDisplayName(extraColumnInfoName);
					result.Add(new SimpleExtraColumn(title, "1"));
				}
				return result;
			}
		}

		#endregion
	}
}

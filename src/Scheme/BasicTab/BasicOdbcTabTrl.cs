/*
 * Builds one schema tab for a database object. In the background it asks the ODBC schema
 * connection for a schema collection, blanks the captions of configured hidden columns, and caches
 * the result as a FastTable. Show returns either a property (card) view or a grid view bound to
 * this object; new grids are hooked so their columns are reordered from the tab definition once
 * populated. GetTrls turns each cached row into a child item through the optional callback. The
 * schema collection name is resolved once, in the constructor, from the definition's version for
 * the connection.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Quest.Toad.Dov;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.FastData;

namespace Quest.Toad.Odbc.Scheme.BasicTab {
	public class BasicOdbcTabTrl : BackgroundCachedTrl, ITrlShowExtended, ITrlSchemeDefinition, ITrlList {

		private readonly BasicTabDefinition definition;
		private readonly string schema;
        private readonly CreateTrlCallback createTrlCallback;

		public BasicOdbcTabTrl(BasicTabDefinition definition, string location, IConnection connection) :
			this(definition, location, connection, null) {
		}
		
		public BasicOdbcTabTrl(BasicTabDefinition definition, string location, IConnection connection, 
				CreateTrlCallback createtrlCallback) :
			base(location, connection) {
			this.definition = definition;
			// Resolved once per instance, so a connection whose version changes later keeps the
			// collection name chosen here; BackgroundData passes it as the collection to
			// GetSchema.
			this.schema = definition.Definition.GetVersion(connection).SqlOrSchema;
            this.createTrlCallback = createtrlCallback;

			Name = definition.Name;
		}

		protected override object BackgroundData {
			get {
				// Starts as an empty table so that, if the first GetSchema throws, the Rows.Count
				// check below still works and triggers the retry.
				DataTable table = new DataTable();

				NativeOdbcConnection cnn = (NativeOdbcConnection)Connection.Db(ConnectionType.Schema);
				object syncObject = ((Connection)Connection).SyncObject(cnn);

				// The connection's sync object serializes use of the native connection; the
				// finally block releases the lock and returns the connection even if the retry
				// throws.
				Lock.Acquire(syncObject);
				try {
					try {
						// First attempt puts Parser.Schema in the first restriction slot with null
						// in the second; its exceptions only go to debug output.
						table = cnn.GetSchema(this.schema, new string[] { this.Parser.Schema, null, this.Parser.DatabaseObject });
					}
					catch (Exception exception) {
						Debug.WriteLine(exception.Message);
					}
					if (table.Rows.Count == 0) {
						// The retry moves Parser.Schema to the second restriction slot; an
						// exception here is not caught and leaves the property after the finally
						// block.
						table = cnn.GetSchema(this.schema, new string[] { null, this.Parser.Schema, this.Parser.DatabaseObject });
					}
				}
				finally {
					Lock.Release(syncObject);
					Connection.Release(cnn);
				}

				// Names missing from the returned table are skipped; a null Caption is the marker
				// for a hidden column.
				foreach (string columnname in definition.HiddenColumns) {
					if (table.Columns.Contains(columnname)) {
						table.Columns[columnname].Caption = null;
					}
				}
				return new FastTable(table);
			}
		}

		#region ITrlDefinition
		public BaseTrlDefinition Definition {
			get {
				return definition;
			}
		}
		#endregion

		#region Implementation
		public virtual Control Show(Control previous) {
			if (definition.CardView) {
				BasePropertyViewControl propertyView = BasePropertyViewControl.CheckControl(this, previous);
				propertyView.Trl = this;
				// SimpleExtensible is attached only to a newly created control, not to a reused
				// previous one.
				if (propertyView != previous) {
					new SimpleExtensible(propertyView, Connection);
				}
				return propertyView;
			} else {
				BaseGridViewControl gridView =
					BaseGridViewControl.CheckControl(this, previous, createTrlCallback);

				//We are interseted in the ColumnsPopulated event only for the new grid view control
				if (gridView != previous) {
					// Subscribing only for a new grid keeps a reused grid from getting the handler
					// twice.
					gridView.Grid.ColumnsPopulated += Grid_ColumnsPopulated;
				}
				gridView.Trl = this;
				if (gridView != previous) {
					new SimpleExtensible(gridView, Connection);
				}
				return gridView; 
			}
		}


        /// <summary>
        /// Reorder the columns according to the ColumnOrder saved in the Definition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal static void Grid_ColumnsPopulated(Object sender, EventArgs e) {
            // Walks up the parent chain from the sender and stops at the first
            // BaseGridViewControl, whether or not its item carries a BasicTabDefinition. Grid and
            // card counters are independent: with ColumnOrder [A, X, B], grid columns A and B, and
            // card column B only, the grid gets A=0 and B=1 and the card gets B=0; X is skipped.
            Control control = sender as Control;
            while (control != null) {
                BaseGridViewControl gridview = control as BaseGridViewControl;
                if (gridview != null) {
                    ITrlSchemeDefinition schemeDef = gridview.Trl as ITrlSchemeDefinition;
                    if (schemeDef != null) {
                        BasicTabDefinition tabDefn = schemeDef.Definition as BasicTabDefinition;
                        if (tabDefn != null) {
                            int gridViewIndex = 0;
                            int cardViewIndex = 0;
                            DevExpress.XtraGrid.Columns.GridColumn gridColumn;
                            foreach (string column in tabDefn.ColumnOrder) {
                                gridColumn = gridview.Grid.GridView.Columns.ColumnByFieldName(column);
                                if (gridColumn != null) {
                                    gridColumn.VisibleIndex = gridViewIndex;
                                    gridViewIndex++;
                                }
                                gridColumn = gridview.Grid.CardView.Columns.ColumnByFieldName(column);
                                if (gridColumn != null) {
                                    gridColumn.VisibleIndex = cardViewIndex;
                                    cardViewIndex++;
                                }
                            }

                            if (tabDefn.OnlyShowSpecifiedColumns) {
                                // Unlisted columns are hidden only if at least one listed column
                                // matched in either view, so a ColumnOrder that matches nothing
                                // leaves every column visible.
                                if (gridViewIndex > 0 || cardViewIndex > 0) {
                                    foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn1 in gridview.Grid.GridView.Columns) {
                                        if (!tabDefn.ColumnOrder.Contains(gridColumn1.FieldName)) {
                                            gridColumn1.Visible = false;
                                        }
                                    }
                                    foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn2 in gridview.Grid.CardView.Columns) {
                                        if (!tabDefn.ColumnOrder.Contains(gridColumn2.FieldName)) {
                                            gridColumn2.Visible = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
                control = control.Parent;
            }
        }

		public Control Show() {
			return Show(null);
		}
		#endregion

		#region ITrlList Members
		public TrlCollection GetTrls() {
			TrlCollection trls = new TrlCollection(); 
			// Yields an empty collection when there is no callback or the cached data is not a
			// FastTable; rows for which the callback returns null are left out.
			if (createTrlCallback != null) {
				FastTable table = this.Data as FastTable;
				if (table != null) {
					foreach (FastRow row in table.Rows){
						ITrl trl = createTrlCallback(this, row);
						if (trl != null) {
							trls.Add(trl);
						}
					}
				}
			}
			return trls;
		}    
		#endregion Implementation
	}
}

/*
 * A user control for naming a synonym and choosing its target: first a schema from the ODBC
 * connection's schema list, then a table or view in that schema. RefreshUI fills the schema combo,
 * selects the schema reported by the Trl's parser, lists that schema's tables and views, and
 * preselects the first entry of DataTrls when it is a table or view. Later schema changes by the
 * user rebuild the object list, and edits to the name raise ObjectNameChange. The read-only
 * properties turn the current selections back into names, or into empty strings when nothing is
 * selected.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Quest.Toad.Odbc.Scheme;

namespace Quest.Toad.Odbc.Doe.Synonym
{
    using System.Windows.Forms;
    using Quest.Toad.Odbc.Scheme.SchemaList;
    using Quest.Toad.Trl;
    using Quest.Toad.Controls;
    using Quest.Toad.Util;

    public partial class SynonymObjectPicker : Quest.Toad.Controls.BaseUserControl
    {
        /// <summary>
        /// Key for the ObjectNameChange handler in the inherited Events list; one static instance
        /// so that add, remove and raise all find the same entry.
        /// </summary>
        private static readonly object ObjectNameChangeEvent = new object();
        private ITrl _trl;
        /// <summary>
        /// Set together with _trl by the Trl setter; RefreshUI does nothing unless this is an
        /// OdbcToadConnection.
        /// </summary>
        private Quest.Toad.Db.IConnection _connection;
        /// <summary>
        /// Only the first element is read, by InitDbObjectComboBox, to preselect a table or view.
        /// </summary>
        private TrlCollection _dataTrls;


        public SynonymObjectPicker()
        {
            InitializeComponent();
            // Both combos share the global image list so that each item's ImageIndex, taken from
            // its schema, table or view, resolves to an icon.
            this.dbComboBox.Properties.SmallImages = GlobalImageListManager.ImageList;
            this.dbObjectComboBox.Properties.SmallImages = GlobalImageListManager.ImageList;

        }
        public ITrl Trl
        {
            get { return this._trl; }
            set
            {
                // A null value is ignored, so the previous Trl and connection stay in place and
                // cannot be cleared through this property.
                if (value != null)
                {
                    this._trl = value;
                    this._connection = value.Connection;
                }

            }
        }

        public Quest.Toad.Trl.TrlCollection DataTrls
        {
            get { return _dataTrls; }
            set
            {
                _dataTrls = value;
            }
        }

        public string SynonymName
        {
            get
            {
                // Empty text falls back to a localized "<Untitled>" string, so callers never
                // receive an empty name.
                if (String.IsNullOrEmpty(this.synonymNameEdit.Text))
                    return Global.GetString(typeof(SynonymObjectPicker), "<Untitled>");
                else
                    return this.synonymNameEdit.Text;
            }
        }

        public string TargetSchemaName
        {
            get
            {
                if (this.dbComboBox.SelectedItem != null)
                {
                    // RefreshDatabaseComboBox only adds items whose value is a SchemaTrl, which
                    // this cast relies on.
                    SchemaTrl targetSchemaTrl = (SchemaTrl)((DevExpress.XtraEditors.Controls.ImageComboBoxItem)this.dbComboBox.SelectedItem).Value;
                    return targetSchemaTrl.Name;
                }
                return string.Empty;
            }
        }

        public string TargetDatabaseObjectName
        {
            get
            {
                if (this.dbObjectComboBox.SelectedItem != null)
                {
                    // The object combo mixes TableTrl and ViewTrl values; any other value falls
                    // through to the empty string.
                    if (((DevExpress.XtraEditors.Controls.ImageComboBoxItem)this.dbObjectComboBox.SelectedItem).Value is Quest.Toad.Odbc.Scheme.TableList.TableTrl)
                    {
                        Quest.Toad.Odbc.Scheme.TableList.TableTrl
                            targetTable = (Quest.Toad.Odbc.Scheme.TableList.TableTrl)((DevExpress.XtraEditors.Controls.ImageComboBoxItem)this.dbObjectComboBox.SelectedItem).Value;
                        return targetTable.TableWithOwner;
                    }
                    if (((DevExpress.XtraEditors.Controls.ImageComboBoxItem)this.dbObjectComboBox.SelectedItem).Value is Quest.Toad.Odbc.Scheme.ViewList.ViewTrl)
                    {
                        Quest.Toad.Odbc.Scheme.ViewList.ViewTrl
                            targetView = (Quest.Toad.Odbc.Scheme.ViewList.ViewTrl)((DevExpress.XtraEditors.Controls.ImageComboBoxItem)this.dbObjectComboBox.SelectedItem).Value;
                        return targetView.ViewWithOwner;
                    }
                }
                return string.Empty;
            }
        }

        public void RefreshUI()
        {
            if (this._connection != null && this._connection is OdbcToadConnection)
            {
                // The handler is detached while the lists are rebuilt, so selecting a schema here
                // does not trigger its own rebuild of the object list; the explicit call below
                // does it once, after LocateSchema has chosen the schema. It is reattached at the
                // end.
                this.dbComboBox.SelectedValueChanged -= dbComboBox_SelectedValueChanged;
                // Order matters: schemas must be listed before LocateSchema can match one, and
                // objects must be listed before InitDbObjectComboBox can match one.
                RefreshDatabaseComboBox();
                // If the parser's schema is not in the list, the selection left by
                // RefreshDatabaseComboBox remains.
                LocateSchema(this.Trl.Parser.Schema);
                RefreshDatabaseObjectsComboBox();
                InitDbObjectComboBox();
                this.dbComboBox.SelectedValueChanged += dbComboBox_SelectedValueChanged;
            }
        }

        private void InitDbObjectComboBox()
        {
            // A null or empty collection leaves the default first-object selection made by
            // RefreshDatabaseObjectsComboBox.
            if (this._dataTrls != null && this._dataTrls.Count > 0)
            {
                if (this._dataTrls[0] is Quest.Toad.Odbc.Scheme.TableList.TableTrl)
                {
                    Quest.Toad.Odbc.Scheme.TableList.TableTrl tableTrl = (Quest.Toad.Odbc.Scheme.TableList.TableTrl)this._dataTrls[0];
                    this.LocateDatabaseObject(tableTrl.TableWithOwner);

                }
                if (this._dataTrls[0] is Quest.Toad.Odbc.Scheme.ViewList.ViewTrl)
                {
                    Quest.Toad.Odbc.Scheme.ViewList.ViewTrl viewTrl = (Quest.Toad.Odbc.Scheme.ViewList.ViewTrl)this._dataTrls[0];
                    this.LocateDatabaseObject(viewTrl.ViewWithOwner);
                }
            }
        }

        /// <summary>
        /// Linear search with a case-sensitive invariant-culture comparison; the first match wins,
        /// and no match, or a null argument, leaves the selection unchanged.
        /// </summary>
        public void LocateSchema(string schema)
        {
            if (this.dbComboBox.Properties.Items.Count <= 0)
            {
                return;
            }

            for (int index = 0; index < this.dbComboBox.Properties.Items.Count; index++)
            {
                SchemaTrl schemaTrl = (SchemaTrl)this.dbComboBox.Properties.Items[index].Value;
                if (schemaTrl.Name.Equals(schema, StringComparison.InvariantCulture))
                {
                    this.dbComboBox.SelectedIndex = index;
                    return;
                }

            }
        }

        /// <summary>
        /// Compares against TableWithOwner or ViewWithOwner, the same strings shown as item text.
        /// For items T1, T2 (tables) and V1 (view), passing V1's owner-qualified name selects index
        /// 2.
        /// </summary>
        public void LocateDatabaseObject(string dbObject)
        {
            if (this.dbObjectComboBox.Properties.Items.Count <= 0)
            {
                return;
            }

            for (int index = 0; index < this.dbObjectComboBox.Properties.Items.Count; index++)
            {
                if (this.dbObjectComboBox.Properties.Items[index].Value is Quest.Toad.Odbc.Scheme.TableList.TableTrl)
                {
                    Quest.Toad.Odbc.Scheme.TableList.TableTrl tableTrl = (Quest.Toad.Odbc.Scheme.TableList.TableTrl)this.dbObjectComboBox.Properties.Items[index].Value;
                    if (tableTrl.TableWithOwner.Equals(dbObject, StringComparison.InvariantCulture))
                    {
                        this.dbObjectComboBox.SelectedIndex = index;
                        return;
                    }
                }
                if (this.dbObjectComboBox.Properties.Items[index].Value is Quest.Toad.Odbc.Scheme.ViewList.ViewTrl)
                {
                    Quest.Toad.Odbc.Scheme.ViewList.ViewTrl viewTrl = (Quest.Toad.Odbc.Scheme.ViewList.ViewTrl)this.dbObjectComboBox.Properties.Items[index].Value;
                    if (viewTrl.ViewWithOwner.Equals(dbObject, StringComparison.InvariantCulture))
                    {
                        this.dbObjectComboBox.SelectedIndex = index;
                        return;
                    }
                }
            }
        }

        private void RefreshDatabaseComboBox()
        {
            this.dbComboBox.Properties.Items.Clear();
            // The connection's SchemaTrl is cast to SchemaListTrl; each schema becomes an item
            // with its name as text and the SchemaTrl itself as value.
            SchemaListTrl trl = (SchemaListTrl)((OdbcToadConnection)_connection).SchemaTrl;
            foreach (SchemaTrl sch in trl.GetTrls())
            {

                DevExpress.XtraEditors.Controls.ImageComboBoxItem item =
                    new DevExpress.XtraEditors.Controls.ImageComboBoxItem(
                        sch.Name,
                        sch,
                        sch.ImageIndex);
                this.dbComboBox.Properties.Items.Add(item);
            }
            // Guarantees a selected schema whenever any exist, so RefreshDatabaseObjectsComboBox
            // has something to list.
            if (dbComboBox.Properties.Items.Count > 0 && dbComboBox.SelectedIndex < 0)
            {
                this.dbComboBox.SelectedIndex = 0;
            }

        }

        private void RefreshDatabaseObjectsComboBox()
        {
            this.dbObjectComboBox.Properties.Items.Clear();
            // With no schema selected the object list stays empty after the clear above.
            if (this.dbComboBox.SelectedItem != null)
            {
                SchemaTrl dbTrl = (SchemaTrl)((DevExpress.XtraEditors.Controls.ImageComboBoxItem)this.dbComboBox.SelectedItem).Value;
                // New table and view list objects are built from the schema's ToString() and
                // connection on every call; tables are added first and views after, so every table
                // index precedes every view index.
                Quest.Toad.Odbc.Scheme.TableList.TableListTrl tableListTrl = new Quest.Toad.Odbc.Scheme.TableList.TableListTrl(dbTrl.ToString(), dbTrl.Connection);
                foreach (Quest.Toad.Odbc.Scheme.TableList.TableTrl table in tableListTrl.GetTrls())
                {

                    DevExpress.XtraEditors.Controls.ImageComboBoxItem item =
                        new DevExpress.XtraEditors.Controls.ImageComboBoxItem(
                            table.TableWithOwner,
                            table,
                            table.ImageIndex);
                    this.dbObjectComboBox.Properties.Items.Add(item);
                }

                Quest.Toad.Odbc.Scheme.ViewList.ViewListTrl viewListTrl = new Quest.Toad.Odbc.Scheme.ViewList.ViewListTrl(dbTrl.ToString(), dbTrl.Connection);
                foreach (Quest.Toad.Odbc.Scheme.ViewList.ViewTrl view in viewListTrl.GetTrls())
                {

                    DevExpress.XtraEditors.Controls.ImageComboBoxItem item =
                        new DevExpress.XtraEditors.Controls.ImageComboBoxItem(
                            view.ViewWithOwner,
                            view,
                            view.ImageIndex);
                    this.dbObjectComboBox.Properties.Items.Add(item);
                }

                // Defaults to the first object so TargetDatabaseObjectName returns a name without
                // user input.
                if (this.dbObjectComboBox.Properties.Items.Count > 0 && dbObjectComboBox.SelectedIndex < 0)
                {
                    this.dbObjectComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Handlers are kept in the component's Events list under ObjectNameChangeEvent rather than
        /// in a delegate field.
        /// </summary>
        public event EventHandler ObjectNameChange
        {
            add { Events.AddHandler(ObjectNameChangeEvent, value); }
            remove { Events.RemoveHandler(ObjectNameChangeEvent, value); }
        }
        private void DoObjectNameChanged(object sender, EventArgs e)
        {
            // The handler is looked up at raise time, and the original sender, the name editor, is
            // forwarded instead of this control.
            EventHandler objectNameChanged = (EventHandler)Events[ObjectNameChangeEvent];
            if (objectNameChanged != null)
                objectNameChanged(sender, e);
        }

        private void synonymNameEdit_EditValueChanged(object sender, EventArgs e)
        {
            DoObjectNameChanged(sender, e);
        }

        /// <summary>
        /// Fires only while attached, that is outside RefreshUI; a user change of schema rebuilds
        /// the object list, which resets the object selection to the first item of the new schema.
        /// </summary>
        private void dbComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            this.RefreshDatabaseObjectsComboBox();

        }

    }
}

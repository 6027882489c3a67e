/*
 * Object editor form that builds a CREATE INDEX statement for an ODBC table. It opens on either a
 * table or an existing index. Initialize fills the table field and the column picker from that
 * object, and for an index it also fills the name and non-unique flag. GetScript then reads the
 * name, the uniqueness checkbox and the selected columns back from the controls. Initialize must
 * have set the column control's table before any columns can be chosen.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Doe.Index {
	public sealed class IndexEditForm : Quest.Toad.Doe.BaseDoeForm {

		private IContainer components;

		private Quest.Toad.Doe.Base.DoePageControl _doePageGeneral;
		private Panel _pnlIndexName;
		private Panel _pnlIndexColumns;
		private IndexColumnControl _ctrlIndexColumns;
		private Label _lblTable;
		private Label _lblName;
		private DevExpress.XtraEditors.TextEdit _txtName;
		private DevExpress.XtraEditors.CheckEdit _chkNonUnique;
		private DevExpress.XtraEditors.TextEdit _txtTable;

		public IndexEditForm() {
			InitializeComponent();

			DatabaseType = Quest.Toad.Db.ToadObjectType.IndexKey.ToString();
		}

		/// <summary>
		/// Accepts only table or index objects on this form's own connection, so a null object or
		/// one from another connection is refused.
		/// </summary>
		protected override bool HandleType(ITrl trl) {
			return null != trl
				&& trl.Connection == Connection
				&& (trl is TableTrl || trl is IndexTrl);
		}

		protected override void Initialize() {
			// A table gives no index name, so the name field stays empty; an index supplies its
			// name, its non-unique flag and its owning table.
			TableTrl table = Trl as TableTrl;
			if( null == table ) {
				IndexTrl index = (IndexTrl) Trl;

				table = index.Table;

				_txtName.Text = index.Name;
				_chkNonUnique.Checked = index.NonUnique;
			}
			_txtTable.Text = table.Name;
			_ctrlIndexColumns.Table = table;
		}

		public override ScriptInfo GetScript() {
			ScriptInfo info = new ScriptInfo();
			ITrlScheme scheme = Connection.Scheme;

			bool isAS400 = false;
			// The native connection is borrowed only to read IsAS400, and the finally block
			// releases it even if that property throws.
			NativeOdbcConnection nativeConnection = (NativeOdbcConnection) Connection.Db(ConnectionType.Default);
			try {
				isAS400 = nativeConnection.IsAS400;
			} finally {
				Connection.Release(nativeConnection);
			}

			NotificationInfo notificationInfo = new NotificationInfo(Quest.Toad.Notification.ObjectActivity.Create, Trl);

			TableTrl table = Trl as TableTrl ?? ((IndexTrl) Trl).Table;

			notificationInfo.Append("CREATE ");
			// An unchecked non-unique box means the index is unique.
			if( !_chkNonUnique.Checked ) {
				notificationInfo.Append("UNIQUE ");
			}
			notificationInfo.Append("INDEX ");
			// On AS400 the index name gets the table's schema as an unquoted prefix.
			if( isAS400 ) {
				notificationInfo.Append(table.Parser.Schema);
				notificationInfo.Append(".");
			}
			notificationInfo.Append(_txtName.Text);
			notificationInfo.Append(Environment.NewLine);
			notificationInfo.Append("ON ");
			notificationInfo.Append(scheme.GetObjectName(table, scheme));
			notificationInfo.Append(" (");

			TrlCollection columns = _ctrlIndexColumns.SelectedColumns;

			int i = 0;
			foreach( ColumnTrl column in columns ) {
				notificationInfo.Append(scheme.Quote(Connection, column.Name, true));
				if( column.DescendingInIndex ) {
					notificationInfo.Append(" DESC");
				}
				// The comma goes in only while more columns follow, so columns A, B (descending)
				// and C give "A, B DESC, C"; an empty selection gives "()".
				if( ++i < columns.Count ) {
					notificationInfo.Append(", ");
				}
			}
			notificationInfo.Append(")");
			info.NotificationInfo.Add(notificationInfo);
			return info;
		}

		/// <summary>
		/// Keeps DatabaseObject in step with every edit to the name.
		/// </summary>
		private void Name_TextChanged(object sender, EventArgs e) {
			DatabaseObject = _txtName.Text;
		}

		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if( null != components ) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexEditForm));
			this._doePageGeneral = new Quest.Toad.Doe.Base.DoePageControl();
			this._pnlIndexColumns = new System.Windows.Forms.Panel();
			this._ctrlIndexColumns = new Quest.Toad.Odbc.Doe.Index.IndexColumnControl();
			this._pnlIndexName = new System.Windows.Forms.Panel();
			this._txtTable = new DevExpress.XtraEditors.TextEdit();
			this._chkNonUnique = new DevExpress.XtraEditors.CheckEdit();
			this._txtName = new DevExpress.XtraEditors.TextEdit();
			this._lblTable = new System.Windows.Forms.Label();
			this._lblName = new System.Windows.Forms.Label();
			this._doePageGeneral.SuspendLayout();
			this._pnlIndexColumns.SuspendLayout();
			this._pnlIndexName.SuspendLayout();
			this._txtTable.Properties.BeginInit();
			this._chkNonUnique.Properties.BeginInit();
			this._txtName.Properties.BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _doePageGeneral
			// 
			this._doePageGeneral.Controls.Add(this._pnlIndexColumns);
			this._doePageGeneral.Controls.Add(this._pnlIndexName);
			resources.ApplyResources(this._doePageGeneral, "_doePageGeneral");
			this.helpTopicProvider.SetHelpFile(this._doePageGeneral, "");
			this.helpTopicProvider.SetHelpTopic(this._doePageGeneral, "");
			this._doePageGeneral.ImageIndex = 44;
			this._doePageGeneral.Name = "_doePageGeneral";
			this._doePageGeneral.ShowLabel = true;
			this._doePageGeneral.ShowPage = true;
			this.toolTip.SetSuperTip(this._doePageGeneral, null);
			// 
			// _pnlIndexColumns
			// 
			resources.ApplyResources(this._pnlIndexColumns, "_pnlIndexColumns");
			this._pnlIndexColumns.Controls.Add(this._ctrlIndexColumns);
			this.helpTopicProvider.SetHelpFile(this._pnlIndexColumns, "");
			this.helpTopicProvider.SetHelpTopic(this._pnlIndexColumns, "");
			this._pnlIndexColumns.Name = "_pnlIndexColumns";
			this.toolTip.SetSuperTip(this._pnlIndexColumns, null);
			this._pnlIndexColumns.TabStop = true;
			// 
			// _ctrlIndexColumns
			// 
			resources.ApplyResources(this._ctrlIndexColumns, "_ctrlIndexColumns");
			this.helpTopicProvider.SetHelpFile(this._ctrlIndexColumns, "");
			this.helpTopicProvider.SetHelpTopic(this._ctrlIndexColumns, "");
			this._ctrlIndexColumns.Name = "_ctrlIndexColumns";
			this.toolTip.SetSuperTip(this._ctrlIndexColumns, null);
			this._ctrlIndexColumns.Table = null;
			// 
			// _pnlIndexName
			// 
			resources.ApplyResources(this._pnlIndexName, "_pnlIndexName");
			this._pnlIndexName.Controls.Add(this._txtTable);
			this._pnlIndexName.Controls.Add(this._chkNonUnique);
			this._pnlIndexName.Controls.Add(this._txtName);
			this._pnlIndexName.Controls.Add(this._lblTable);
			this._pnlIndexName.Controls.Add(this._lblName);
			this.helpTopicProvider.SetHelpFile(this._pnlIndexName, "");
			this.helpTopicProvider.SetHelpTopic(this._pnlIndexName, "");
			this._pnlIndexName.Name = "_pnlIndexName";
			this.toolTip.SetSuperTip(this._pnlIndexName, null);
			this._pnlIndexName.TabStop = true;
			// 
			// _txtTable
			// 
			resources.ApplyResources(this._txtTable, "_txtTable");
			this.helpTopicProvider.SetHelpFile(this._txtTable, "");
			this.helpTopicProvider.SetHelpTopic(this._txtTable, "");
			this._txtTable.Name = "_txtTable";
			// 
			// _chkNonUnique
			// 
			this.helpTopicProvider.SetHelpFile(this._chkNonUnique, "");
			this.helpTopicProvider.SetHelpTopic(this._chkNonUnique, "");
			resources.ApplyResources(this._chkNonUnique, "_chkNonUnique");
			this._chkNonUnique.Name = "_chkNonUnique";
			this._chkNonUnique.Properties.Caption = resources.GetString("_chkUnique.Properties.Caption");
			this._chkNonUnique.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
			// 
			// _txtName
			// 
			resources.ApplyResources(this._txtName, "_txtName");
			this.helpTopicProvider.SetHelpFile(this._txtName, "");
			this.helpTopicProvider.SetHelpTopic(this._txtName, "");
			this._txtName.Name = "_txtName";
			this._txtName.TextChanged += new System.EventHandler(this.Name_TextChanged);
			// 
			// _lblTable
			// 
			resources.ApplyResources(this._lblTable, "_lblTable");
			this.helpTopicProvider.SetHelpFile(this._lblTable, "");
			this.helpTopicProvider.SetHelpTopic(this._lblTable, "");
			this._lblTable.Name = "_lblTable";
			this.toolTip.SetSuperTip(this._lblTable, null);
			this._lblTable.TabStop = true;
			// 
			// _lblName
			// 
			resources.ApplyResources(this._lblName, "_lblName");
			this.helpTopicProvider.SetHelpFile(this._lblName, "");
			this.helpTopicProvider.SetHelpTopic(this._lblName, "");
			this._lblName.Name = "_lblName";
			this.toolTip.SetSuperTip(this._lblName, null);
			this._lblName.TabStop = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._doePageGeneral);
			this.helpTopicProvider.SetHelpFile(this, "toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Navigate_Object_Editors.htm");
			this.Name = "IndexEditForm";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
			this._doePageGeneral});
			this.ShowRefresh = false;
			this.ShowSqlPage = true;
			this.toolTip.SetSuperTip(this, null);
			this.Controls.SetChildIndex(this._doePageGeneral, 0);
			this._doePageGeneral.ResumeLayout(false);
			this._pnlIndexColumns.ResumeLayout(false);
			this._pnlIndexName.ResumeLayout(false);
			this._pnlIndexName.PerformLayout();
			this._txtTable.Properties.EndInit();
			this._chkNonUnique.Properties.EndInit();
			this._txtName.Properties.EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}

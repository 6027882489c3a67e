/*
 * Edits a list of data definition items, each holding a definition made of versions, and runs the
 * shown version as a preview. The DataDefinitions setter fills the item combo and calls ShowItem.
 * ShowItem asks the AvailableParameter handler for names, then calls ShowVersions, which sorts the
 * selected definition's versions and passes one to ShowVersion to fill the edits. The version
 * field holds the version on screen, and each edit's change handler writes straight into it unless
 * showing is set. Preview asks the ExecuteParameter handler for values, runs SQL or a schema
 * collection, fills the grid and raises Executed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	/// <summary>
	/// Edits a data definition, or a list of named data definitions, and previews it on the
	/// connection. Each definition is a list of versions: SQL or an ODBC schema collection, the
	/// minimum server version it applies from, its text and the names of its parameters.
	/// </summary>
	public sealed class DataDefinitionControl : BaseUserControl
	{
		public delegate DataDefinitionItem NewItemHandler(object sender, EventArgs e);
		public delegate void SelectedItemChangedHandler(object sender, SelectedItemChangedArgs args);
		public delegate void ExecuteParameterHandler(object sender, ExecuteParameterArgs args);
		public delegate void AvailableParameterHandler(object sender, AvailableParameterArgs args);

		/// <summary>
		/// Carries no data; handlers read SelectedItem from the sender.
		/// </summary>
		public sealed class SelectedItemChangedArgs : EventArgs
		{
		}

		public sealed class ExecuteParameterArgs : EventArgs
		{
			public ExecuteParameterArgs(DataDefinitionItem currentItem)
			{
				CurrentItem = currentItem;
			}

			public DataDefinitionItem CurrentItem { get; private set; }
			/// <summary>
			/// Filled in by the ExecuteParameter handler; when it stays null, Preview passes null
			/// on as the parameters.
			/// </summary>
			public Dictionary<string, object> Parameters { get; set; }
		}

		public sealed class AvailableParameterArgs : EventArgs
		{
			public AvailableParameterArgs(DataDefinitionItem currentItem)
			{
				CurrentItem = currentItem;
			}

			public DataDefinitionItem CurrentItem { get; private set; }
			public string[] Parameters { get; set; }
		}

		public event EventHandler Executed;
		public event ExecuteParameterHandler ExecuteParameter;
		public event AvailableParameterHandler AvailableParameter;
		public event SelectedItemChangedHandler SelectedItemChanged;

		/// <summary>
		/// The list is kept as given, not copied, so adding and removing items changes the caller's
		/// list.
		/// </summary>
		private List<DataDefinitionItem> dataDefinitions = new List<DataDefinitionItem>();
		private readonly List<string> previewColumns = new List<string>();
		/// <summary>
		/// The version the edits show and write to; when it is null, ShowVersion disables every
		/// version edit.
		/// </summary>
		private DataVersion version;
		// Set while the edits are filled from the definition, so that filling them writes nothing back.
		private bool showing;

		private readonly PanelControl itemPanel = new PanelControl();
		private readonly ComboBoxEdit itemEdit = new ComboBoxEdit();
		private readonly SimpleButton addItemButton = new SimpleButton();
		private readonly SimpleButton removeItemButton = new SimpleButton();
		private readonly PanelControl versionPanel = new PanelControl();
		private readonly ComboBoxEdit versionListEdit = new ComboBoxEdit();
		private readonly SimpleButton addVersionButton = new SimpleButton();
		private readonly SimpleButton removeVersionButton = new SimpleButton();
		private readonly SimpleButton previewButton = new SimpleButton();
		private readonly RadioButton sqlTypeEdit = new RadioButton();
		private readonly RadioButton schemaTypeEdit = new RadioButton();
		private readonly TextEdit fromVersionEdit = new TextEdit();
		private readonly CheckEdit setSchemaFirstEdit = new CheckEdit();
		private readonly PanelControl parametersPanel = new PanelControl();
		private readonly TextEdit parametersEdit = new TextEdit();
		private readonly LabelControl availableLabel = new LabelControl();
		private readonly TextEdit textEdit = new TextEdit();
		private readonly DataGridView previewGrid = new DataGridView();
		private readonly LabelControl previewLabel = new LabelControl();

		public DataDefinitionControl()
		{
			AllowOdbc = true;
			AllowParameters = true;

			Bar(itemPanel, 30);
			Add(itemPanel, new LabelControl(), "itemLabel", "Statement:", 4, 8, 80);
			Add(itemPanel, itemEdit, "itemEdit", null, 88, 4, 300);
			Add(itemPanel, addItemButton, "addItemButton", "Add", 396, 3, 70);
			Add(itemPanel, removeItemButton, "removeItemButton", "Remove", 472, 3, 70);
			itemEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

			Bar(versionPanel, 58);
			Add(versionPanel, new LabelControl(), "versionLabel", "Version:", 4, 8, 80);
			Add(versionPanel, versionListEdit, "versionListEdit", null, 88, 4, 150);
			Add(versionPanel, addVersionButton, "addVersionButton", "Add", 246, 3, 70);
			Add(versionPanel, removeVersionButton, "removeVersionButton", "Remove", 322, 3, 70);
			Add(versionPanel, previewButton, "previewButton", "Preview", 472, 3, 70);
			Add(versionPanel, sqlTypeEdit, "sqlTypeEdit", "SQL", 4, 32, 60);
			Add(versionPanel, schemaTypeEdit, "schemaTypeEdit", "ODBC schema", 68, 32, 110);
			Add(versionPanel, new LabelControl(), "minimumVersionLabel", "From version:", 184, 35, 90);
			Add(versionPanel, fromVersionEdit, "fromVersionEdit", null, 276, 32, 80);
			Add(versionPanel, setSchemaFirstEdit, "setSchemaFirstEdit", "Set schema first", 366, 32, 160);
			versionListEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

			Bar(parametersPanel, 28);
			Add(parametersPanel, new LabelControl(), "parametersLabel", "Parameters:", 4, 6, 80);
			Add(parametersPanel, parametersEdit, "parametersEdit", null, 88, 3, 300);
			Add(parametersPanel, availableLabel, "availableLabel", null, 396, 6, 300);

			SplitContainer split = new SplitContainer();
			split.Name = "split";
			split.Dock = DockStyle.Fill;
			split.Orientation = Orientation.Horizontal;
			textEdit.Name = "textEdit";
			textEdit.Multiline = true;
			textEdit.ScrollBars = ScrollBars.Both;
			textEdit.AcceptsReturn = true;
			textEdit.Font = new Font(FontFamily.GenericMonospace, 9);
			textEdit.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(textEdit);
			previewGrid.Name = "previewGrid";
			previewGrid.Dock = DockStyle.Fill;
			previewGrid.ReadOnly = true;
			previewGrid.AllowUserToAddRows = false;
			previewLabel.Name = "previewLabel";
			previewLabel.Dock = DockStyle.Bottom;
			previewLabel.Height = 18;
			split.Panel2.Controls.Add(previewGrid);
			split.Panel2.Controls.Add(previewLabel);

			// Docked controls are laid out from the last added to the first, so itemPanel takes
			// the top, versionPanel and parametersPanel stack beneath it, and the split fills the
			// rest.
			Controls.Add(split);
			Controls.Add(parametersPanel);
			Controls.Add(versionPanel);
			Controls.Add(itemPanel);

			itemEdit.SelectedIndexChanged += itemEdit_SelectedIndexChanged;
			addItemButton.Click += addItemButton_Click;
			removeItemButton.Click += removeItemButton_Click;
			versionListEdit.SelectedIndexChanged += delegate { ShowVersion(versionListEdit.SelectedItem as DataVersion); };
			addVersionButton.Click += addVersionButton_Click;
			removeVersionButton.Click += removeVersionButton_Click;
			previewButton.Click += delegate { Preview(); };
			// Only the SQL button writes the type: picking the schema button unchecks this one,
			// which records Schema, so schemaTypeEdit needs no handler of its own.
			sqlTypeEdit.CheckedChanged += delegate
			{
				if (!showing)
					version.DataType = sqlTypeEdit.Checked ? DataTypeEnum.Sql : DataTypeEnum.Schema;
			};
			// A version that does not parse is refused as the definition's own versions are: it is not taken,
			// and the edit keeps the focus.
			fromVersionEdit.Validating += SchemeDataControl.versionEdit_Validating;
			// This runs on every keystroke, with the same check as Validating. MinimumVersion
			// changes only when the text passes, and the text is trimmed first. Blank text sets it
			// to null.
			fromVersionEdit.TextChanged += delegate
			{
				if (showing)
					return;
				var check = new CancelEventArgs();
				SchemeDataControl.versionEdit_Validating(fromVersionEdit, check);
				if (!check.Cancel)
					version.MinimumVersion = fromVersionEdit.Text.Trim().Length == 0 ? null : new DatabaseVersion(fromVersionEdit.Text.Trim());
			};
			// GetVersion takes the first version that fits, so the list is kept newest first.
			fromVersionEdit.Validated += delegate
			{
				if (version != null)
					ShowVersions(version);
			};
			setSchemaFirstEdit.CheckedChanged += delegate
			{
				if (!showing)
					version.SetSchemaFirst = setSchemaFirstEdit.Checked;
			};
			parametersEdit.TextChanged += delegate
			{
				if (showing)
					return;
				// The names are rebuilt from the whole text each time, so "a, ,b" gives a and b,
				// with empty entries dropped.
				version.Parameters.Clear();
				foreach (string name in parametersEdit.Text.Split(','))
				{
					if (name.Trim().Length > 0)
						version.Parameters.Add(name.Trim());
				}
			};
			textEdit.TextChanged += delegate
			{
				if (!showing)
					version.SqlOrSchema = textEdit.Text;
			};

			// With no definitions yet, this clears the version list and disables the version
			// edits.
			ShowItem();
		}

		/// <summary>
		/// A row of edits on top.
		/// </summary>
		private static void Bar(PanelControl panel, int height)
		{
			panel.Dock = DockStyle.Top;
			panel.Height = height;
			panel.BorderStyle = BorderStyles.NoBorder;
		}

		private static void Add(Control parent, Control control, string name, string text, int x, int y, int width)
		{
			control.Name = name;
			if (text != null)
				control.Text = text;
			// Every control gets the same 22-pixel height; only the position and width vary, and a
			// null text leaves the control's text as it is.
			control.SetBounds(x, y, width, 22);
			parent.Controls.Add(control);
		}

		public bool AllowAdd { get; set; }
		public bool AllowRemove { get; set; }
		public bool AllowOdbc { get; set; }
		public bool AllowParameters { get; set; }
		public bool AllowSetSchema { get; set; }
		public IConnection Connection { get; set; }
		/// <summary>
		/// Called by the Add button; if no handler is set, or the handler returns null, the list
		/// stays as it is.
		/// </summary>
		public NewItemHandler NewItem { get; set; }
		public DataDefinitionItem SelectedItem { get; private set; }

		/// <summary>
		/// The single definition edited, for controls that edit one.
		/// </summary>
		public DataDefinition DataDefinition
		{
			// The version buttons and the version list work on the selected item's definition
			// through this getter.
			get { return SelectedItem != null ? SelectedItem.Definition : null; }
			// Replaces the whole list with a single item, built with empty strings for its other
			// two arguments, which then becomes the selected item.
			set { DataDefinitions = new List<DataDefinitionItem> { new DataDefinitionItem(value, string.Empty, string.Empty) }; }
		}

		public List<DataDefinitionItem> DataDefinitions
		{
			get { return dataDefinitions; }
			set
			{
				// A null list becomes an empty one, and the first item, if there is one, is
				// selected.
				dataDefinitions = value ?? new List<DataDefinitionItem>();
				SelectedItem = dataDefinitions.Count > 0 ? dataDefinitions[0] : null;
				// While showing is set, itemEdit_SelectedIndexChanged ignores the combo being
				// refilled, so setting the list does not raise SelectedItemChanged.
				showing = true;
				itemEdit.Properties.Items.Clear();
				foreach (DataDefinitionItem item in dataDefinitions)
					itemEdit.Properties.Items.Add(item);
				itemEdit.SelectedItem = SelectedItem;
				showing = false;
				ShowItem();
				PerformLayout();
			}
		}

		/// <summary>
		/// The columns of the last preview.
		/// </summary>
		public List<string> PreviewColumns
		{
			get { return previewColumns; }
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			// The Allow settings are set after construction, so they are applied when the control is laid out.
			itemPanel.Visible = AllowAdd || dataDefinitions.Count > 1;
			addItemButton.Visible = AllowAdd;
			removeItemButton.Visible = AllowRemove;
			schemaTypeEdit.Enabled = AllowOdbc;
			parametersPanel.Visible = AllowParameters;
			setSchemaFirstEdit.Visible = AllowSetSchema;
			base.OnLayout(e);
		}

		private void itemEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selecting the item that is already current is ignored, so the same item is not shown
			// twice.
			if (showing || itemEdit.SelectedItem == SelectedItem)
				return;
			SelectedItem = (DataDefinitionItem)itemEdit.SelectedItem;
			ShowItem();
			SelectedItemChanged?.Invoke(this, new SelectedItemChangedArgs());
		}

		private void addItemButton_Click(object sender, EventArgs e)
		{
			DataDefinitionItem item = NewItem != null ? NewItem(this, EventArgs.Empty) : null;
			if (item == null)
				return;
			dataDefinitions.Add(item);
			itemEdit.Properties.Items.Add(item);
			// Selecting the new item goes through itemEdit_SelectedIndexChanged, which shows it
			// and raises SelectedItemChanged.
			itemEdit.SelectedItem = item;
			// Applies the item bar's visibility again, now that the count may be above one.
			PerformLayout();
		}

		private void removeItemButton_Click(object sender, EventArgs e)
		{
			if (SelectedItem == null)
				return;
			dataDefinitions.Remove(SelectedItem);
			// Assigning the same list again rebuilds the combo and selects the first remaining
			// item, or none.
			DataDefinitions = dataDefinitions;
			SelectedItemChanged?.Invoke(this, new SelectedItemChangedArgs());
		}

		private void addVersionButton_Click(object sender, EventArgs e)
		{
			if (DataDefinition == null)
				return;
			DataVersion added = new DataVersion();
			DataDefinition.Versions.Add(added);
			ShowVersions(added);
		}

		private void removeVersionButton_Click(object sender, EventArgs e)
		{
			if (version == null)
				return;
			// The first remaining version, if any, is shown next.
			DataDefinition.Versions.Remove(version);
			ShowVersions(null);
		}

		/// <summary>
		/// Shows the selected item's versions and the parameters its owner offers.
		/// </summary>
		private void ShowItem()
		{
			string[] available = null;
			// Without a selected item or a handler, available stays null and the label is cleared.
			if (SelectedItem != null && AvailableParameter != null)
			{
				AvailableParameterArgs args = new AvailableParameterArgs(SelectedItem);
				AvailableParameter(this, args);
				available = args.Parameters;
			}
			availableLabel.Text = available == null ? string.Empty
				: Global.GetString(typeof(DataDefinitionControl), "Available: {0}", string.Join(", ", available));
			ShowVersions(null);
		}

		/// <summary>
		/// Lists the versions newest first and shows the given one, or the first.
		/// </summary>
		private void ShowVersions(DataVersion selected)
		{
			DataDefinition definition = DataDefinition;
			showing = true;
			versionListEdit.Properties.Items.Clear();
			if (definition != null)
			{
				// Sort reorders the definition's own Versions list, so the new order is kept in
				// the definition as well as in the combo.
				definition.Versions.Sort();
				foreach (DataVersion v in definition.Versions)
					versionListEdit.Properties.Items.Add(v);
				if (selected == null && definition.Versions.Count > 0)
					selected = definition.Versions[0];
			}
			// showing is still set, so ShowVersion ignores the selection change this raises; the
			// call below shows the version once showing is cleared.
			versionListEdit.SelectedItem = selected;
			showing = false;
			addVersionButton.Enabled = definition != null;
			ShowVersion(selected);
		}

		private void ShowVersion(DataVersion shown)
		{
			if (showing)
				return;
			// Filling the edits fires their change handlers; with showing set, they leave version
			// untouched instead of writing the same values back.
			showing = true;
			version = shown;
			bool editable = version != null;
			foreach (Control control in new Control[] { removeVersionButton, previewButton, sqlTypeEdit, schemaTypeEdit, fromVersionEdit, setSchemaFirstEdit, parametersEdit, textEdit })
				control.Enabled = editable;
			// The schema button stays disabled when ODBC schema collections are not allowed, even
			// for a version that can be edited.
			schemaTypeEdit.Enabled = editable && AllowOdbc;
			// Both radio buttons are set explicitly, so with no version neither one is checked.
			sqlTypeEdit.Checked = editable && version.DataType == DataTypeEnum.Sql;
			schemaTypeEdit.Checked = editable && version.DataType == DataTypeEnum.Schema;
			fromVersionEdit.Text = editable && version.MinimumVersion != null ? version.MinimumVersion.ToString() : string.Empty;
			setSchemaFirstEdit.Checked = editable && version.SetSchemaFirst;
			parametersEdit.Text = editable ? string.Join(", ", version.Parameters.ToArray()) : string.Empty;
			textEdit.Text = editable ? version.SqlOrSchema : string.Empty;
			showing = false;
		}

		/// <summary>
		/// Runs the shown version on the connection with the parameter values of the owner (SQL
		/// through the connection's adapter, a schema collection through the driver's catalog
		/// functions) and shows the result; its columns become PreviewColumns.
		/// </summary>
		private void Preview()
		{
			Dictionary<string, object> parameters = null;
			if (ExecuteParameter != null)
			{
				ExecuteParameterArgs args = new ExecuteParameterArgs(SelectedItem);
				ExecuteParameter(this, args);
				parameters = args.Parameters;
			}

			DataTable table;
			try
			{
				// The preview button is enabled only while a version is shown, so version is set
				// here.
				table = version.DataType == DataTypeEnum.Sql ? ExecuteSql(parameters) : ExecuteSchema(parameters);
			}
			catch (Exception exception)
			{
				// On failure the grid is cleared and shows the message; PreviewColumns keeps the
				// columns of the last successful preview, and Executed is not raised.
				previewGrid.DataSource = null;
				previewLabel.Text = exception.Message;
				return;
			}
			previewGrid.DataSource = table;
			previewLabel.Text = Global.GetString(typeof(DataDefinitionControl), "{0} rows", table.Rows.Count);
			// Callers holding PreviewColumns see the new columns, because the same list is cleared
			// and refilled.
			previewColumns.Clear();
			foreach (DataColumn column in table.Columns)
				previewColumns.Add(column.ColumnName);
			Executed?.Invoke(this, EventArgs.Empty);
		}

		private DataTable ExecuteSql(Dictionary<string, object> parameters)
		{
			IDbConnection db = Connection.Db(ConnectionType.Query);
			try
			{
				// The schema is changed on the connection taken from Db only when the version asks
				// for it and the owner supplied a Schema value.
				if (version.SetSchemaFirst && parameters != null && parameters.ContainsKey("Schema"))
					Connection.ChangeSchema(db, (string)parameters["Schema"]);
				FastTable table = new FastTable();
				Connection.Adapter(db, version.SqlOrSchema, version.GetParameters(parameters)).Fill(table);
				return table.GetDataTable(null);
			}
			finally
			{
				// Releasing in finally returns the connection even when the query fails; the
				// exception then reaches Preview's handler.
				Connection.Release(db);
			}
		}

		/// <summary>
		/// The restrictions are the schema and the object, as the browser's schema tabs pass them: the schema
		/// in the first place, and where that finds nothing, in the second.
		/// </summary>
		private DataTable ExecuteSchema(Dictionary<string, object> parameters)
		{
			// A missing Schema or Object value stays null, and a value that is not a string
			// becomes null through the as casts below.
			object schema = null, name = null;
			if (parameters != null)
			{
				parameters.TryGetValue("Schema", out schema);
				parameters.TryGetValue("Object", out name);
			}

			NativeOdbcConnection db = (NativeOdbcConnection)Connection.Db(ConnectionType.Schema);
			try
			{
				DataTable table = null;
				try
				{
					// The first try puts the schema first: schema "dbo" with no object gives
					// ["dbo"]. A failure here is written through Debug.WriteLine, and the second
					// form is tried.
					table = db.GetSchema(version.SqlOrSchema, Restrictions(schema as string, null, name as string));
				}
				catch (Exception exception)
				{
					Debug.WriteLine(exception.Message);
				}
				// An empty or failed result is retried with the schema in second place, e.g.
				// [null, "dbo"]; an exception from this call goes on to Preview.
				if (table == null || table.Rows.Count == 0)
					table = db.GetSchema(version.SqlOrSchema, Restrictions(null, schema as string, name as string));
				return table;
			}
			finally
			{
				Connection.Release(db);
			}
		}

		/// <summary>
		/// The values without the trailing nulls; null when none is left.
		/// </summary>
		private static string[] Restrictions(params string[] values)
		{
			// Only trailing nulls are dropped: ("s", null, "o") keeps its middle null, ("s", null,
			// null) gives ["s"], and three nulls give null rather than an empty array.
			int count = values.Length;
			while (count > 0 && values[count - 1] == null)
				count--;
			return count > 0 ? values.Take(count).ToArray() : null;
		}
	}
}

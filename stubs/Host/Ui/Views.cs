// Stand-in for the host program's data views, SQL editor, diagram and browser controls (Quest.Toad.Dov, .Editor, .Diagramming, .WebBrowser): only what the ODBC plug-in uses.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	public class BaseGridViewControl : UserControl
	{
		private ITrl trl;
		private FastTable rows = new FastTable();

		public BaseGridViewControl()
		{
			Grid = new ToadGridControl();
			Grid.Dock = DockStyle.Fill;
			Controls.Add(Grid);
		}

		public ToadGridControl Grid { get; private set; }

		// The callback that makes the object of a row of the node.
		public CreateTrlCallback CreateTrlCallback { get; private set; }

		// The node shown: its rows go into the grid, which fills its columns and raises ColumnsPopulated.
		public ITrl Trl
		{
			get { return trl; }
			set
			{
				trl = value;
				rows = Rows(value) ?? new FastTable();
				Grid.DataSource = rows.GetDataTable(new DefaultFastConversion());
				Grid.PopulateColumns();
			}
		}

		// The object of the selected row, as the node's callback makes it; none without a callback.
		public ITrl SelectedTrl
		{
			get
			{
				int row = Grid.GridView.FocusedRowHandle;
				return CreateTrlCallback == null || row < 0 || row >= rows.Count ? null : CreateTrlCallback(trl, rows.Rows[row]);
			}
		}

		public static BaseGridViewControl CheckControl(ITrl trl, Control previous, CreateTrlCallback createTrlCallback)
		{
			BaseGridViewControl control = previous as BaseGridViewControl ?? new BaseGridViewControl();
			control.CreateTrlCallback = createTrlCallback;
			return control;
		}

		// The rows of a node: a SQL-backed node's result, else its cached data; null where it has no table.
		public static FastTable Rows(ITrl trl)
		{
			BaseSqlTrl sql = trl as BaseSqlTrl;
			CachedTrl cached = trl as CachedTrl;
			object data = sql != null ? sql.FastTable : cached != null ? cached.Data : null;
			return data as FastTable ?? (data is DataTable ? new FastTable((DataTable)data) : null);
		}
	}

	public class BasePropertyViewControl : UserControl
	{
		private ITrl trl;

		public BasePropertyViewControl()
		{
			Fields = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true, RowHeadersVisible = false };
			Fields.Columns.Add("Field", "Field");
			Fields.Columns.Add("Value", "Value");
			Controls.Add(Fields);
		}

		// The fields of the node's row, one a line: the field's name and its value.
		public DataGridView Fields { get; private set; }

		// The node shown: the fields of its first row.
		public ITrl Trl
		{
			get { return trl; }
			set
			{
				trl = value;
				Fields.Rows.Clear();
				FastTable rows = BaseGridViewControl.Rows(value) ?? new FastTable();
				foreach (FastColumn column in rows.Count == 0 ? new FastColumnCollection() : rows.Columns)
				{
					Fields.Rows.Add(column.ColumnName, rows.Rows[0][column]);
				}
			}
		}

		public static BasePropertyViewControl CheckControl(ITrl trl, Control previous)
		{
			return previous as BasePropertyViewControl ?? new BasePropertyViewControl();
		}
	}

	public class ScriptControl : UserControl
	{
		public ITrl Trl { get; set; }
	}
}

namespace Quest.Toad.Editor
{
	public class EditorDocument
	{
		public bool ReadOnly { get; set; }
	}

	// The text area of an EditorControl.
	public class EditorTextBox : TextBox
	{
		public EditorTextBox()
		{
			Multiline = true;
		}

		public EditorDocument Document { get; } = new EditorDocument();
	}

	public class EditorControl : UserControl
	{
		public EditorControl()
		{
			Editor = new EditorTextBox();
			Editor.Dock = DockStyle.Fill;
			Controls.Add(Editor);
			BarManager.SetPopupContextMenu(Editor, PopupMenu);
		}

		public EditorTextBox Editor { get; private set; }
		public BarManager BarManager { get; } = new BarManager();
		public PopupMenu PopupMenu { get; } = new PopupMenu();
		public bool AutoList { get; set; }
		public IConnection Connection { get; set; }
		public EditorForm EditorForm { get; set; }
		public Encoding Encoding { get; set; }
		public bool HighPerformanceMode { get; set; }
		public string SelectedDatabase { get; set; }

		public bool ReadOnly
		{
			get { return Editor.ReadOnly; }
			set { Editor.ReadOnly = value; }
		}

		public string SelectedText
		{
			get { return Editor.SelectedText; }
		}

		public string SendSql()
		{
			return Editor.SelectionLength > 0 ? Editor.SelectedText : Editor.Text;
		}
	}

	// A SQL editor document: the text, and below it the rows its statement returned.
	public class EditorForm : Form
	{
		private readonly EditorControl editorControl;
		private readonly DataGridView results = new DataGridView();

		// A plain window: the SQL text in an editor control, with its connection.
		public EditorForm()
		{
			editorControl = new EditorControl();
			editorControl.Dock = DockStyle.Fill;
			editorControl.EditorForm = this;
			results.Name = "results";
			results.Dock = DockStyle.Bottom;
			results.Height = 160;
			results.ReadOnly = true;
			Controls.Add(editorControl);
			Controls.Add(results);
			Text = "Editor";
			ClientSize = new System.Drawing.Size(600, 400);
		}

		public IConnection Connection
		{
			get { return editorControl.Connection; }
			set { editorControl.Connection = value; }
		}

		public string SelectedDatabase
		{
			get { return editorControl.SelectedDatabase; }
			set { editorControl.SelectedDatabase = value; }
		}

		public string Sql
		{
			get { return editorControl.Editor.Text; }
		}

		// The rows of the last statement run, and its error when it failed.
		public DataTable Result { get; private set; }
		public Exception Error { get; private set; }

		public void ReceiveSql(string sql)
		{
			editorControl.Editor.Text = sql;
		}

		// Runs the editor's statement on the connection, in the editor's schema when one is chosen.
		public void ExecuteSqlStatement()
		{
			IDbConnection db = Connection.Db(ConnectionType.Default);
			try
			{
				if (!string.IsNullOrEmpty(SelectedDatabase))
					Connection.ChangeSchema(db, SelectedDatabase);
				using (IDbCommand command = db.CreateCommand())
				{
					command.CommandText = editorControl.SendSql();
					using (IDataReader reader = command.ExecuteReader())
					{
						Result = new DataTable();
						Result.Load(reader);
					}
				}
				Error = null;
			}
			catch (Exception e)
			{
				Result = null;
				Error = Quest.Toad.Notification.NotificationManager.Exception(this, e);
			}
			finally
			{
				Connection.Release(db);
			}
			results.DataSource = Result;
		}
	}

	public static class EditorLanguages
	{
		public static IEnumerable<string> GetLexicalPatterns(IConnection connection, string token)
		{
			return new string[0];
		}
	}

	// A statement's bind variables, a row each, as the host's dialog shows them with its connection: the name, the type
	// (offered: the connection's data type names), its other information (size, precision, scale) and the value, which
	// the editor the connection gives for the bind turns into its value. The rows edit copies of the binds (the
	// connection's CloneParameter): OK makes the copies the binds, Cancel leaves the binds as they were.
	public class BindParameterControl : UserControl
	{
		private readonly DataGridView grid = new DataGridView();
		private readonly PersistentRepository repository = new PersistentRepository();
		private readonly Connection connection;
		private IDataParameter[] parameters = new IDataParameter[0];
		private IDataParameter[] copies = new IDataParameter[0];
		private bool filling;

		public BindParameterControl(IConnection connection)
		{
			this.connection = (Connection)connection;
			grid.Name = "variables";
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			grid.RowHeadersVisible = false;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.Columns.Add("Name", "Name");
			var types = new DataGridViewComboBoxColumn { Name = "Type", HeaderText = "Type" };
			types.Items.AddRange(this.connection.GetDataTypeNames());
			grid.Columns.Add(types);
			grid.Columns.Add("Other", "Other Information");
			grid.Columns.Add("Value", "Value");
			grid.Columns[0].ReadOnly = true;
			grid.CellParsing += ParseValue;
			grid.CellValueChanged += ChangeType;
			Controls.Add(grid);
		}

		public object Variables
		{
			get { return parameters; }
			set
			{
				parameters = (IDataParameter[])value;
				copies = parameters.Select(connection.CloneParameter).ToArray();
				filling = true;
				grid.Rows.Clear();
				foreach (IDataParameter copy in copies)
				{
					DataGridViewRow row = grid.Rows[grid.Rows.Add(copy.ParameterName, null, connection.GetOtherInformation(copy), copy.Value)];
					var type = (DataGridViewComboBoxCell)row.Cells["Type"];
					string name = connection.GetDataTypeName(copy);
					if (!type.Items.Contains(name))
						type.Items.Add(name);
					type.Value = name;
				}
				filling = false;
			}
		}

		public IDataParameter[] GetParameters()
		{
			return parameters;
		}

		// OK: the copies, with the values of their rows, become the binds.
		internal void Commit()
		{
			grid.EndEdit();
			for (int i = 0; i < copies.Length; i++)
				copies[i].Value = grid.Rows[i].Cells["Value"].Value ?? "";
			parameters = copies;
		}

		// A value typed is the value of the editor the connection gives for the bind as it is typed now.
		private void ParseValue(object sender, DataGridViewCellParsingEventArgs e)
		{
			string text = e.Value as string;
			RepositoryItem editor = grid.Columns[e.ColumnIndex].Name == "Value" && !string.IsNullOrEmpty(text) ? connection.GetRepositoryItem(copies[e.RowIndex], repository) : null;
			if (editor != null)
			{
				e.Value = editor.ParseEditText(text);
				e.ParsingApplied = true;
			}
		}

		// A type or other information chosen is given to the bind's copy.
		private void ChangeType(object sender, DataGridViewCellEventArgs e)
		{
			if (filling || e.RowIndex < 0 || grid.Columns[e.ColumnIndex].Name == "Value")
				return;
			DataGridViewRow row = grid.Rows[e.RowIndex];
			connection.AssignParameterType(copies[e.RowIndex], row.Cells["Type"].Value as string, row.Cells["Other"].Value as string);
		}
	}

	public class BindVariablesForm : Form
	{
		public BindVariablesForm(IConnection connection)
		{
			ParameterControl = new BindParameterControl(connection);
			ParameterControl.Dock = DockStyle.Fill;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.Click += delegate { ParameterControl.Commit(); };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(ParameterControl);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			Text = "Bind Variables";
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(520, 220);
		}

		public BindParameterControl ParameterControl { get; private set; }
	}
}

namespace Quest.Toad.Diagramming
{
	public class ErDiagramDovControl : UserControl
	{
		public ITrl Trl { get; set; }
	}
}

namespace Quest.Toad.WebBrowser
{
	// Shows the address it is given (the host's help pages are not part of this repository).
	public class BrowserControl : Label
	{
		private string locationUrl;

		public string LocationURL
		{
			get { return locationUrl; }
			set
			{
				locationUrl = value;
				Text = value;
			}
		}
	}

	// Maps the host's toad:// links to a local server whose base URL is taken from the
	// TOAD_LINK_BASE environment variable (http://localhost:8765/ when unset).
	public static class ToadResolver
	{
		public static string ResolveLink(string link)
		{
			const string prefix = "toad://";
			if (link == null || !link.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
			{
				return link;
			}
			string baseUrl = Environment.GetEnvironmentVariable("TOAD_LINK_BASE");
			if (string.IsNullOrEmpty(baseUrl))
			{
				baseUrl = "http://localhost:8765/";
			}
			if (!baseUrl.EndsWith("/"))
			{
				baseUrl += "/";
			}
			return baseUrl + link.Substring(prefix.Length);
		}
	}
}

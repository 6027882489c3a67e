// Stand-in for the host program's object create/drop editor bases (Quest.Toad.Doe, .Doe.Base, .Doe.Components): only what the ODBC plug-in uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using NJFLib.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Doe.Base;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Doe
{
	public class CommandResult
	{
		public CommandResult(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	// Runs a script's statements one by one on the given database connection; a failing
	// statement ends the run with a result carrying its exception, as the host's exception
	// handlers translate it.
	public class ScriptEngine
	{
		public ScriptEngine(IConnection connection, IDbConnection dbConnection)
		{
			Connection = connection;
			DbConnection = dbConnection;
		}

		public IConnection Connection { get; private set; }
		public IDbConnection DbConnection { get; private set; }

		// Tells of each statement run and of its exception when it failed, as the host's output
		// window shows them.
		public static event Action<string, Exception> StatementExecuted;

		public IEnumerable<CommandResult> ExecuteScript(string script)
		{
			if (DbConnection == null)
			{
				yield break;
			}
			foreach (string statement in SplitStatements(script))
			{
				CommandResult result = Run(statement);
				StatementExecuted?.Invoke(statement, result.Exception);
				yield return result;
				if (result.Exception != null)
				{
					yield break;
				}
			}
		}

		private CommandResult Run(string statement)
		{
			try
			{
				using (IDbCommand command = DbConnection.CreateCommand())
				{
					command.CommandText = statement;
					command.ExecuteNonQuery();
				}
				return new CommandResult(null);
			}
			catch (Exception ex)
			{
				return new CommandResult(NotificationManager.Exception(this, ex));
			}
		}

		// Splits on ';' outside quotes; chunks holding only blanks are dropped.
		private static List<string> SplitStatements(string script)
		{
			List<string> statements = new List<string>();
			if (script == null)
			{
				return statements;
			}
			StringBuilder current = new StringBuilder();
			char quote = '\0';
			foreach (char c in script)
			{
				if (quote != '\0')
				{
					if (c == quote)
					{
						quote = '\0';
					}
				}
				else if (c == '\'' || c == '"')
				{
					quote = c;
				}
				else if (c == ';')
				{
					AddStatement(statements, current);
					continue;
				}
				current.Append(c);
			}
			AddStatement(statements, current);
			return statements;
		}

		private static void AddStatement(List<string> statements, StringBuilder current)
		{
			string text = current.ToString().Trim();
			if (text.Length > 0)
			{
				statements.Add(text);
			}
			current.Length = 0;
		}
	}

	public class NotificationInfo
	{
		public NotificationInfo(ObjectActivity activity, ITrl trl)
		{
			Activity = activity;
			Trl = trl;
			Statement = new StringBuilder();
		}

		public ObjectActivity Activity { get; private set; }
		public ITrl Trl { get; private set; }
		public StringBuilder Statement { get; private set; }
		public string AlterStatement { get; set; }
		public string CreateStatement { get; set; }
		public string OriginalSql { get; set; }
		public object Data { get; set; }
		public ITrl[] ExtraTrls { get; set; }

		public int ExtraTrlCount
		{
			get { return ExtraTrls == null ? 0 : ExtraTrls.Length; }
		}

		public void Append(string text)
		{
			Statement.Append(text);
		}
	}

	public class ScriptErrorContext
	{
		public object ExtraContext { get; set; }
	}

	public class ScriptError
	{
		public ScriptError(string title, string description, Control page, Control control, object extraContext)
		{
			Title = title;
			Description = description;
			Page = page;
			Control = control;
			Context = new ScriptErrorContext();
			Context.ExtraContext = extraContext;
		}

		public string Title { get; private set; }
		public string Description { get; private set; }
		public Control Page { get; private set; }
		public Control Control { get; private set; }
		public ScriptErrorContext Context { get; private set; }
	}

	public class ScriptInfo
	{
		public List<ScriptError> Errors { get; } = new List<ScriptError>();
		public List<NotificationInfo> NotificationInfo { get; } = new List<NotificationInfo>();

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (NotificationInfo info in NotificationInfo)
			{
				if (sb.Length > 0)
				{
					sb.Append(Environment.NewLine);
				}
				sb.Append(info.Statement.ToString());
			}
			return sb.ToString();
		}
	}

	public class SelectErrorContextArgs : EventArgs
	{
		public SelectErrorContextArgs(ScriptError error)
		{
			ScriptError = error;
			Context = error.Context;
		}

		public ScriptError ScriptError { get; private set; }
		public ScriptErrorContext Context { get; private set; }
	}

	public delegate void SelectErrorContextHandler(object sender, SelectErrorContextArgs args);

	// The create/alter editor: the pages in tabs under the top panel, with a SQL page showing
	// GetScript's script; OK runs Execute (which by default runs the script on
	// CreateScriptEngine's engine) and closes the form when it succeeds. Errors of a script are
	// listed on the left; selecting one shows its page and raises SelectErrorContext.
	public class BaseDoeForm : Form, ISupportInitialize
	{
		protected HelpTopicProvider helpTopicProvider = new HelpTopicProvider();
		protected ToolTipController toolTip = new ToolTipController();
		protected GlobalImageListManager globalImageListManager = new GlobalImageListManager();

		private readonly TabControl pageTabs = new TabControl();
		private readonly ListBox errorList = new ListBox();
		private readonly TextBox sqlText = new TextBox();
		private readonly TabPage sqlPage = new TabPage("SQL");

		public BaseDoeForm()
		{
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 36;
			Button ok = new Button();
			ok.Text = "OK";
			ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ok.Click += new EventHandler(OkClick);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			buttons.Layout += delegate
			{
				cancel.Location = new Point(buttons.Width - cancel.Width - 8, 6);
				ok.Location = new Point(cancel.Left - ok.Width - 8, 6);
			};
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;

			pageTabs.Name = "pageTabs";
			pageTabs.Dock = DockStyle.Fill;
			pageTabs.SelectedIndexChanged += delegate
			{
				if (pageTabs.SelectedTab == sqlPage)
				{
					sqlText.Text = GetScript().ToString().Replace("\n", Environment.NewLine);
				}
			};
			errorList.Name = "errorList";
			errorList.Dock = DockStyle.Left;
			errorList.Width = 220;
			errorList.Visible = false;
			errorList.SelectedIndexChanged += delegate { ShowError(errorList.SelectedItem as ErrorItem); };
			sqlText.Multiline = true;
			sqlText.ReadOnly = true;
			sqlText.ScrollBars = ScrollBars.Both;
			sqlText.WordWrap = false;
			sqlText.Dock = DockStyle.Fill;
			sqlText.Font = new Font(FontFamily.GenericMonospace, 9);
			sqlPage.Controls.Add(sqlText);
		}

		public event SelectErrorContextHandler SelectErrorContext;

		public IConnection Connection { get; set; }
		public ITrl Trl { get; set; }
		public TrlCollection Trls { get; set; } = new TrlCollection();
		public bool IsCreate { get; set; }
		public bool IsAlter { get; set; }
		public bool IsCreateLike { get; set; }
		public bool CheckedOut { get; set; }
		public string DatabaseObject { get; set; }
		public string DatabaseType { get; set; }
		public List<DoePageControl> Pages { get; } = new List<DoePageControl>();
		public bool ShowRefresh { get; set; }
		public bool ShowSqlPage { get; set; }
		public Control TopPanel { get; set; }

		protected virtual bool HandleType(ITrl trl)
		{
			return trl != null;
		}

		// Whether the editor takes the location (its HandleType); on one it does not take it is not initialized.
		public bool Handles(ITrl trl)
		{
			return HandleType(trl);
		}

		protected virtual void Initialize()
		{
		}

		public virtual ScriptInfo GetScript()
		{
			return new ScriptInfo();
		}

		protected virtual ScriptEngine CreateScriptEngine()
		{
			return new ScriptEngine(Connection, Connection == null ? null : Connection.Db(ConnectionType.Default));
		}

		public virtual bool Execute()
		{
			ScriptInfo script = GetScript();
			if (script == null || !CheckErrors(script))
			{
				return false;
			}
			ScriptEngine engine = CreateScriptEngine();
			foreach (CommandResult result in engine.ExecuteScript(script.ToString()))
			{
				if (result.Exception != null)
				{
					ScriptFailed(engine);
					ConfirmationForm.Show(SystemIcons.Error, result.Exception.Message);
					return false;
				}
			}
			ScriptSuccessfull(engine);
			NotifySuccess();
			return true;
		}

		public bool CheckErrors(ScriptInfo script)
		{
			errorList.Items.Clear();
			foreach (ScriptError error in script.Errors)
			{
				errorList.Items.Add(new ErrorItem(error));
			}
			errorList.Visible = script.Errors.Count > 0;
			if (script.Errors.Count == 0)
			{
				return true;
			}
			errorList.SelectedIndex = 0;
			return false;
		}

		private void ShowError(ErrorItem item)
		{
			if (item == null)
			{
				return;
			}
			foreach (TabPage tab in pageTabs.TabPages)
			{
				if (item.Error.Page != null && tab.Contains(item.Error.Page))
				{
					pageTabs.SelectedTab = tab;
				}
			}
			if (SelectErrorContext != null)
			{
				SelectErrorContext(this, new SelectErrorContextArgs(item.Error));
			}
		}

		private sealed class ErrorItem
		{
			public ErrorItem(ScriptError error)
			{
				Error = error;
			}

			public ScriptError Error { get; private set; }

			public override string ToString()
			{
				return Error.Title + ": " + Error.Description;
			}
		}

		public void ScriptSuccessfull(ScriptEngine engine)
		{
			ReleaseEngine(engine);
		}

		public void ScriptFailed(ScriptEngine engine)
		{
			ReleaseEngine(engine);
		}

		public void NotifySuccess()
		{
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			if (Connection == null && Trl != null)
			{
				Connection = Trl.Connection;
			}
			if (Trl != null && HandleType(Trl))
			{
				Initialize();
			}
			LayoutPages();
			base.OnLoad(e);
		}

		private void LayoutPages()
		{
			if (TopPanel != null)
			{
				TopPanel.Dock = DockStyle.Top;
				Controls.Add(TopPanel);
			}
			foreach (DoePageControl page in Pages)
			{
				TabPage tab = new TabPage(page.Text.Length > 0 ? page.Text : page.Description ?? page.Name);
				page.Dock = DockStyle.Fill;
				tab.Controls.Add(page);
				pageTabs.TabPages.Add(tab);
			}
			if (ShowSqlPage)
			{
				pageTabs.TabPages.Add(sqlPage);
			}
			Controls.Add(errorList);
			Controls.Add(pageTabs);
			pageTabs.BringToFront();
		}

		private void ReleaseEngine(ScriptEngine engine)
		{
			if (engine != null && engine.DbConnection != null && engine.Connection != null)
			{
				engine.Connection.Release(engine.DbConnection);
			}
		}

		// An error that Execute lets through is shown, and the form stays open.
		private void OkClick(object sender, EventArgs e)
		{
			try
			{
				if (!Execute())
				{
					return;
				}
			}
			catch (Exception ex)
			{
				ConfirmationForm.Show(SystemIcons.Error, ex.Message);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	// One object in the drop list.
	public class DropListItem
	{
		public DropListItem(ITrl trl)
		{
			Trl = trl;
			ITrlDropOption options = trl as ITrlDropOption;
			Options = options == null ? null : options.DropOptions;
		}

		public ITrl Trl { get; private set; }

		// The drop options the user edits for this object.
		public object Options { get; private set; }

		public override string ToString()
		{
			return Trl == null ? string.Empty : Trl.Description;
		}
	}

	public class DoeImageListBox : ListBox, ISupportInitialize
	{
		public new ListBoxItemCollection Items
		{
			get { return new ListBoxItemCollection(base.Items); }
		}

		public int ItemCount
		{
			get { return base.Items.Count; }
		}

		internal void AddItem(object item)
		{
			base.Items.Add(item);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class DoeTabHeaderOptions
	{
		public bool UseBorderColor { get; set; }
	}

	public class DoeTabHeaderAppearance
	{
		public Color BorderColor { get; set; }
		public DoeTabHeaderOptions Options { get; } = new DoeTabHeaderOptions();
	}

	public class DoeTabPageAppearance
	{
		public DoeTabHeaderAppearance Header { get; } = new DoeTabHeaderAppearance();
	}

	public class DoeLookAndFeel
	{
		public LookAndFeelStyle Style { get; set; }
		public bool UseDefaultLookAndFeel { get; set; }
	}

	public class DoeTabControl : TabControl, ISupportInitialize
	{
		public DoeTabPageAppearance AppearancePage { get; } = new DoeTabPageAppearance();
		public DoeLookAndFeel LookAndFeel { get; } = new DoeLookAndFeel();

		public TabPage SelectedTabPage
		{
			get { return SelectedTab; }
			set { SelectedTab = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	// The drop editor: one DropListItem per object in Trls, each dropped with the SQL its
	// node gives for its drop options; the options of the selected object are edited in the
	// property grid.
	public class DropEditForm : BaseDoeForm
	{
		protected DoePageControl doePageControl;
		protected DoeImageListBox imageListBoxControl;
		protected Label pageLabel;
		protected CollapsibleSplitter collapsibleSplitter;
		protected DoeTabControl tabControlExtra;
		protected TabPage tabOptions;
		protected TabPage tabImpact;
		protected LivePropertyGrid propertyGrid;

		public DropEditForm()
		{
			doePageControl = new DoePageControl();
			imageListBoxControl = new DoeImageListBox();
			pageLabel = new Label();
			collapsibleSplitter = new CollapsibleSplitter();
			tabControlExtra = new DoeTabControl();
			tabOptions = new TabPage();
			tabImpact = new TabPage();
			propertyGrid = new LivePropertyGrid();

			doePageControl.Name = "doePageControl";
			imageListBoxControl.Name = "imageListBoxControl";
			propertyGrid.Name = "propertyGrid";
			doePageControl.Dock = DockStyle.Fill;
			imageListBoxControl.Dock = DockStyle.Left;
			collapsibleSplitter.Dock = DockStyle.Left;
			collapsibleSplitter.ControlToHide = imageListBoxControl;
			tabControlExtra.Dock = DockStyle.Fill;
			propertyGrid.Dock = DockStyle.Fill;
			pageLabel.Dock = DockStyle.Top;
			tabOptions.Controls.Add(propertyGrid);
			tabControlExtra.TabPages.Add(tabOptions);
			tabControlExtra.TabPages.Add(tabImpact);
			doePageControl.Controls.Add(tabControlExtra);
			doePageControl.Controls.Add(collapsibleSplitter);
			doePageControl.Controls.Add(imageListBoxControl);
			doePageControl.Controls.Add(pageLabel);
			Controls.Add(doePageControl);
			doePageControl.BringToFront();
			Pages.Add(doePageControl);
			tabImpact.Text = "Impact";
			imageListBoxControl.SelectedIndexChanged += delegate
			{
				DropListItem item = imageListBoxControl.SelectedItem as DropListItem;
				propertyGrid.SelectedObject = item == null ? null : item.Options;
			};
		}

		public static bool CheckScriptEmpty(string script)
		{
			return script == null || script.Trim().Length == 0;
		}

		protected override void Initialize()
		{
			((ListBox)imageListBoxControl).Items.Clear();
			if (Trls != null)
			{
				foreach (ITrl trl in Trls)
				{
					imageListBoxControl.AddItem(new DropListItem(trl));
				}
			}
			else if (Trl != null)
			{
				imageListBoxControl.AddItem(new DropListItem(Trl));
			}
			if (imageListBoxControl.ItemCount > 0)
			{
				imageListBoxControl.SelectedIndex = 0;
			}
		}

		public override ScriptInfo GetScript()
		{
			ScriptInfo info = new ScriptInfo();
			foreach (DropListItem item in imageListBoxControl.Items)
			{
				NotificationInfo notification = new NotificationInfo(ObjectActivity.Drop, item.Trl);
				ITrlDrop drop = item.Trl as ITrlDrop;
				if (drop != null)
				{
					notification.Append(drop.GetDropSql(item.Options));
					notification.ExtraTrls = drop.GetDropExtraTrls(item.Options);
				}
				info.NotificationInfo.Add(notification);
			}
			return info;
		}
	}
}

namespace Quest.Toad.Doe.Base
{
	public class DoePageControl : UserControl
	{
		public string Description { get; set; }
		public int ImageIndex { get; set; }
		public bool ShowLabel { get; set; }
		public bool ShowPage { get; set; }
	}
}

namespace Quest.Toad.Doe.Components
{
	// The same editor base, reachable from files that import only this namespace.
	public class BaseDoeForm : Quest.Toad.Doe.BaseDoeForm
	{
	}

	// The object's name and schema; the schema box lists the connection's schemas.
	public class NameSchemaControl : UserControl
	{
		private readonly Label nameLabel = new Label();
		private readonly TextBox nameBox = new TextBox();
		private readonly Label schemaLabel = new Label();
		private readonly ComboBox schemaBox = new ComboBox();
		private ITrl trl;
		private string objectName = "";

		public NameSchemaControl()
		{
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			nameLabel.TextAlign = ContentAlignment.MiddleLeft;
			schemaLabel.TextAlign = ContentAlignment.MiddleLeft;
			nameBox.Dock = DockStyle.Fill;
			schemaBox.Dock = DockStyle.Fill;
			layout.Controls.Add(schemaLabel, 0, 0);
			layout.Controls.Add(schemaBox, 1, 0);
			layout.Controls.Add(nameLabel, 0, 1);
			layout.Controls.Add(nameBox, 1, 1);
			Controls.Add(layout);
			nameBox.TextChanged += delegate
			{
				string previous = objectName;
				objectName = nameBox.Text;
				DatabaseObjectChanged?.Invoke(this, new ChangingEventArgs(previous, objectName));
			};
		}

		public event ChangingEventHandler DatabaseObjectChanged;

		public Control NameControl
		{
			get { return nameBox; }
		}

		public ComboBox SchemaControl
		{
			get { return schemaBox; }
		}

		public string NameLabel
		{
			get { return nameLabel.Text; }
			set { nameLabel.Text = value; }
		}

		public string SchemaLabel
		{
			get { return schemaLabel.Text; }
			set { schemaLabel.Text = value; }
		}

		public string ObjectName
		{
			get { return nameBox.Text; }
			set { nameBox.Text = value; }
		}

		// A schema the list lacks is added to it; with no schema the first one listed is chosen.
		public string ObjectSchema
		{
			get { return schemaBox.Text; }
			set
			{
				if (!string.IsNullOrEmpty(value) && !schemaBox.Items.Contains(value))
				{
					schemaBox.Items.Add(value);
				}
				if (string.IsNullOrEmpty(value) && schemaBox.Items.Count > 0)
				{
					schemaBox.SelectedIndex = 0;
					return;
				}
				schemaBox.SelectedItem = value;
				schemaBox.Text = value;
			}
		}

		public bool ShowName
		{
			get { return nameBox.Visible; }
			set { nameBox.Visible = nameLabel.Visible = value; }
		}

		public bool ShowSchema
		{
			get { return schemaBox.Visible; }
			set { schemaBox.Visible = schemaLabel.Visible = value; }
		}

		public ITrl Trl
		{
			get { return trl; }
			set
			{
				trl = value;
				if (trl != null && trl.Parser != null)
				{
					schemaBox.Items.Clear();
					ITrlList schemas = trl.Connection == null ? null : trl.Connection.SchemaTrl as ITrlList;
					if (schemas != null)
					{
						foreach (ITrl schema in schemas.GetTrls())
						{
							schemaBox.Items.Add(schema.Name);
						}
					}
					ObjectSchema = trl.Parser.Schema;
					ObjectName = trl.Parser.DatabaseObject;
				}
			}
		}
	}
}

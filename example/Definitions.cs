// The browser-definition verbs: "definitions" opens the plug-in's definition editor on the connection, as the
// host's menu does; "check-definitions" checks the definitions server for a definition of the connection's DBMS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Odbc;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.Editor;
using Quest.Toad.TreeList;

namespace Example
{
	public static partial class Program
	{
		/// <summary>
		/// Without arguments a person edits and closes the editor. With arguments it is driven without
		/// one: the first selects a type or a tab by its ids (TABLE, TABLE/COLUMNS; "" the definition's
		/// own settings), each further name=value sets a control of the editor (a check box or option
		/// takes true or false) and a name alone presses a button or bar item, answering the question it
		/// asks with the choice=entry that follows it (else with the entry offered first), and OK is pressed.
		/// </summary>
		private static int Definitions(OdbcToadConnection connection, string[] args)
		{
			Dictionary<string, DateTime> before = Definitions();
			using (var editor = new SchemeEditorForm(connection))
			{
				if (args.Length == 0)
				{
					editor.ShowDialog();
				}
				else
				{
					editor.Show();
					Select(editor, args[0]);
					for (int i = 1; i < args.Length; i++)
					{
						string choice = i + 1 < args.Length && args[i + 1].StartsWith(Choice) ? args[i + 1].Substring(Choice.Length) : null;
						if (args[i].StartsWith(Choice))
							continue;
						if (args[i].Contains("="))
							Set(editor, args[i]);
						else
							Answer(choice, () => Press(editor, args[i]));
					}
					Press(editor, "okButton");
				}
				if (editor.DialogResult != DialogResult.OK)
				{
					Console.WriteLine("Not saved");
					return 0;
				}
			}
			Console.WriteLine("Saved " + Saved(before));
			return 0;
		}

		private const string Choice = "choice=";

		/// <summary>
		/// The definition files of the user folder with the times they were written.
		/// </summary>
		private static Dictionary<string, DateTime> Definitions()
		{
			return new DirectoryInfo(SchemeDefinition.DefinitionDirectory).GetFiles("*.tsd").ToDictionary(f => f.FullName, f => f.LastWriteTimeUtc);
		}

		/// <summary>
		/// The definition file written since the files were listed; null if none was.
		/// </summary>
		private static string Saved(Dictionary<string, DateTime> before)
		{
			DateTime written;
			return Definitions().Where(f => !before.TryGetValue(f.Key, out written) || written != f.Value).Select(f => f.Key).FirstOrDefault();
		}

		/// <summary>
		/// Runs ask and answers the question it asks in the host's question box as a person would: picks
		/// the entry of the box's list shown as choice (null: the one offered first) and presses OK.
		/// </summary>
		public static void Answer(string choice, Action ask)
		{
			string offered = null;
			Timer timer = WhenOpen<Form>(box =>
			{
				var list = All(box).OfType<ComboBox>().First();
				List<string> entries = list.Items.Cast<object>().Select(item => item.ToString()).ToList();
				if (choice != null)
					list.SelectedIndex = entries.IndexOf(choice);
				if (list.SelectedIndex >= 0)
				{
					box.AcceptButton.PerformClick();
					return;
				}
				offered = string.Join(", ", entries);
				box.CancelButton.PerformClick();
			});
			try
			{
				ask();
			}
			finally
			{
				timer.Dispose();
			}
			if (offered != null)
				throw new ArgumentException("The question offers no " + choice + "; it offers: " + offered);
		}

		/// <summary>
		/// Selects the editor's node of a type or a tab, given as TYPE or TYPE/TAB ids.
		/// </summary>
		public static void Select(Form editor, string ids)
		{
			TreeNodeCollection nodes = ((TreeView)Find(editor, "treeList")).Nodes;
			TreeNode found = nodes[0];
			foreach (string id in ids.Length == 0 ? new string[0] : ids.Split('/'))
			{
				found = nodes.Cast<TreeNode>().First(n => n.Tag is BaseTrlDefinition && ((BaseTrlDefinition)n.Tag).Id == id);
				nodes = found.Nodes;
			}
			found.TreeView.SelectedNode = found;
		}

		/// <summary>
		/// Sets the editor's control or bar list name=value; name/row/column=value types into the cell of a tree
		/// list (the row by its first cell, the column by its field name).
		/// </summary>
		public static void Set(Form editor, string setting)
		{
			int split = setting.IndexOf('=');
			string value = setting.Substring(split + 1);
			var list = Tool(editor, setting.Substring(0, split)) as ToolStripComboBox;
			if (list != null)
			{
				List<string> entries = list.Items.Cast<object>().Select(item => item.ToString()).ToList();
				if (!entries.Contains(value))
					throw new ArgumentException("The list " + list.Name + " offers no " + value + "; it offers: " + string.Join(", ", entries));
				list.SelectedIndex = entries.IndexOf(value);
				return;
			}
			string[] name = setting.Substring(0, split).Split('/');
			Control control = Find(editor, name[0]);
			if (name.Length == 3)
			{
				TreeListColumn column = ((ToadTreeList)control).Columns.First(c => c.FieldName == name[2]);
				TreeListNode row = ((ToadTreeList)control).Nodes.Cast<TreeListNode>().First(n => n.Text == name[1]);
				row[column] = column.ColumnEdit is RepositoryItemCheckEdit ? bool.Parse(value) : value;
			}
			else if (control is CheckBox)
				((CheckBox)control).Checked = bool.Parse(value);
			else if (control is RadioButton)
				((RadioButton)control).Checked = bool.Parse(value);
			else
				control.Text = value;
		}

		/// <summary>
		/// Presses the editor's button or bar item of that name.
		/// </summary>
		public static void Press(Form editor, string name)
		{
			ToolStripItem item = Tool(editor, name);
			if (item != null)
			{
				item.PerformClick();
				return;
			}
			Control button = Find(editor, name);
			// A person cannot leave an edit whose value it refuses, so cannot press a button then.
			if (!editor.ValidateChildren())
				throw new ArgumentException("The editor refuses a value it was given, so " + name + " cannot be pressed");
			// A button on a page of a tab control is pressed with its page shown.
			for (Control page = button.Parent; page != null; page = page.Parent)
			{
				if (page is TabPage)
					((TabControl)page.Parent).SelectedTab = (TabPage)page;
			}
			((IButtonControl)button).PerformClick();
		}

		private static ToolStripItem Tool(Form editor, string name)
		{
			return All(editor).OfType<ToolStrip>().SelectMany(strip => strip.Items.Find(name, false)).FirstOrDefault();
		}

		private static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(All(control)));
		}

		/// <summary>
		/// The editor's control of that name.
		/// </summary>
		public static Control Find(Form editor, string name)
		{
			Control[] found = editor.Controls.Find(name, true);
			if (found.Length == 0)
				throw new ArgumentException("The editor shows no control " + name);
			return found[0];
		}

		/// <summary>
		/// Runs the online check, the definition picked by the name the list shows, or by a person without
		/// one; the definition it saves, if any, is loaded to show what it is.
		/// </summary>
		private static int CheckDefinitions(OdbcToadConnection connection, string[] args)
		{
			Dictionary<string, DateTime> before = Definitions();
			if (args.Length > 0)
				Answer(args[0], () => SchemeDefinition.CheckDefinitionOnline(connection));
			else
				SchemeDefinition.CheckDefinitionOnline(connection);
			string file = Saved(before);
			if (file == null)
			{
				Console.WriteLine("No definition saved");
				return 0;
			}
			var saved = new SchemeDefinition(file);
			Console.WriteLine("Saved " + file + ": " + saved.Type + " " + saved.SchemeVersion + " by " + saved.Author + ", " + saved.Types.Count + " object types");
			return 0;
		}
	}
}

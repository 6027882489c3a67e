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
		/// takes true or false) and a name alone presses a button or bar item, and OK is pressed.
		/// </summary>
		private static int Definitions(OdbcToadConnection connection, string[] args)
		{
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
					foreach (string step in args.Skip(1))
					{
						if (step.Contains("="))
							Set(editor, step);
						else
							Press(editor, step);
					}
					Press(editor, "okButton");
				}
				if (editor.DialogResult != DialogResult.OK)
				{
					Console.WriteLine("Not saved");
					return 0;
				}
			}
			Console.WriteLine("Saved " + Path.Combine(SchemeDefinition.DefinitionDirectory, connection.OdbcDBType + ".tsd"));
			return 0;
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
		/// Sets the editor's control name=value; name/row/column=value types into the cell of a tree list
		/// (the row by its first cell, the column by its field name).
		/// </summary>
		public static void Set(Form editor, string setting)
		{
			int split = setting.IndexOf('=');
			string[] name = setting.Substring(0, split).Split('/');
			Control control = Find(editor, name[0]);
			string value = setting.Substring(split + 1);
			if (name.Length == 3)
			{
				TreeListColumn column = ((ToadTreeList)control).Columns.First(c => c.FieldName == name[2]);
				TreeListNode row = ((ToadTreeList)control).Nodes.Cast<TreeListNode>().First(n => n.Text == name[1]);
				row[column] = column.ColumnEdit is RepositoryItemCheckEdit ? (object)bool.Parse(value) : value;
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
			ToolStripItem item = All(editor).OfType<ToolStrip>().SelectMany(strip => strip.Items.Find(name, false)).FirstOrDefault();
			if (item != null)
			{
				item.PerformClick();
				return;
			}
			Control button = Find(editor, name);
			// A button on a page of a tab control is pressed with its page shown.
			for (Control page = button.Parent; page != null; page = page.Parent)
			{
				if (page is TabPage)
					((TabControl)page.Parent).SelectedTab = (TabPage)page;
			}
			((IButtonControl)button).PerformClick();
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
		/// Runs the online check; the definition it saves, if any, is loaded to show what it is.
		/// </summary>
		private static int CheckDefinitions(OdbcToadConnection connection)
		{
			string file = Path.Combine(SchemeDefinition.DefinitionDirectory, connection.OdbcDBType + ".tsd");
			string before = File.Exists(file) ? File.ReadAllText(file) : null;
			SchemeDefinition.CheckDefinitionOnline(connection);
			if (!File.Exists(file) || File.ReadAllText(file) == before)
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

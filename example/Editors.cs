// The object editor verbs: each opens the plug-in's form modal on the connection, as the host does.
// Further arguments are what a user types into the form, in order; a last argument "ok" presses
// OK, so that a verb runs without a person. The verbs print the script, each statement run and
// the result. See README.md for the inputs of each form.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Components;
using BaseDoeForm = Quest.Toad.Doe.BaseDoeForm;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Grid;
using Quest.Toad.Odbc;
using Quest.Toad.Odbc.Doe;
using Quest.Toad.Odbc.Doe.Index;
using Quest.Toad.Odbc.Doe.Synonym;
using Quest.Toad.Odbc.Doe.Table;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Example
{
	public static partial class Program
	{
		/// <summary>
		/// edit table|index|synonym &lt;location&gt; [like] [input...] [ok]
		/// </summary>
		public static int Edit(OdbcToadConnection connection, string[] args)
		{
			ITrl trl = Resolve(connection, args[1]);
			List<string> inputs = args.Skip(2).ToList();
			BaseDoeForm form;
			Action<BaseDoeForm, string> type;
			switch (args[0])
			{
				case "table":
					form = new TableEditForm();
					form.IsCreateLike = inputs.FirstOrDefault() == "like";
					if (form.IsCreateLike)
						inputs.RemoveAt(0);
					type = TypeIntoTable(form.IsCreateLike);
					break;
				case "index":
					form = new IndexEditForm();
					type = TypeIntoIndex();
					break;
				case "synonym":
					form = new CreateSynonymForm();
					type = TypeIntoSynonym;
					break;
				default:
					Console.Error.WriteLine("edit table|index|synonym <location> [input...] [ok]");
					return 2;
			}
			form.IsCreate = true;
			return Open(form, connection, trl, new TrlCollection(), inputs, type);
		}

		/// <summary>
		/// drop &lt;location&gt;... [Label=value...] [ok]: the options typed after a location are its own.
		/// </summary>
		public static int Drop(OdbcToadConnection connection, string[] args)
		{
			var trls = new TrlCollection();
			trls.AddRange(args.Where(a => a != "ok" && !a.Contains("=")).Select(a => Resolve(connection, a)));
			var form = new OdbcDropEditForm();
			return Open(form, connection, trls[0], trls, args.ToList(), (f, input) =>
			{
				var list = (ListBox)f.Controls.Find("imageListBoxControl", true)[0];
				if (input.Contains("="))
					Find<LivePropertyGrid>(f, "propertyGrid").SetValue(Left(input), Right(input));
				else
					list.SelectedIndex = trls.IndexOf(trls.First(t => t.Location == Resolve(connection, input).Location));
			});
		}

		/// <summary>
		/// execute &lt;procedure location&gt; [value...] [ok]: the values are typed into the bind variables
		/// dialog, in order; its rows are printed as it closes. The editor the action opens is printed, and
		/// without ok shown until it is closed.
		/// </summary>
		public static int Execute(OdbcToadConnection connection, string[] args)
		{
			var item = new BarButtonItem { Name = "executeprocedure" };
			new UIActionEntry(item, new UIInvocationPoint(connection, new[] { Resolve(connection, args[0]) }));
			List<string> values = args.Skip(1).ToList();
			bool pressOk = values.LastOrDefault() == "ok";
			if (pressOk)
				values.RemoveAt(values.Count - 1);
			Timer timer = WhenOpen<BindVariablesForm>(dialog =>
			{
				var grid = Find<DataGridView>(dialog, "variables");
				dialog.FormClosing += delegate
				{
					Console.WriteLine("Types: " + string.Join(", ", ((DataGridViewComboBoxColumn)grid.Columns["Type"]).Items.Cast<object>()));
					Console.WriteLine(string.Join("\t", grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)));
					foreach (DataGridViewRow row in grid.Rows)
						Console.WriteLine(string.Join("\t", row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, CultureInfo.InvariantCulture))));
				};
				for (int i = 0; i < values.Count; i++)
					TypeIntoCell(grid, i, "Value", values[i]);
				if (pressOk)
					dialog.AcceptButton.PerformClick();
			});
			try
			{
				ActionManager.ExecuteProcedure(item, new ItemClickEventArgs(item));
			}
			catch (InformationException e)
			{
				Console.WriteLine(e.Message);
				return 1;
			}
			finally
			{
				timer.Dispose();
			}
			var editor = Global.MainForm.Documents.OfType<EditorForm>().LastOrDefault();
			if (editor == null)
			{
				Console.WriteLine("No editor opened: the action runs on one procedure.");
				return 1;
			}
			Console.WriteLine("SQL:" + Environment.NewLine + editor.Sql);
			if (editor.Error != null)
				Console.WriteLine("Error: " + editor.Error.Message);
			else
			{
				Console.WriteLine(string.Join("\t", editor.Result.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
				foreach (DataRow row in editor.Result.Rows)
					Console.WriteLine(string.Join("\t", row.ItemArray));
			}
			if (!pressOk)
				Application.Run(editor);
			return editor.Error == null ? 0 : 1;
		}

		/// <summary>
		/// Does the action on the modal window of the type (the last opened) once one is open (the timer is disposed
		/// when done with).
		/// </summary>
		public static Timer WhenOpen<T>(Action<T> action) where T : Form
		{
			var timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Modal);
				if (form == null)
					return;
				timer.Stop();
				action(form);
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// actions &lt;location&gt;...: the object actions the plug-in enables with these objects selected.
		/// </summary>
		private static int Actions(OdbcToadConnection connection, string[] args)
		{
			var point = new UIInvocationPoint(connection, args.Select(a => Resolve(connection, a)).ToArray());
			foreach (string name in new[] { "createview", "alterview", "dropview", "createsynonymlinks", "createprocedure", "alterprocedure", "dropprocedure", "executeprocedure" })
			{
				var item = new BarButtonItem { Name = name, Caption = name };
				new UIActionEntry(item, point);
				ActionManager.ReadOnlyIdleDelegate(item);
				Console.WriteLine(name + ": " + (item.Enabled ? "enabled" : "disabled") + (item.Caption != name ? " (" + item.Caption + ")" : ""));
			}
			return 0;
		}

		/// <summary>
		/// Shows the form as the host does; with inputs, types them in once it is shown.
		/// </summary>
		private static int Open(BaseDoeForm form, OdbcToadConnection connection, ITrl trl, TrlCollection trls, List<string> inputs, Action<BaseDoeForm, string> type)
		{
			Action<string, Exception> print = (statement, error) =>
				Console.WriteLine("Ran: " + statement + Environment.NewLine + (error == null ? "  ok" : "  error: " + error.Message));
			ScriptEngine.StatementExecuted += print;
			var messages = new TextWriterTraceListener(Console.Out);
			Trace.Listeners.Add(messages);
			try
			{
				form.Connection = connection;
				form.Trl = trl;
				form.Trls = trls;
				if (!form.Handles(trl))
				{
					Console.WriteLine("The " + form.Text + " does not take " + trl.Location + ".");
					return 1;
				}
				bool pressOk = inputs.LastOrDefault() == "ok";
				if (pressOk)
					inputs.RemoveAt(inputs.Count - 1);
				form.Shown += delegate
				{
					foreach (string input in inputs)
						type(form, input);
					if (!pressOk)
						return;
					Console.WriteLine("Script:" + Environment.NewLine + form.GetScript());
					form.AcceptButton.PerformClick();
					if (form.Visible)
					{
						foreach (object error in ((ListBox)form.Controls.Find("errorList", true)[0]).Items)
							Console.WriteLine("Error: " + error);
						form.Close();
					}
				};
				DialogResult result = form.ShowDialog();
				Console.WriteLine("Result: " + (result == DialogResult.OK ? "done" : "not done"));
				return result == DialogResult.OK ? 0 : 1;
			}
			finally
			{
				ScriptEngine.StatementExecuted -= print;
				Trace.Listeners.Remove(messages);
			}
		}

		/// <summary>
		/// name=, schema=, temporary, local, global; column=name[:type] adds a column (the first one
		/// of a new table is the row the form starts with) and pk toggles its primary key;
		/// constraint adds a constraint; Label=value types into the property row of the last column
		/// or constraint.
		/// </summary>
		private static Action<BaseDoeForm, string> TypeIntoTable(bool like)
		{
			int columns = 0;
			LivePropertyGrid properties = null;
			return (form, input) =>
			{
				var names = Find<NameSchemaControl>(form, "nameSchemaControl");
				var grid = Find<ToadGridControl>(form, "toadGridControlTableColumns").GridControl;
				switch (Left(input))
				{
					case "name":
						names.ObjectName = Right(input);
						return;
					case "schema":
						names.ObjectSchema = Right(input);
						return;
					case "temporary":
					case "local":
					case "global":
						Find<CheckBox>(form, "checkEdit" + char.ToUpper(input[0]) + input.Substring(1)).Checked = true;
						return;
					case "pk":
						Press(form, "buttonSetPrKey");
						return;
					case "column":
						if (columns++ > 0 || like)
							Press(form, "buttonAddColumn");
						string[] parts = Right(input).Split(':');
						int row = grid.Rows.Count - 1;
						TypeIntoCell(grid, row, "ColumnName", parts[0]);
						if (parts.Length > 1)
							TypeIntoCell(grid, row, "DataType", parts[1]);
						properties = Find<LivePropertyGrid>(form, "livePropertyGridColumnProperties");
						return;
					case "constraint":
						Press(form, "buttonAddConstraint");
						properties = Find<LivePropertyGrid>(form, "livePropertyGridConstraints");
						return;
				}
				properties.SetValue(Left(input), Right(input));
			};
		}

		/// <summary>
		/// name=, nonunique, column=name ticks a column, desc makes the last one ticked descending.
		/// </summary>
		private static Action<BaseDoeForm, string> TypeIntoIndex()
		{
			int last = -1;
			return (form, input) =>
			{
				var columns = Find<CheckedListBox>(form, "columnList");
				switch (Left(input))
				{
					case "name":
						Find<TextBox>(form, "_txtName").Text = Right(input);
						break;
					case "nonunique":
						Find<CheckBox>(form, "_chkNonUnique").Checked = true;
						break;
					case "column":
						last = columns.Items.IndexOf(Right(input));
						columns.SetItemChecked(last, true);
						break;
					case "desc":
						Find<CheckedListBox>(form, "descendingList").SetItemChecked(last, true);
						break;
				}
			};
		}

		/// <summary>
		/// name=, schema=, object= (chosen from the lists the form shows).
		/// </summary>
		private static void TypeIntoSynonym(BaseDoeForm form, string input)
		{
			switch (Left(input))
			{
				case "name":
					Find<TextBox>(form, "synonymNameEdit").Text = Right(input);
					break;
				case "schema":
					Choose(Find<ComboBox>(form, "dbComboBox"), Right(input));
					break;
				case "object":
					Choose(Find<ComboBox>(form, "dbObjectComboBox"), Right(input));
					break;
			}
		}

		/// <summary>
		/// Types text into a grid cell as a user does: a combo cell picks the item shown as text.
		/// </summary>
		private static void TypeIntoCell(DataGridView grid, int row, string column, string text)
		{
			grid.CurrentCell = grid.Rows[row].Cells[column];
			grid.BeginEdit(true);
			var combo = grid.EditingControl as ComboBox;
			if (combo != null)
				Choose(combo, text);
			else
				grid.EditingControl.Text = text;
			grid.EndEdit();
		}

		private static void Choose(ComboBox combo, string text)
		{
			List<string> items = combo.Items.Cast<object>().Select(i => i.ToString()).ToList();
			int index = items.FindIndex(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
			if (index < 0)
				throw new ArgumentException(text + " is not one of: " + string.Join(", ", items));
			combo.SelectedIndex = index;
		}

		/// <summary>
		/// The form's control of that name, of the type given.
		/// </summary>
		private static T Find<T>(Form form, string name) where T : Control
		{
			return (T)Find(form, name);
		}

		private static string Left(string input)
		{
			int equals = input.IndexOf('=');
			return equals < 0 ? input : input.Substring(0, equals);
		}

		private static string Right(string input)
		{
			return input.Substring(input.IndexOf('=') + 1);
		}
	}
}

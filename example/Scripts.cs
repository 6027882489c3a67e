// The script verbs: "send-to-editor <location>" shows a script tab in its control, as the browser does, and
// runs the control's action that sends the script to a new editor window; "new-view <schema location>" and
// "alter-view <view location>" run the plug-in's view actions, which open an editor window. Each prints the
// editor's text (the windows need a display: run under xvfb-run -a without one).
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Editor;
using Quest.Toad.Odbc;
using Quest.Toad.Odbc.Dov;
using Quest.Toad.Odbc.Scheme.ViewList;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Example
{
	public static partial class Program
	{
		private static int SendToEditor(OdbcToadConnection connection, string[] args)
		{
			var control = (BaseScriptControl)((ITrlShowExtended)Resolve(connection, args)).Show(null);
			BaseScriptControl.SendScriptToEditor(control, control.GetDataTrls());
			return PrintEditor();
		}

		// The host's view actions: "createview" on the schema's node, "alterview" on the view.
		private static int NewView(OdbcToadConnection connection, string location)
		{
			Global.MainForm.Connection = Resolve(connection, location).Connection;
			ViewTrl.NewView(null, new ItemClickEventArgs(new BarButtonItem { Name = "createview" }));
			return PrintEditor();
		}

		private static int AlterView(OdbcToadConnection connection, string location)
		{
			ViewTrl.EditView(null, new[] { Resolve(connection, location) });
			return PrintEditor();
		}

		// The text of the editor window last opened.
		private static int PrintEditor()
		{
			var form = Global.MainForm.Documents.OfType<EditorForm>().LastOrDefault();
			if (form == null)
			{
				Console.Error.WriteLine("no editor opened");
				return 1;
			}
			Application.DoEvents();
			Console.WriteLine(((EditorControl)form.Controls[0]).Editor.Text);
			return 0;
		}
	}
}

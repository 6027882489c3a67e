// Stand-in for the host program's dialog and tool-window bases and its confirmation box (Quest.Toad.Gui): only what the ODBC plug-in uses.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using Quest.Toad.Controls;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// The user's choices of which notifications are shown.
	/// </summary>
	public static class Options
	{
		public static readonly object NotifyOnError = "NotifyOnError";
	}

	public class BaseDialogForm : Form
	{
		protected HelpTopicProvider helpTopicProvider = new HelpTopicProvider();
		protected ToolTipController toolTip = new ToolTipController();
	}

	public class ToolWinControl : UserControl
	{
		protected HelpTopicProvider helpTopicProvider = new HelpTopicProvider();
		protected ToolTipController toolTip = new ToolTipController();
	}
}

namespace Quest.Toad.Gui.Confirmations
{
	public enum Confirmations
	{
		OK,
		Question,
		Abort,
		ConfirmCommit,
		ExcelNoUserTables,
		NotSupportedMetaData,
		ShowRedShield
	}

	public enum ConfirmationButtons
	{
		OK,
		OKOnly,
		OKCancel,
		OkCancel,
		YesNo
	}

	// The host's question box: with a control, a modal window with the text, the control and the buttons, answering
	// what the user chose; without one, the message is printed to standard error and the default answer taken.
	public static class ConfirmationForm
	{
		public static DialogResult Show(string text)
		{
			return Answer(ConfirmationButtons.OK, text);
		}

		public static DialogResult Show(Icon icon, string text)
		{
			return Answer(ConfirmationButtons.OK, text);
		}

		public static DialogResult Show(Confirmations confirmation, ConfirmationButtons buttons, string title, string text)
		{
			return Answer(buttons, text);
		}

		public static DialogResult Show(Confirmations confirmation, ConfirmationButtons buttons, string title, string text, string detail)
		{
			return Answer(buttons, text);
		}

		public static DialogResult Show(Confirmations confirmation, ConfirmationButtons buttons, Icon icon, string title, string text)
		{
			return Answer(buttons, text);
		}

		public static DialogResult Show(Confirmations confirmation, ConfirmationButtons buttons, Icon icon, string title, string text, string detail, Control control)
		{
			if (control == null)
				return Answer(buttons, text);
			using (var box = new Form())
			{
				box.Text = title;
				box.ClientSize = new Size(460, 130);
				box.FormBorderStyle = FormBorderStyle.FixedDialog;
				box.StartPosition = FormStartPosition.CenterParent;
				box.ShowInTaskbar = false;
				box.Controls.Add(new Label { Text = text, Bounds = new Rectangle(12, 12, 436, 36) });
				control.Bounds = new Rectangle(12, 52, 436, 22);
				box.Controls.Add(control);
				// A choice is asked with OK and Cancel.
				box.AcceptButton = Button(box, "OK", DialogResult.OK, 292);
				box.CancelButton = Button(box, "Cancel", DialogResult.Cancel, 372);
				DialogResult result = box.ShowDialog();
				// The caller reads the choice from its control after the box is gone.
				box.Controls.Remove(control);
				return result;
			}
		}

		private static Button Button(Form box, string text, DialogResult result, int x)
		{
			var button = new Button { Name = text.ToLowerInvariant() + "Button", Text = text, DialogResult = result, Bounds = new Rectangle(x, 92, 76, 26) };
			box.Controls.Add(button);
			return button;
		}

		private static DialogResult Answer(ConfirmationButtons buttons, string text)
		{
			Console.Error.WriteLine(text);
			return buttons == ConfirmationButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
		}
	}
}

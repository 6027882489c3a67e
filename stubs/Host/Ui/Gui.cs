// Stand-in for the host program's dialog and tool-window bases and its confirmation box (Quest.Toad.Gui): only what the ODBC plug-in uses.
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

	// Never shows a dialog: the message is traced and the default button's result is returned at once.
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
			return Answer(buttons, text);
		}

		private static DialogResult Answer(ConfirmationButtons buttons, string text)
		{
			System.Diagnostics.Trace.WriteLine(text);
			return buttons == ConfirmationButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
		}
	}
}

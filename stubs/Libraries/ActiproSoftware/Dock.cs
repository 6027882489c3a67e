// Stand-in for the outside docking library: the docked tool window that hosts the ODBC plug-in's help pane.
using System.Windows.Forms;

namespace ActiproSoftware.ComponentModel
{
	public enum DefaultableBoolean
	{
		Default,
		True,
		False
	}
}

namespace ActiproSoftware.UIStudio.Dock
{
	using ActiproSoftware.ComponentModel;

	public class ToolWindow : UserControl
	{
		public DefaultableBoolean CanClose { get; set; }
	}
}

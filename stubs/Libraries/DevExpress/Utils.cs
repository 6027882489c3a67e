// Stand-in for the outside UI library's look-and-feel and utility types: only what the ODBC plug-in uses.
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
	public enum LookAndFeelStyle
	{
		Flat,
		UltraFlat,
		Style3D
	}
}

namespace DevExpress.Utils
{
	public enum DefaultBoolean
	{
		True,
		False,
		Default
	}

	public enum FormatType
	{
		None,
		Numeric,
		DateTime,
		Custom
	}

	public enum HorzAlignment
	{
		Default,
		Near,
		Center,
		Far
	}

	public class FormatInfo
	{
		public string FormatString { get; set; } = "";
		public FormatType FormatType { get; set; }
	}

	public class ToolTipController : ToolTip
	{
		public void SetSuperTip(Control control, object superTip)
		{
			SetToolTip(control, superTip == null ? null : superTip.ToString());
		}
	}
}

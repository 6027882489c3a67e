// Stand-in for the outside collapsible splitter control: a plain WinForms Splitter with the settings the ODBC plug-in assigns.
using System.Drawing;
using System.Windows.Forms;

namespace NJFLib.Controls
{
	public enum VisualStyles
	{
		Mozilla,
		XP,
		Win9x,
		DoubleDots,
		Lines,
		Custom,
		Mixed
	}

	public class CollapsibleSplitter : Splitter
	{
		public int AnimationDelay { get; set; }
		public int AnimationStep { get; set; }
		public Border3DStyle BorderStyle3D { get; set; }
		public Control ControlToHide { get; set; }
		public bool ExpandParentForm { get; set; }
		public Color HotColor { get; set; }
		public bool UseAnimations { get; set; }
		public VisualStyles VisualStyle { get; set; }
	}
}

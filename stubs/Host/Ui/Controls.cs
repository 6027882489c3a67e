// Stand-in for the host program's shared UI controls (Quest.Toad.Controls): only what the ODBC plug-in uses.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Quest.Toad.Controls
{
	public class HelpTopicProvider : Component
	{
		public void SetHelpFile(Control control, string file)
		{
		}

		public void SetHelpTopic(Control control, string topic)
		{
		}
	}

	public class GlobalImageListManager : Component
	{
		public GlobalImageListManager()
		{
		}

		public GlobalImageListManager(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
		}

		public static System.Windows.Forms.ImageList ImageList
		{
			get { return Quest.Toad.Util.Global.ImageList; }
		}

		public void SetGlobalImages(object component, object images)
		{
		}
	}

	public static class CompositeImageManager
	{
		public static int CompositeImageIndex(params int[] indexes)
		{
			return indexes != null && indexes.Length > 0 ? indexes[0] : -1;
		}
	}

	public static class Icons
	{
	}

	public enum Images
	{
		Accept,
		Table
	}

	public enum SpecialImage
	{
		New,
		Delete
	}

	public class BaseUserControl : UserControl
	{
		protected HelpTopicProvider helpTopicProvider = new HelpTopicProvider();
		protected ToolTipController toolTip = new ToolTipController();
	}
}

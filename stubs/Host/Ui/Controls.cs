// Stand-in for the host program's shared UI controls (Quest.Toad.Controls): only what the ODBC plug-in uses.
using System.ComponentModel;
using System.Drawing;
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

		// The host's shared icons, by index; the stand-in draws each as a plain dot.
		public static System.Windows.Forms.ImageList ImageList
		{
			get
			{
				System.Windows.Forms.ImageList images = Quest.Toad.Util.Global.ImageList;
				while (images.Images.Count < 200)
				{
					Bitmap dot = new Bitmap(16, 16);
					using (Graphics g = Graphics.FromImage(dot))
					{
						g.FillEllipse(Brushes.SteelBlue, 4, 4, 8, 8);
					}
					images.Images.Add(dot);
				}
				return images;
			}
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

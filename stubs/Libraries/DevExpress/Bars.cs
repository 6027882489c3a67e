// Stand-in for the outside UI library's toolbars and menus: bars become WinForms tool strips on the managed form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarDockStyle
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}

	public enum BarItemPaintStyle
	{
		Standard,
		Caption,
		CaptionInMenu,
		CaptionGlyph
	}

	public enum BarItemVisibility
	{
		Always,
		Never,
		OnlyInCustomizing,
		OnlyInRuntime
	}

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item)
		{
			Item = item;
		}

		public BarItem Item { get; private set; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class QueryShowPopupMenuEventArgs : CancelEventArgs
	{
	}

	public delegate void QueryShowPopupMenuEventHandler(object sender, QueryShowPopupMenuEventArgs e);

	public class BarManagerCategory
	{
		public BarManagerCategory(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class BarManagerCategoryCollection
	{
		private readonly Dictionary<string, BarManagerCategory> categories = new Dictionary<string, BarManagerCategory>();

		public BarManagerCategory this[string name]
		{
			get
			{
				BarManagerCategory category;
				if (!categories.TryGetValue(name, out category))
				{
					category = new BarManagerCategory(name);
					categories[name] = category;
				}
				return category;
			}
		}
	}

	public class BarItem : Component
	{
		private string caption;
		private bool enabled = true;

		internal ToolStripItem Tool;

		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value;
				if (Tool != null)
				{
					Tool.Text = value;
				}
			}
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				if (Tool != null)
				{
					Tool.Enabled = value;
				}
			}
		}

		public BarManagerCategory Category { get; set; }
		public int Id { get; set; }
		public int ImageIndex { get; set; } = -1;
		public string Name { get; set; }
		public BarItemPaintStyle PaintStyle { get; set; }
		public BarItemVisibility Visibility { get; set; }

		public event ItemClickEventHandler ItemClick;

		internal void PerformClick()
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(this));
		}
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonItem()
		{
		}

		public BarButtonItem(BarManager manager, string caption, int imageIndex)
		{
			Caption = caption;
			ImageIndex = imageIndex;
			if (manager != null)
			{
				manager.Items.Add(this);
			}
		}
	}

	public class BarStaticItem : BarItem
	{
		public BorderStyles Border { get; set; }
		public StringAlignment TextAlignment { get; set; }
	}

	public class BarEditItem : BarItem
	{
		private object editValue;

		public bool AutoFillWidth { get; set; }
		public RepositoryItem Edit { get; set; }
		public int Width { get; set; }

		public object EditValue
		{
			get { return editValue; }
			set
			{
				if (Equals(editValue, value))
				{
					return;
				}
				editValue = value;
				ShowValue?.Invoke();
				EditValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler EditValueChanged;

		// Shows the value in the item's tool, which the bar manager sets.
		internal Action ShowValue;
	}

	public class BarItemLink
	{
		public BarItemLink(BarItem item)
		{
			Item = item;
		}

		public BarItem Item { get; private set; }
		public bool BeginGroup { get; set; }
	}

	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item)
			: this(item, false)
		{
		}

		public LinkPersistInfo(BarItem item, bool beginGroup)
		{
			Item = item;
			BeginGroup = beginGroup;
		}

		public BarItem Item { get; private set; }
		public bool BeginGroup { get; private set; }
	}

	public class OptionsBar
	{
		public bool AllowQuickCustomization { get; set; }
		public bool DisableClose { get; set; }
		public bool DisableCustomization { get; set; }
		public bool DrawDragBorder { get; set; }
		public bool UseWholeRow { get; set; }
	}

	public class Bar
	{
		public string BarName { get; set; }
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
		public OptionsBar OptionsBar { get; } = new OptionsBar();
	}

	public class BarDockControl : Control
	{
	}

	public class PopupMenu : Component
	{
		public List<BarItemLink> ItemLinks { get; } = new List<BarItemLink>();

		public BarItemLink AddItem(BarItem item)
		{
			BarItemLink link = new BarItemLink(item);
			ItemLinks.Add(link);
			return link;
		}
	}

	public class BarManager : Component, ISupportInitialize
	{
		public BarManager()
		{
		}

		public BarManager(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
		}

		public bool AllowCustomization { get; set; }
		public bool AllowQuickCustomization { get; set; }
		public bool AllowShowToolbarsPopup { get; set; }
		public List<Bar> Bars { get; } = new List<Bar>();
		public BarManagerCategoryCollection Categories { get; } = new BarManagerCategoryCollection();
		public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
		public Control Form { get; set; }
		public object Images { get; set; }
		public List<BarItem> Items { get; } = new List<BarItem>();
		public int MaxItemId { get; set; }
		public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

		public event QueryShowPopupMenuEventHandler QueryShowPopupMenu;

		/// <summary>
		/// Does nothing in this stub, whereas DevExpress holds back the manager's layout until
		/// EndInit.
		/// </summary>
		public void BeginInit()
		{
		}

		// The control's context menu shows the popup menu's items: before it opens, QueryShowPopupMenu is raised (its
		// handlers may add items or cancel); a menu without items does not open.
		public void SetPopupContextMenu(Control control, PopupMenu menu)
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			strip.Opening += delegate(object sender, CancelEventArgs e)
			{
				QueryShowPopupMenuEventArgs args = new QueryShowPopupMenuEventArgs();
				QueryShowPopupMenu?.Invoke(this, args);
				strip.Items.Clear();
				foreach (BarItemLink link in menu.ItemLinks)
				{
					if (link.BeginGroup && strip.Items.Count > 0)
					{
						strip.Items.Add(new ToolStripSeparator());
					}
					BarItem item = link.Item;
					strip.Items.Add(item.Caption, null, delegate { item.PerformClick(); });
				}
				e.Cancel = args.Cancel || strip.Items.Count == 0;
			};
			control.ContextMenuStrip = strip;
		}

		public void EndInit()
		{
			// Each top-docked bar becomes a tool strip on the managed form, in reverse so that the first bar is on top.
			if (Form == null)
			{
				return;
			}
			// Every bar becomes a WinForms tool strip docked at the top, whatever its DockStyle,
			// DockRow or DockCol, and only when Form is set. DevExpress bars are drawn by the
			// manager's own dock controls, on the side that their DockStyle names.
			for (int i = Bars.Count - 1; i >= 0; i--)
			{
				ToolStrip strip = new ToolStrip();
				strip.Dock = DockStyle.Top;
				strip.GripStyle = ToolStripGripStyle.Hidden;
				foreach (LinkPersistInfo info in Bars[i].LinksPersistInfo)
				{
					if (info.BeginGroup)
					{
						strip.Items.Add(new ToolStripSeparator());
					}
					strip.Items.Add(CreateTool(info.Item));
				}
				Form.Controls.Add(strip);
			}
		}

		private static ToolStripItem CreateTool(BarItem item)
		{
			ToolStripItem tool;
			BarEditItem editItem = item as BarEditItem;
			RepositoryItemComboBox combo = editItem == null ? null : editItem.Edit as RepositoryItemComboBox;
			// A BarEditItem whose Edit is not a RepositoryItemComboBox becomes a plain button
			// here, whereas DevExpress shows that editor in the bar.
			if (combo != null)
			{
				ToolStripComboBox box = new ToolStripComboBox();
				box.DropDownStyle = ComboBoxStyle.DropDownList;
				bool filling = false;
				// The box shows the editor's items and the item's value; a choice in it becomes the value.
				editItem.ShowValue = delegate
				{
					filling = true;
					box.Items.Clear();
					foreach (object value in combo.Items)
					{
						box.Items.Add(value);
					}
					box.SelectedItem = editItem.EditValue;
					filling = false;
				};
				box.DropDown += delegate { editItem.ShowValue(); };
				box.SelectedIndexChanged += delegate
				{
					if (!filling)
					{
						editItem.EditValue = box.SelectedItem;
					}
				};
				tool = box;
			}
			else if (item is BarStaticItem)
			{
				tool = new ToolStripLabel();
			}
			else
			{
				tool = new ToolStripButton();
			}
			// Only Name, Caption and Enabled reach the tool. ImageIndex, PaintStyle and Visibility
			// are ignored, so an item set to Visibility Never still shows, unlike DevExpress,
			// which hides it and draws each item's image from the manager's Images.
			tool.Name = item.Name;
			tool.Text = item.Caption;
			tool.Enabled = item.Enabled;
			tool.Click += delegate { item.PerformClick(); };
			item.Tool = tool;
			return tool;
		}
	}
}

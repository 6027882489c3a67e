/*
 * A user control that lays out a toolbar for adding and removing types and tabs, a second bar
 * holding two combo-box editors, and a tree list beneath them. It then exposes each of these
 * through read-only properties so the owning editor can attach handlers and fill the lists.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	sealed partial class LeftListControl: BaseUserControl
	{
		public LeftListControl()
		{
			// Must run first, because every field used below is null until the designer code
			// creates it.
			InitializeComponent();

			// set the shortcuts
			addTypeItem.ImageIndex = CompositeImageManager.CompositeImageIndex((int)SpecialImage.New, (int)Images.Accept);
			removeTypeItem.ImageIndex = CompositeImageManager.CompositeImageIndex((int)SpecialImage.Delete, (int)Images.Accept);
			addTabItem.ImageIndex = CompositeImageManager.CompositeImageIndex((int)SpecialImage.New, (int)Images.Table);
			removeTabItem.ImageIndex = CompositeImageManager.CompositeImageIndex((int)SpecialImage.Delete, (int)Images.Table);
			// The image indexes set above are looked up in this shared list when the bar buttons
			// are drawn.
			barManager.Images = Global.ImageList;
		}

		public BarManager BarManager
		{
			get { return barManager; }
		}

		public BarButtonItem AddTypeItem
		{
			get { return addTypeItem; }
		}

		public BarButtonItem RemoveTypeItem
		{
			get { return removeTypeItem; }
		}

		public BarButtonItem AddTabItem
		{
			get { return addTabItem; }
		}

		public BarButtonItem RemoveTabItem
		{
			get { return removeTabItem; }
		}

		/// <summary>
		/// The edit item exposed here uses the combo returned by RepositoryDatabase as its editor.
		/// </summary>
		public BarEditItem SchemaItem
		{
			get { return schemaItem; }
		}

		public RepositoryItemComboBox RepositoryDatabase
		{
			get { return repositoryDatabase; }
		}

		public BarEditItem ObjectItem
		{
			get { return objectItem; }
		}

		public RepositoryItemComboBox RepositoryObject
		{
			get { return repositoryObject; }
		}

		public ToadTreeList TreeList
		{
			get { return treeList; }
		}
	}
}

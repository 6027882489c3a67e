/*
 * Fills an image combo box with one item per public field of Icons, sorted by field name. Each
 * field's integer value serves as both the item value and its index into the global image list.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	public sealed class GlobalImageListComboBoxEdit : ImageComboBoxEdit
	{
		public GlobalImageListComboBoxEdit()
		{
			SortedDictionary<string, int> icons = new SortedDictionary<string, int>();
			int i;
			foreach(System.Reflection.FieldInfo fi in typeof(Quest.Toad.Controls.Icons).GetFields())
			{
				i = (int)fi.GetValue(null);
				// Negative values are listed under a parenthesized name so they stand apart from
				// real indexes.
				if (i >= 0)
					icons[fi.Name] = i ;
				else
					icons["(" + fi.Name + ")"] = i ;
			}


			this.Properties.SmallImages = Quest.Toad.Util.Global.ImageList;

			foreach(KeyValuePair<string, int> pair in icons)
			{
				this.Properties.Items.Add(new ImageComboBoxItem(pair.Key, pair.Value, pair.Value));
			}
		}
	}
}

// Stand-in for the outside UI library's editor controls: thin subclasses of the WinForms controls that do the work.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum ImageLocation
	{
		Default,
		MiddleLeft,
		MiddleCenter,
		MiddleRight
	}

	public class TextEdit : TextBox
	{
		public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

		/// <summary>
		/// Reads back the text, so a number set here returns as a string and null returns as "",
		/// unlike the library, where the value keeps the object that was set.
		/// </summary>
		public object EditValue
		{
			get { return Text; }
			set { Text = value == null ? "" : value.ToString(); }
		}

		public event EventHandler EditValueChanged;

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			EditValueChanged?.Invoke(this, e);
		}
	}

	public class ComboBoxEdit : ComboBox
	{
		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox(this);
		}

		public RepositoryItemComboBox Properties { get; private set; }

		public virtual object EditValue
		{
			get { return SelectedItem ?? (Text.Length == 0 ? null : Text); }
			set
			{
				int index = value == null ? -1 : Items.IndexOf(value);
				SelectedIndex = index;
				if (index < 0 && value != null && DropDownStyle != ComboBoxStyle.DropDownList)
				{
					Text = value.ToString();
				}
			}
		}
	}

	public class ImageComboBoxEdit : ComboBoxEdit
	{
		public ImageComboBoxEdit()
		{
			Properties = new RepositoryItemImageComboBox(this);
		}

		public new RepositoryItemImageComboBox Properties { get; private set; }

		public override object EditValue
		{
			get
			{
				ImageComboBoxItem item = SelectedItem as ImageComboBoxItem;
				return item == null ? null : item.Value;
			}
			set
			{
				for (int i = 0; i < Items.Count; i++)
				{
					ImageComboBoxItem item = Items[i] as ImageComboBoxItem;
					if (item != null && Equals(item.Value, value))
					{
						SelectedIndex = i;
						return;
					}
				}
				SelectedIndex = -1;
			}
		}
	}

	public class CheckEdit : CheckBox
	{
		public CheckEdit()
		{
			Properties = new RepositoryItemCheckEdit(this);
		}

		public RepositoryItemCheckEdit Properties { get; private set; }

		protected override void OnCheckedChanged(EventArgs e)
		{
			// Check edits that share a radio group index behave as radio buttons among their siblings.
			if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
			{
				foreach (Control sibling in Parent.Controls)
				{
					CheckEdit other = sibling as CheckEdit;
					if (other != null && other != this && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
					{
						other.Checked = false;
					}
				}
			}
			base.OnCheckedChanged(e);
		}
	}

	public class LabelControl : Label
	{
	}

	public class SimpleButton : Button
	{
		public ImageLocation ImageLocation { get; set; }
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// Every style but NoBorder becomes a single-line frame and reads back as Default, not as
		/// the style that was set, as it would in the library.
		/// </summary>
		public new BorderStyles BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
			set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

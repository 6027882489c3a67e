// Stand-in for the outside UI library's editor settings ("repository items"): plain settings holders that the
// editor stand-ins apply to the WinForms controls they derive from, and that turn a typed text into the editor's value
// (a date or time editor's is a DateTime) handed to their ParseEditValue handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }

		public event EventHandler EditValueChanged;
		public event ConvertEditValueEventHandler ParseEditValue;

		internal void OnEditValueChanged(object editor)
		{
			EditValueChanged?.Invoke(editor, EventArgs.Empty);
		}

		// The value an editor of these settings posts for the text typed into it: its own value for the text, as
		// the ParseEditValue handlers leave it.
		public object ParseEditText(string text)
		{
			var e = new ConvertEditValueEventArgs(EditValue(text));
			ParseEditValue?.Invoke(this, e);
			return e.Value;
		}

		// A text editor's value is its text.
		internal virtual object EditValue(string text)
		{
			return text;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
	}

	public class RepositoryItemComboBox : RepositoryItemTextEdit
	{
		private readonly ComboBox owner;
		private bool sorted;
		private TextEditStyles textEditStyle;

		public RepositoryItemComboBox()
		{
			Items = new ComboBoxItemCollection(new ArrayList());
		}

		internal RepositoryItemComboBox(ComboBox owner)
		{
			this.owner = owner;
			Items = new ComboBoxItemCollection(owner.Items);
		}

		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
		public ComboBoxItemCollection Items { get; private set; }

		public bool Sorted
		{
			get { return sorted; }
			set
			{
				sorted = value;
				if (owner != null)
				{
					owner.Sorted = value;
				}
			}
		}

		public TextEditStyles TextEditStyle
		{
			get { return textEditStyle; }
			set
			{
				textEditStyle = value;
				if (owner != null)
				{
					owner.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
				}
			}
		}

		public event ClosedEventHandler Closed;

		internal void OnClosed(object editor)
		{
			Closed?.Invoke(editor, new ClosedEventArgs());
		}
	}

	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		internal RepositoryItemImageComboBox(ComboBox owner)
			: base(owner)
		{
			Items = new ImageComboBoxItemCollection(owner.Items);
		}

		public new ImageComboBoxItemCollection Items { get; private set; }
		public object SmallImages { get; set; }
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private readonly CheckBox owner;
		private string caption;

		public RepositoryItemCheckEdit()
		{
		}

		internal RepositoryItemCheckEdit(CheckBox owner)
		{
			this.owner = owner;
		}

		public string Caption
		{
			get { return owner != null ? owner.Text : caption; }
			set
			{
				caption = value;
				if (owner != null)
				{
					owner.Text = value;
				}
			}
		}

		public CheckStyles CheckStyle { get; set; }
		public HorzAlignment GlyphAlignment { get; set; }
		public int RadioGroupIndex { get; set; } = -1;
	}

	public class RepositoryItemDateEdit : RepositoryItemTextEdit
	{
		public FormatInfo DisplayFormat { get; } = new FormatInfo();
		public FormatInfo EditFormat { get; } = new FormatInfo();
		public DefaultBoolean VistaDisplayMode { get; set; } = DefaultBoolean.Default;
		public DefaultBoolean VistaEditTime { get; set; } = DefaultBoolean.Default;

		internal override object EditValue(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	public class RepositoryItemTimeEdit : RepositoryItemTextEdit
	{
		public FormatInfo DisplayFormat { get; } = new FormatInfo();
		public FormatInfo EditFormat { get; } = new FormatInfo();

		internal override object EditValue(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	public class RepositoryItemSpinEdit : RepositoryItemTextEdit
	{
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
	}

	public class PersistentRepository : Component
	{
	}
}

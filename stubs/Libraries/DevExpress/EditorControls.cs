// Stand-in for the outside UI library's editor helper types (buttons, items, event arguments): only what the ODBC plug-in uses.
using System;
using System.Collections;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles
	{
		Default,
		NoBorder,
		Simple,
		Flat,
		Style3D
	}

	public enum ButtonPredefines
	{
		Ellipsis,
		Combo,
		DropDown,
		SpinUp,
		SpinDown
	}

	public enum CheckStyles
	{
		Standard,
		Radio
	}

	public enum TextEditStyles
	{
		Standard,
		DisableTextEditor,
		HideTextEditor
	}

	public class EditorButton
	{
		public EditorButton()
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; set; }
	}

	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; }

		public override string ToString()
		{
			return Description;
		}
	}

	public class ComboBoxItemCollection : IEnumerable
	{
		private readonly IList items;

		public ComboBoxItemCollection(IList items)
		{
			this.items = items;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public int Add(object item)
		{
			return items.Add(item);
		}

		public void AddRange(ICollection collection)
		{
			foreach (object item in collection)
			{
				items.Add(item);
			}
		}

		public void Clear()
		{
			items.Clear();
		}

		public bool Contains(object item)
		{
			return items.Contains(item);
		}

		public int IndexOf(object item)
		{
			return items.IndexOf(item);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class ImageComboBoxItemCollection : ComboBoxItemCollection
	{
		public ImageComboBoxItemCollection(IList items)
			: base(items)
		{
		}

		public new ImageComboBoxItem this[int index]
		{
			get { return (ImageComboBoxItem)base[index]; }
		}
	}

	/// <summary>
	/// Only removal and enumeration are offered over the list it wraps; the library's collection
	/// also adds, counts and indexes its items.
	/// </summary>
	public class ListBoxItemCollection : IEnumerable
	{
		private readonly IList items;

		public ListBoxItemCollection(IList items)
		{
			this.items = items;
		}

		public void Remove(object item)
		{
			items.Remove(item);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class ChangingEventArgs : CancelEventArgs
	{
		public ChangingEventArgs(object oldValue, object newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public object OldValue { get; private set; }
		public object NewValue { get; set; }
	}

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

	/// <summary>
	/// Carries no close mode, unlike the library's, whose arguments tell how the popup was closed.
	/// </summary>
	public class ClosedEventArgs : EventArgs
	{
	}

	public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

	public class ConvertEditValueEventArgs : EventArgs
	{
		public ConvertEditValueEventArgs(object value)
		{
			Value = value;
		}

		public object Value { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
}

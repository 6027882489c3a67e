// Stand-in for the host program's property-grid attributes, editors and objects (Quest.Toad.GlobalizedProperties): only what the ODBC plug-in uses.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Quest.Toad.Trl;

namespace Quest.Toad.GlobalizedProperties
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class GlobalizedCategoryAttribute : Attribute
	{
		public GlobalizedCategoryAttribute(string category)
		{
			Category = category;
		}

		public string Category { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class GlobalizedDescriptionAttribute : Attribute
	{
		public GlobalizedDescriptionAttribute(string description)
		{
			Description = description;
		}

		public string Description { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class GlobalizedNameAttribute : Attribute
	{
		public GlobalizedNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PropertyChangeAttribute : Attribute
	{
		public PropertyChangeAttribute(bool refresh)
		{
			Refresh = refresh;
		}

		public bool Refresh { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PropertyOrderAttribute : Attribute
	{
		public PropertyOrderAttribute(int order)
		{
			Order = order;
		}

		public int Order { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class RequiredAttribute : Attribute
	{
		public RequiredAttribute(Type editorType)
		{
			EditorType = editorType;
		}

		public Type EditorType { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TrlCollectionEditorAttribute : Attribute
	{
		public TrlCollectionEditorAttribute(bool multiSelect, string sourceProperty)
		{
			MultiSelect = multiSelect;
			SourceProperty = sourceProperty;
		}

		public bool MultiSelect { get; private set; }
		public string SourceProperty { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TrlEditorAttribute : Attribute
	{
		public TrlEditorAttribute(string listTrl, TrlDisplayType displayType)
		{
			ListTrl = listTrl;
			DisplayType = displayType;
		}

		public TrlEditorAttribute(string listTrl, TrlDisplayType displayType, string parentProperty, string filter, bool allowNone)
			: this(listTrl, displayType)
		{
		}

		public string ListTrl { get; private set; }
		public TrlDisplayType DisplayType { get; private set; }
	}

	public class RequiredEditor : UITypeEditor
	{
	}

	public class TrlEditor : UITypeEditor
	{
	}

	public class TrlCollectionEditor : UITypeEditor
	{
	}

	public class GlobalizedExpandableObjectConverter : ExpandableObjectConverter
	{
	}

	public class GlobalizedObject
	{
	}

	public class FilteredObject : IDisposable
	{
		protected virtual bool ForceReadOnly(PropertyDescriptor property)
		{
			return false;
		}

		protected virtual bool PropertyFilter(PropertyDescriptor property)
		{
			return true;
		}

		protected void OnPropertiesUpdated(object sender, EventArgs e)
		{
		}

		public void Dispose()
		{
		}
	}

	public class LivePropertyGrid : PropertyGrid
	{
	}
}

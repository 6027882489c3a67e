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

	// Names the property whose node lists the choices; with a child type, the choices are the
	// nodes of that type under it (the tables of a schema).
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TrlEditorAttribute : Attribute
	{
		public TrlEditorAttribute(string listTrl, TrlDisplayType displayType)
		{
			ListTrl = listTrl;
			DisplayType = displayType;
		}

		public TrlEditorAttribute(string listTrl, TrlDisplayType displayType, string childType, string filter, bool allowNone)
			: this(listTrl, displayType)
		{
			ChildType = childType;
		}

		public string ListTrl { get; private set; }
		public TrlDisplayType DisplayType { get; private set; }
		public string ChildType { get; private set; }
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

	// Shows a property grid the properties PropertyFilter keeps, under their globalized names,
	// read-only where ForceReadOnly says so; a node property offers the nodes of its list.
	public class FilteredObject : ICustomTypeDescriptor, IDisposable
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

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this, attributes, true))
			{
				if (PropertyFilter(property))
				{
					result.Add(new GlobalizedPropertyDescriptor(property, ForceReadOnly(property)));
				}
			}
			return result;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public object GetPropertyOwner(PropertyDescriptor property)
		{
			return this;
		}
	}

	internal sealed class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyDescriptor inner;
		private readonly bool readOnly;

		public GlobalizedPropertyDescriptor(PropertyDescriptor inner, bool readOnly)
			: base(inner)
		{
			this.inner = inner;
			this.readOnly = readOnly;
		}

		public override string DisplayName
		{
			get { return Globalized<GlobalizedNameAttribute>(a => a.Name, inner.DisplayName); }
		}

		public override string Category
		{
			get { return Globalized<GlobalizedCategoryAttribute>(a => a.Category.Trim(), inner.Category); }
		}

		public override string Description
		{
			get { return Globalized<GlobalizedDescriptionAttribute>(a => a.Description, inner.Description); }
		}

		private string Globalized<T>(Func<T, string> text, string otherwise) where T : Attribute
		{
			T attribute = (T)Attributes[typeof(T)];
			return attribute == null ? otherwise : text(attribute);
		}

		public override TypeConverter Converter
		{
			get
			{
				TrlEditorAttribute list = (TrlEditorAttribute)Attributes[typeof(TrlEditorAttribute)];
				TrlCollectionEditorAttribute collection = (TrlCollectionEditorAttribute)Attributes[typeof(TrlCollectionEditorAttribute)];
				if (list != null)
				{
					return new TrlListConverter(list);
				}
				if (collection != null)
				{
					return new TrlCollectionConverter(collection.SourceProperty);
				}
				return inner.Converter;
			}
		}

		public override Type ComponentType
		{
			get { return inner.ComponentType; }
		}

		public override bool IsReadOnly
		{
			get { return readOnly || inner.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return inner.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return inner.GetValue(component);
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			inner.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		internal static object PropertyValue(object component, string property)
		{
			System.Reflection.PropertyInfo info = component == null ? null : component.GetType().GetProperty(property);
			return info == null ? null : info.GetValue(component, null);
		}
	}

	// One node out of the nodes listed by the named property's node, shown by its name.
	internal sealed class TrlListConverter : TypeConverter
	{
		private readonly TrlEditorAttribute list;

		public TrlListConverter(TrlEditorAttribute list)
		{
			this.list = list;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ITrl trl = GlobalizedPropertyDescriptor.PropertyValue(context == null ? null : context.Instance, list.ListTrl) as ITrl;
			if (trl != null && list.ChildType != null)
			{
				TrlParser parser = new TrlParser(trl);
				parser.Type = list.ChildType;
				parser.DatabaseObject = null;
				parser.Extra = null;
				trl = parser.CreateTrl(trl.Connection);
			}
			ITrlList nodes = trl as ITrlList;
			return new StandardValuesCollection(nodes == null ? new ITrl[0] : nodes.GetTrls().ToArray());
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			string name = (string)value;
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach (ITrl trl in GetStandardValues(context))
			{
				if (string.Equals(trl.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return trl;
				}
			}
			throw new FormatException("'" + name + "' is not in the list");
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				ITrl trl = value as ITrl;
				return trl == null ? "" : trl.Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	// Nodes out of the collection the named property gives, written as their names separated
	// by commas.
	internal sealed class TrlCollectionConverter : TypeConverter
	{
		private readonly string sourceProperty;

		public TrlCollectionConverter(string sourceProperty)
		{
			this.sourceProperty = sourceProperty;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			TrlCollection source = GlobalizedPropertyDescriptor.PropertyValue(context == null ? null : context.Instance, sourceProperty) as TrlCollection;
			TrlCollection result = new TrlCollection();
			foreach (string part in ((string)value).Split(','))
			{
				string name = part.Trim();
				if (name.Length == 0)
				{
					continue;
				}
				ITrl found = source == null ? null : source.Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
				if (found == null)
				{
					throw new FormatException("'" + name + "' is not in the list");
				}
				result.Add(found);
			}
			return result.Count == 0 ? null : result;
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				TrlCollection trls = value as TrlCollection;
				return trls == null ? "" : string.Join(", ", trls.ConvertAll(t => t.Name).ToArray());
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	// A property grid that shows the object's properties anew after each change, so that rows
	// depending on a value come and go with it.
	public class LivePropertyGrid : PropertyGrid
	{
		protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
		{
			base.OnPropertyValueChanged(e);
			Refresh();
		}

		// Types text into the row of the selected object labelled label, as a user does.
		public void SetValue(string label, string text)
		{
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(SelectedObject))
			{
				if (string.Equals(property.DisplayName, label, StringComparison.OrdinalIgnoreCase))
				{
					object old = property.GetValue(SelectedObject);
					property.SetValue(SelectedObject, property.Converter.ConvertFromString(new Context(SelectedObject, property), text));
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(SelectedGridItem, old));
					return;
				}
			}
			throw new ArgumentException("no row " + label);
		}

		private sealed class Context : ITypeDescriptorContext
		{
			public Context(object instance, PropertyDescriptor property)
			{
				Instance = instance;
				PropertyDescriptor = property;
			}

			public IContainer Container
			{
				get { return null; }
			}

			public object Instance { get; private set; }
			public PropertyDescriptor PropertyDescriptor { get; private set; }

			public object GetService(Type serviceType)
			{
				return null;
			}

			public void OnComponentChanged()
			{
			}

			public bool OnComponentChanging()
			{
				return true;
			}
		}
	}
}

/*
 * Holds the configuration for a relations tab. It has four DataDefinition sections (references,
 * referenced-by, source columns, destination columns) and ten settings naming result columns. The
 * XML constructor reads sections from child elements and column names from attributes of the root
 * element, and SaveDefinition writes them back under the same element and attribute names. The
 * copy constructor backs Clone, and CanHandle decides from the four sections whether the tab
 * applies to a connection. After any constructor all four sections are non-null, which
 * SaveDefinition and CanHandle rely on.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.RelationTab
{
	public sealed class RelationTabDefinition : BaseTrlDefinition
	{
		#region Definition
		/// <summary>
		/// Definitions for the outgoing and incoming relationship lists, and for the column lists
		/// on each side of a relationship.
		/// </summary>
		DataDefinition referencesDefinition;
		DataDefinition referencedByDefinition;
		DataDefinition sourceColumnsDefinition;
		DataDefinition destinationColumnsDefinition;

		/// <summary>
		/// Names of result columns. Null means not configured, and null values are not written when
		/// saving.
		/// </summary>
		string referencesContraintNameColumn;
		string referencesTableNameColumn;
		string referencesTableOwnerColumn;
		string referencesTableSchemaColumn;
		string referencedByContraintNameColumn;
		string referencedByTableNameColumn;
		string referencedByTableOwnerColumn;
		string referencedByTableSchemaColumn;
		string sourceColumnNameColumn;
		string destinationColumnNameColumn;

		/// <summary>
		/// The setters accept any value, including null. Only the constructors guarantee non-null
		/// sections.
		/// </summary>
		public DataDefinition ReferencesDefinition
		{
			get { return referencesDefinition; }
			set { referencesDefinition = value; }
		}

		public DataDefinition ReferencedByDefinition
		{
			get { return referencedByDefinition; }
			set { referencedByDefinition = value; }
		}

		public DataDefinition SourceColumnsDefinition
		{
			get { return sourceColumnsDefinition; }
			set { sourceColumnsDefinition = value; }
		}

		public DataDefinition DestinationColumnsDefinition
		{
			get { return destinationColumnsDefinition; }
			set { destinationColumnsDefinition = value; }
		}

		public string ReferencesContraintNameColumn
		{
			get { return referencesContraintNameColumn; }
			set { referencesContraintNameColumn = value; }
		}

		public string ReferencesTableNameColumn
		{
			get { return referencesTableNameColumn; }
			set { referencesTableNameColumn = value; }
		}

		public string ReferencesTableOwnerColumn
		{
			get { return referencesTableOwnerColumn; }
			set { referencesTableOwnerColumn = value; }
		}

		public string ReferencesTableSchemaColumn
		{
			get { return referencesTableSchemaColumn; }
			set { referencesTableSchemaColumn = value; }
		}

		public string ReferencedByContraintNameColumn
		{
			get { return referencedByContraintNameColumn; }
			set { referencedByContraintNameColumn = value; }
		}

		public string ReferencedByTableNameColumn
		{
			get { return referencedByTableNameColumn; }
			set { referencedByTableNameColumn = value; }
		}

		public string ReferencedByTableOwnerColumn
		{
			get { return referencedByTableOwnerColumn; }
			set { referencedByTableOwnerColumn = value; }
		}

		public string ReferencedByTableSchemaColumn
		{
			get { return referencedByTableSchemaColumn; }
			set { referencedByTableSchemaColumn = value; }
		}

		public string SourceColumnNameColumn
		{
			get { return sourceColumnNameColumn; }
			set { sourceColumnNameColumn = value; }
		}

		public string DestinationColumnNameColumn
		{
			get { return destinationColumnNameColumn; }
			set { destinationColumnNameColumn = value; }
		}
		#endregion Definition


		/// <summary>
		/// Starts with four empty sections and every column name null.
		/// </summary>
		public RelationTabDefinition(Facility facility)
			: base(facility)
		{
			referencesDefinition = new DataDefinition();
			referencedByDefinition = new DataDefinition();
			sourceColumnsDefinition = new DataDefinition();
			destinationColumnsDefinition = new DataDefinition();
		}

		/// <summary>
		/// Child elements with other names are ignored, and if a section element appears more than
		/// once, the last one wins. A missing attribute leaves its column name null. A null root
		/// leaves all column names null and all sections empty.
		/// </summary>
		public RelationTabDefinition(Facility facility, XmlElement root)
			: base(facility, root)
		{
			if (root != null)
			{
				foreach (XmlNode node in root.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element != null)
					{
						switch (element.Name)
						{
							case "References": referencesDefinition = new DataDefinition(element); break;
							case "ReferencedBy": referencedByDefinition = new DataDefinition(element); break;
							case "SourceColumns": sourceColumnsDefinition = new DataDefinition(element); break;
							case "DestinationColumns": destinationColumnsDefinition = new DataDefinition(element); break;
						}
					}
				}

				// These attribute names must match the ones SaveDefinition writes. They differ
				// from the field names: for example, ReferencesConstraintName fills
				// referencesContraintNameColumn.
				if (root.HasAttribute("ReferencesConstraintName"))
					referencesContraintNameColumn = root.GetAttribute("ReferencesConstraintName");
				if (root.HasAttribute("ReferencesTableName"))
					referencesTableNameColumn = root.GetAttribute("ReferencesTableName");
				if (root.HasAttribute("ReferencesTableOwner"))
					referencesTableOwnerColumn = root.GetAttribute("ReferencesTableOwner");
				if (root.HasAttribute("ReferencesTableSchema"))
					referencesTableSchemaColumn = root.GetAttribute("ReferencesTableSchema");

				if (root.HasAttribute("ReferencedByConstraintName"))
					referencedByContraintNameColumn = root.GetAttribute("ReferencedByConstraintName");
				if (root.HasAttribute("ReferencedByTableName"))
					referencedByTableNameColumn = root.GetAttribute("ReferencedByTableName");
				if (root.HasAttribute("ReferencedByTableOwner"))
					referencedByTableOwnerColumn = root.GetAttribute("ReferencedByTableOwner");
				if (root.HasAttribute("ReferencedByTableSchema"))
					referencedByTableSchemaColumn = root.GetAttribute("ReferencedByTableSchema");

				if (root.HasAttribute("SourceColumnName"))
					sourceColumnNameColumn = root.GetAttribute("SourceColumnName");
				if (root.HasAttribute("DestinationColumnName"))
					destinationColumnNameColumn = root.GetAttribute("DestinationColumnName");
			}

			// Adds an empty section for any child element that was absent, so later calls never
			// see null.
			if (referencesDefinition == null)
				referencesDefinition = new DataDefinition();
			if (referencedByDefinition == null)
				referencedByDefinition = new DataDefinition();
			if (sourceColumnsDefinition == null)
				sourceColumnsDefinition = new DataDefinition();
			if (destinationColumnsDefinition == null)
				destinationColumnsDefinition = new DataDefinition();
		}

		/// <summary>
		/// Builds a new DataDefinition from each source section, so the copy does not share section
		/// objects with the original. Strings are assigned directly.
		/// </summary>
		public RelationTabDefinition(RelationTabDefinition copy)
			: base(copy)
		{
			referencesDefinition = new DataDefinition(copy.referencesDefinition);
			referencedByDefinition = new DataDefinition(copy.referencedByDefinition);
			sourceColumnsDefinition = new DataDefinition(copy.sourceColumnsDefinition);
			destinationColumnsDefinition = new DataDefinition(copy.destinationColumnsDefinition);

			referencesContraintNameColumn = copy.referencesContraintNameColumn;
			referencesTableNameColumn = copy.referencesTableNameColumn;
			referencesTableOwnerColumn = copy.referencesTableOwnerColumn;
			referencesTableSchemaColumn = copy.referencesTableSchemaColumn;

			referencedByContraintNameColumn = copy.referencedByContraintNameColumn;
			referencedByTableNameColumn = copy.referencedByTableNameColumn;
			referencedByTableOwnerColumn = copy.referencedByTableOwnerColumn;
			referencedByTableSchemaColumn = copy.referencedByTableSchemaColumn;

			sourceColumnNameColumn = copy.sourceColumnNameColumn;
			destinationColumnNameColumn = copy.destinationColumnNameColumn;
		}

		/// <summary>
		/// Saves the trl definition to an XmlElement.
		/// </summary>
		/// <param name="rootElement">The definition element of the parent definition.</param>
		public override void SaveDefinition(XmlElement rootElement)
		{
			// Writes base data first, then the four sections as new child elements in fixed order,
			// then the attributes. rootElement must belong to a document, because its
			// OwnerDocument creates the children. An attribute is set only for a non-null value,
			// so a definition loaded without an attribute saves without it.
			base.SaveDefinition(rootElement);

			XmlElement element = rootElement.OwnerDocument.CreateElement("References");
			referencesDefinition.Save(element);
			rootElement.AppendChild(element);

			element = rootElement.OwnerDocument.CreateElement("ReferencedBy");
			referencedByDefinition.Save(element);
			rootElement.AppendChild(element);

			element = rootElement.OwnerDocument.CreateElement("SourceColumns");
			sourceColumnsDefinition.Save(element);
			rootElement.AppendChild(element);

			element = rootElement.OwnerDocument.CreateElement("DestinationColumns");
			destinationColumnsDefinition.Save(element);
			rootElement.AppendChild(element);

			if (referencesContraintNameColumn != null)
				rootElement.SetAttribute("ReferencesConstraintName", referencesContraintNameColumn);
			if (referencesTableNameColumn != null)
				rootElement.SetAttribute("ReferencesTableName", referencesTableNameColumn);
			if (referencesTableOwnerColumn != null)
				rootElement.SetAttribute("ReferencesTableOwner", referencesTableOwnerColumn);
			if (referencesTableSchemaColumn != null)
				rootElement.SetAttribute("ReferencesTableSchema", referencesTableSchemaColumn);

			if (referencedByContraintNameColumn != null)
				rootElement.SetAttribute("ReferencedByConstraintName", referencedByContraintNameColumn);
			if (referencedByTableNameColumn != null)
				rootElement.SetAttribute("ReferencedByTableName", referencedByTableNameColumn);
			if (referencedByTableOwnerColumn != null)
				rootElement.SetAttribute("ReferencedByTableOwner", referencedByTableOwnerColumn);
			if (referencedByTableSchemaColumn != null)
				rootElement.SetAttribute("ReferencedByTableSchema", referencedByTableSchemaColumn);

			if (sourceColumnNameColumn != null)
				rootElement.SetAttribute("SourceColumnName", sourceColumnNameColumn);
			if (destinationColumnNameColumn != null)
				rootElement.SetAttribute("DestinationColumnName", destinationColumnNameColumn);
		}

		/// <summary>
		/// Returns true if the server version supports any version of this section.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns>True if the server version can handle this section.</returns>
		public override bool CanHandle(IConnection connection)
		{
			// Both column sections need a version for the connection, plus at least one of the two
			// direction sections. Example: source, destination and references versions found with
			// referencedBy null gives true. A missing destination version gives false regardless
			// of the rest.
			return sourceColumnsDefinition.GetVersion(connection) != null && destinationColumnsDefinition.GetVersion(connection) != null
				&& (referencedByDefinition.GetVersion(connection) != null || referencesDefinition.GetVersion(connection) != null);
		}

		/// <summary>
		/// Create a copy of this instance.
		/// </summary>
		/// <returns>The copy.</returns>
		public override object Clone()
		{
			// Goes through the copy constructor, so the copy's section objects are separate from
			// this instance's.
			return new RelationTabDefinition(this);
		}
	}
}

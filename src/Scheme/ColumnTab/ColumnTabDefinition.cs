/*
 * Holds the column-tab settings of an ODBC scheme definition: six strings, each naming a column.
 * They can be set through properties, read from XML attributes or copied from another definition,
 * and SaveDefinition writes them back. A field that was never set stays null, and a null field is
 * not written, so loading and then saving a definition keeps the same set of attributes.
 */
using System.Xml;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ColumnTab
{
    /// <summary>
    /// Provides a definition for a column tab of a object on a ODBC connection.
    /// </summary>
    public sealed class ColumnTabDefinition : BasicTabDefinition
    {
        /// <summary>
        /// Each field is null until it is set or read from XML; null marks it as unset.
        /// </summary>
        private string nameColumn;
        private string datatypeColumn;
        private string commentColumn;
        private string allowNullColumn;
        private string primaryKeyColumn;
        private string columnSizeColumn;

        public string NameColumn
        {
            get { return nameColumn; }
            set { nameColumn = value; }
        }

        public string DatatypeColumn
        {
            get { return datatypeColumn; }
            set { datatypeColumn = value; }
        }

        public string ColumnSizeColumn
        {
            get { return columnSizeColumn; }
            set { columnSizeColumn = value; }
        }

        public string CommentColumn
        {
            get { return commentColumn; }
            set { commentColumn = value; }
        }

        public string AllowNullColumn
        {
            get { return allowNullColumn; }
            set { allowNullColumn = value; }
        }

        public string PrimaryKeyColumn
        {
            get { return primaryKeyColumn; }
            set { primaryKeyColumn = value; }
        }

        /// <summary>
        /// Creates a copy from a ColumnTabDefinition object.
        /// </summary>
        /// <param name="copy">The definition to copy data from.</param>
        public ColumnTabDefinition(ColumnTabDefinition copy)
            : base(copy)
        {
            // base(copy) has already copied the base part; the copy then shares the same six
            // string instances, which cannot change.
            this.commentColumn = copy.commentColumn;
            this.datatypeColumn = copy.datatypeColumn;
            this.columnSizeColumn = copy.columnSizeColumn;
            this.nameColumn = copy.nameColumn;
            this.allowNullColumn = copy.allowNullColumn;
            this.primaryKeyColumn = copy.primaryKeyColumn;
        }

        /// <summary>
        /// Initializes a new instance of the ColumnTabDefinition class from the attributes of an XML element.
        /// </summary>
        public ColumnTabDefinition(Facility facility, XmlElement root)
            : base(facility, root)
        {
            // A null root leaves every field null once the base constructor has run. A missing
            // attribute also leaves its field null, while an attribute that is present but empty
            // is stored as an empty string.
            if (root != null)
            {
                if (root.HasAttribute("NameColumn"))
                    nameColumn = root.GetAttribute("NameColumn");

                // The attribute is spelled DataTypeColumn, with a capital T unlike the field.
                // SaveDefinition writes the same spelling, so loading and saving agree.
                if (root.HasAttribute("DataTypeColumn"))
                    datatypeColumn = root.GetAttribute("DataTypeColumn");

                if (root.HasAttribute("ColumnSizeColumn"))
                    columnSizeColumn = root.GetAttribute("ColumnSizeColumn");

                if (root.HasAttribute("CommentColumn"))
                    commentColumn = root.GetAttribute("CommentColumn");

                if (root.HasAttribute("AllowNullColumn"))
                    allowNullColumn = root.GetAttribute("AllowNullColumn");

                if (root.HasAttribute("PrimaryKeyColumn"))
                    primaryKeyColumn = root.GetAttribute("PrimaryKeyColumn");
            }
        }

        /// <summary>
        /// All six fields stay null.
        /// </summary>
        public ColumnTabDefinition(Facility facility)
            : base(facility)
        {
        }

        /// <summary>
        /// Saves the definitions to XML.
        /// </summary>
        /// <param name="rootElement">The XmlElement to save the definitions into.</param>
        public override void SaveDefinition(XmlElement rootElement)
        {
            // Base attributes are written first, then only the non-null fields. An empty string is
            // not null, so a value loaded as empty is written back as an empty attribute.
            base.SaveDefinition(rootElement);

            if (nameColumn != null)
                rootElement.SetAttribute("NameColumn", nameColumn);

            if (datatypeColumn != null)
                rootElement.SetAttribute("DataTypeColumn", datatypeColumn);

            if (columnSizeColumn != null)
                rootElement.SetAttribute("ColumnSizeColumn", columnSizeColumn);

            if (commentColumn != null)
                rootElement.SetAttribute("CommentColumn", commentColumn);

            if (allowNullColumn != null)
                rootElement.SetAttribute("AllowNullColumn", allowNullColumn);

            if (primaryKeyColumn != null)
                rootElement.SetAttribute("PrimaryKeyColumn", primaryKeyColumn);
        }

        /// <summary>
        /// Built through the copy constructor, so the base part and all six fields are both carried
        /// over.
        /// </summary>
        public override object Clone()
        {
            return new ColumnTabDefinition(this);
        }
    }
}

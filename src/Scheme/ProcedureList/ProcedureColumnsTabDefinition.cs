//
// FILENAME: ProcedureColumnsTabDefinition.cs
//
// NOTES:  Columns Definitions Tab for Procedures
//
using System.Collections.Generic;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.ProcedureList
{
    /// <summary>
    /// Procedure List Column
    /// </summary>
    internal sealed class ProcedureColumnsTabDefinition : BasicTabDefinition
    {
        /// <summary>
        /// The same attribute name is used when reading from and writing to the XML element.
        /// </summary>
        private const string NameColTitle = "NameColumn";
        /// <summary>
        /// Stays null unless set or read from XML.
        /// </summary>
        private string _nameColumn = null;

        public ProcedureColumnsTabDefinition(Quest.Toad.Util.Facility facility)
            : base(facility)
        {
        }

        public ProcedureColumnsTabDefinition(ProcedureColumnsTabDefinition copy)
            : base(copy)
        {
            // Used by Clone so the copy keeps the name column.
            this._nameColumn = copy._nameColumn;
        }

        public ProcedureColumnsTabDefinition(Quest.Toad.Util.Facility facility, System.Xml.XmlElement root)
            : base(facility, root)
        {
            // A null root or a missing attribute leaves the name column null.
            if (root != null && root.HasAttribute(NameColTitle))
            {
                this._nameColumn = root.GetAttribute(NameColTitle);
            }
        }

        public string NameColumn
        {
            get
            {
                return this._nameColumn;
            }
            set
            {
                this._nameColumn = value;
            }
        }

        public override void SaveDefinition(System.Xml.XmlElement rootElement)
        {
            base.SaveDefinition(rootElement);

            // Only a non-null value is written, so a definition saved without a name column
            // reloads with null again.
            if (this._nameColumn != null)
            {
                rootElement.SetAttribute(NameColTitle, this._nameColumn);
            }
        }

        public override object Clone()
        {
            return new ProcedureColumnsTabDefinition(this);
        }
    }
}

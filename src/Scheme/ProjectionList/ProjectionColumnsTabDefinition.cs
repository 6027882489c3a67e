//
// FILENAME: ProjectionColumnsTabDefinition.cs
//
// NOTES:  Columns Definitions Tab for Projections
//
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.ProjectionList
{
    internal sealed class ProjectionColumnsTabDefinition : BasicTabDefinition
    {
        /// <summary>
        /// Attribute name shared by the XML constructor and SaveDefinition.
        /// </summary>
        private const string NameColTitle = "NameColumn";
        /// <summary>
        /// Null means no name column is configured.
        /// </summary>
        private string _nameColumn = null;

        public ProjectionColumnsTabDefinition(Quest.Toad.Util.Facility facility)
            : base(facility)
        {
        }

        public ProjectionColumnsTabDefinition(ProjectionColumnsTabDefinition copy)
            : base(copy)
        {
            // Clone relies on this to carry the name column to the copy.
            this._nameColumn = copy._nameColumn;
        }

        public ProjectionColumnsTabDefinition(Quest.Toad.Util.Facility facility, System.Xml.XmlElement root)
            : base(facility, root)
        {
            // Missing attribute or null root keeps the field null.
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

            // Nothing is written when the name column is null, which reloads to the same null
            // state.
            if (this._nameColumn != null)
            {
                rootElement.SetAttribute(NameColTitle, this._nameColumn);
            }
        }

        public override object Clone()
        {
            return new ProjectionColumnsTabDefinition(this);
        }
    }
}

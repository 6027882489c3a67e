/*
 * Holds a foreign-key tab definition that adds an optional name-column setting to the basic tab
 * definition. The setting is read from and written to an XML attribute named NameColumn, so a
 * saved value round-trips through the XML constructor and SaveDefinition, and Clone carries it
 * over through the copy constructor.
 */
using System.Xml;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ForeignKeysTab
{
    sealed class FKTabDefinition : BasicTabDefinition
    {
        public FKTabDefinition(Facility facility) : base(facility) {}
        /// <summary>
        /// Copy constructor used by Clone; the name column is copied here after base(copy) runs.
        /// </summary>
        public FKTabDefinition(FKTabDefinition copy)
            : base(copy)
        {
            _nameColumn = copy._nameColumn;
        }

        public FKTabDefinition(Facility facility, XmlElement root)
            : base(facility, root)
        {
            // A null root or a missing attribute leaves the name column null, and SaveDefinition
            // then writes no attribute.
            if (root != null)
            {
                if (root.HasAttribute(NameColTitle))
                {
                    _nameColumn = root.GetAttribute(NameColTitle);
                }
            }
        }

        private string _nameColumn;

        public string NameColumn
        {
            get { return _nameColumn; }
            set { _nameColumn = value; }
        }

        private const string NameColTitle = "NameColumn";
        public override void SaveDefinition(XmlElement rootElement)
        {
            base.SaveDefinition(rootElement);
            if (_nameColumn != null)
            {
                rootElement.SetAttribute(NameColTitle, _nameColumn);
            }
        }

        public override object Clone()
        {
            return new FKTabDefinition(this);
        }
    }
}

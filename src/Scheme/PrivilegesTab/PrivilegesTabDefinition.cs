using System.Xml;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.PrivilegesTab
{
    /// <summary>
    /// Definition for the privileges tab
    /// </summary>
    internal sealed class PrivilegesTabDefinition : BasicTabDefinition
    {
        /// <summary>
        /// Attribute name under which the name column is stored.
        /// </summary>
        private const string NameColTitle = "NameColumn";

        /// <summary>
        /// The column that holds the name
        /// </summary>
        public string NameColumn
        {
            get { return _nameColumn; }
            set { _nameColumn = value; }
        }
        private string _nameColumn;

        /// <summary>
        /// Create a new definition
        /// </summary>
        /// <param name="facility"></param>
        public PrivilegesTabDefinition(Facility facility)
            : base(facility)
        {
        }

        /// <summary>
        /// Create a copy of the given definition
        /// </summary>
        /// <param name="copy"></param>
        public PrivilegesTabDefinition(PrivilegesTabDefinition copy)
            : base(copy)
        {
            _nameColumn = copy._nameColumn;
        }

        /// <summary>
        /// Create a defintion from an XmlElement
        /// </summary>
        /// <param name="facility"></param>
        /// <param name="root"></param>
        public PrivilegesTabDefinition(Facility facility, XmlElement root)
            : base(facility, root)
        {
            if (root != null)
            {
                if (root.HasAttribute(NameColTitle))
                {
                    _nameColumn = root.GetAttribute(NameColTitle);
                }
            }
        }

        /// <summary>
        /// Save all settings in the xmlelement
        /// </summary>
        /// <param name="rootElement"></param>
        public override void SaveDefinition(XmlElement rootElement)
        {
            base.SaveDefinition(rootElement);
            // A null name column writes no attribute, so a loaded definition keeps it null.
            if (_nameColumn != null)
            {
                rootElement.SetAttribute(NameColTitle, _nameColumn);
            }
        }

        /// <summary>
        /// Clone this item
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new PrivilegesTabDefinition(this);
        }
    }
}

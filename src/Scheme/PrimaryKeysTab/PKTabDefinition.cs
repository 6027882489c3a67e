/*
 * Extends the basic tab definition with an optional name-column setting. The setting is read from
 * and written to a NameColumn XML attribute and carried over when the definition is copied. An
 * absent attribute leaves the value null, and a null value is not written, so loading and saving
 * preserve whether the attribute exists.
 */
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Util;
using System.Xml;

namespace Quest.Toad.Odbc.Scheme.PrimaryKeysTab
{
    sealed class PKTabDefinition : BasicTabDefinition
    {
        const string NameColTitle = "NameColumn";
        string _nameColumn;

        public PKTabDefinition(Facility facility)
            : base(facility)
        {
        }

        public PKTabDefinition(PKTabDefinition copy)
            : base(copy)
        {
            // Clone relies on this copy constructor, so any field added to this class must also be
            // copied here.
            _nameColumn = copy._nameColumn;
        }

        public PKTabDefinition(Facility facility, XmlElement root)
            : base(facility, root)
        {
            if (root != null && root.HasAttribute(NameColTitle))
            {
                _nameColumn = root.GetAttribute(NameColTitle);
            }
        }

        public string NameColumn
        {
            get
            {
                return _nameColumn;
            }
            set
            {
                _nameColumn = value;
            }
        }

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
            return new PKTabDefinition(this);
        }
    }
}

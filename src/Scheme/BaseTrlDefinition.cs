using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme
{
    /// <summary>
    /// Basic definition that is used for the most TRL-element in the Scheme-tree.
    /// </summary>
    public class BaseTrlDefinition : ICloneable
    {
        private string _id;
        /// <summary>
        /// The id of this trl-element.
        /// </summary>
        public string Id
        {
            get { return _id; }
        }
        /// <summary>
        /// Only code in the same assembly may assign the id; clones carry it over.
        /// </summary>
        internal void AssignId(string id)
        {
            _id = id;
        }

        private string name;
        /// <summary>
        /// The name of this trl-element.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string description;
        /// <summary>
        /// A description of this trl-element
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// The implementation of this trl-element.
        /// </summary>
        public BaseTrlImplementation BaseTrlImplementation
        {
            // The implementation comes from the facility's shared instance, so every definition on
            // one facility returns the same object.
            get { return (BaseTrlImplementation)facility.Instance; }
        }

        private readonly Facility facility;
        /// <summary>
        /// The facility that contains this trl-element.
        /// </summary>
        public Facility Facility
        {
            get { return facility; }
        }

        /// <summary>
        /// Create a new definition.
        /// </summary>
        /// <param name="facility"></param>
        public BaseTrlDefinition(Facility facility)
        {
            this.facility = facility;
        }

        /// <summary>
        /// Create a copy of a definition.
        /// </summary>
        /// <param name="copy"></param>
        protected BaseTrlDefinition(BaseTrlDefinition copy)
        {
            _id = copy._id;
            name = copy.name;
            description = copy.description;
            // The facility is shared by reference, not copied.
            facility = copy.facility;
        }

        /// <summary>
        /// Create a definition based on an element in the definition file.
        /// </summary>
        /// <param name="facility"></param>
        /// <param name="rootElem"></param>
        public BaseTrlDefinition(Facility facility, XmlElement rootElem)
            : this(facility)
        {
            // A null element leaves name and description null.
            if (rootElem != null)
            {
                name = rootElem.GetAttribute("Name");
                description = rootElem.GetAttribute("Description");
            }
        }

        /// <summary>
        /// Saves all settings that are added by this class in its XML-element
        /// </summary>
        /// <param name="rootElement"></param>
        public virtual void SaveDefinition(XmlElement rootElement)
        {
            // The facility path is written here but not read back by the XML constructor; the
            // caller supplies the facility when loading.
            rootElement.SetAttribute("Facility", facility.Path);
            rootElement.SetAttribute("Name", name);
            rootElement.SetAttribute("Description", description);
        }

        /// <summary>
        /// Can this item handle the given connection?
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public virtual bool CanHandle(IConnection connection)
        {
            return true;
        }

        /// <summary>
        /// Clone this item into a new item.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            return new BaseTrlDefinition(this);
        }

        /// <summary>
        /// Get a readable representation of this item.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // May return null when no description was loaded.
            return description;
        }

        /// <summary>
        /// Find the value of the first column with one of the names indicated. Return null of no column is matching or the value is null.
        /// </summary>
        /// <param name="row">The row to get the data from</param>
        /// <param name="column">One or more (separated by /) columnnames</param>
        /// <returns></returns>
        public static object FindColumnData(FastRow row, string column)
        {
            if (String.IsNullOrEmpty(column))
            {
                return null;
            }
            foreach (string col in column.Split('/'))
            {
                // Names are tried in the order given; names that match no column are skipped.
                int index = row.Table.Columns.IndexOf(col);
                if (index >= 0)
                {
                    return row[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Find the string representation of the first column with one of the names indicated. Return null of no column is matching or the value is null.
        /// </summary>
        /// <param name="row">The row to get the data from</param>
        /// <param name="column">One or more (separated by /) columnnames</param>
        /// <returns></returns>
        public static string FindColumnString(FastRow row, string column)
        {
            object data = FindColumnData(row, column);
            if (data != null)
            {
                // A DBNull value gives an empty string, not null; null only means no column
                // matched.
                return data.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Find the value of the first column with one of the names indicated. Return null of no column is matching or the value is null.
        /// </summary>
        /// <param name="row">The row to get the data from</param>
        /// <param name="column">One or more (separated by /) columnnames</param>
        /// <returns></returns>
        public static object FindColumnData(DataRow row, string column)
        {
            if (String.IsNullOrEmpty(column))
            {
                return null;
            }
            foreach (string col in column.Split('/'))
            {
                int index = row.Table.Columns.IndexOf(col);
                if (index >= 0)
                {
                    return row[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Find the string representation of the first column with one of the names indicated. Return null of no column is matching or the value is null.
        /// </summary>
        /// <param name="row">The row to get the data from</param>
        /// <param name="column">One or more (separated by /) columnnames</param>
        /// <returns></returns>
        public static string FindColumnString(DataRow row, string column)
        {
            object data = FindColumnData(row, column);
            if (data != null)
            {
                return data.ToString();
            }
            else
            {
                return null;
            }
        }
    }
}

/*
 * Pairs a DataDefinition with an id and a description, and uses the description both as its
 * display text and as its sort key.
 */
using System;

namespace Quest.Toad.Odbc.Scheme
{
    public sealed class DataDefinitionItem : IComparable
    {
        private DataDefinition definition;
        private string id;
        private string description;

        public DataDefinition Definition
        {
            get { return definition; }
            set { definition = value; }
        }
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public DataDefinitionItem(DataDefinition definition, string id, string description)
        {
            this.definition = definition;
            this.id = id;
            this.description = description;
        }

        public override string ToString()
        {
            return description;
        }
        #region IComparable Members

        /// <summary>
        /// Orders by Description with a culture-sensitive comparison; a non-DataDefinitionItem
        /// argument fails the cast, and a null argument or null description throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            DataDefinitionItem other = (DataDefinitionItem)obj;
            return Description.CompareTo(other.Description);
        }

        #endregion
    }
}

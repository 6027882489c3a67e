using System;
using System.Collections.Specialized;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.BasicTab
{
    /// <summary>
    /// A generic definition used for showing data in a tab.
    /// </summary>
    public class BasicTabDefinition : BaseTrlDefinition
    {
        /// <summary>
        /// Holds the per-connection SQL versions; CanHandle depends on it.
        /// </summary>
        private DataDefinition definition;

        /// <summary>
        /// The generic data definition.
        /// </summary>
        public DataDefinition Definition
        {
            get { return definition; }
            set { definition = value; }
        }

        private bool cardView;

        /// <summary>
        /// Switch to cardview instead of a grid.
        /// </summary>
        public bool CardView
        {
            get { return cardView; }
            set { cardView = value; }
        }

        private readonly StringCollection hiddenColumns = new StringCollection();
        private readonly StringCollection columnOrder = new StringCollection();
        /// <summary>
        /// True by default; a definition read from a file without the attribute keeps it.
        /// </summary>
        private bool onlyShowSpecifiedColumns = true;

        /// <summary>
        /// Get or specify if only columns should be shown, that are included in the columnorder. Default is true
        /// </summary>
        public bool OnlyShowSpecifiedColumns
        {
            get { return onlyShowSpecifiedColumns; }
            set { onlyShowSpecifiedColumns = value; }
        }

        /// <summary>
        /// The list of columnnames that should be hidden in a grid.
        /// </summary>
        public StringCollection HiddenColumns
        {
            get { return hiddenColumns; }
        }

        /// <summary>
        /// The order of the columns in the grid represented as a list of column names
        /// </summary>
        public StringCollection ColumnOrder
        {
            get { return columnOrder; }
        }

        /// <summary>
        /// Creates a new instance of this definition
        /// </summary>
        /// <param name="facility"></param>
        public BasicTabDefinition(Facility facility)
            : base(facility)
        {
            definition = new DataDefinition();
        }

        /// <summary>
        /// Creates a new instance based on data from an xml-file.
        /// </summary>
        /// <param name="facility"></param>
        /// <param name="root"></param>
        public BasicTabDefinition(Facility facility, XmlElement root)
            : base(facility, root)
        {
            // The data definition reads the same element, so its contents sit beside the
            // attributes written here.
            definition = new DataDefinition(root);
            if (root != null)
            {
                if (root.HasAttribute("CardView"))
                {
                    // Only the exact text "True" switches the card view on.
                    if (root.GetAttribute("CardView") == "True")
                    {
                        cardView = true;
                    }
                }
                if (root.HasAttribute("OnlyOrdered"))
                {
                    onlyShowSpecifiedColumns = root.GetAttribute("OnlyOrdered") == "True";
                }

                // Child elements keep document order, and that order becomes the column order.
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name == "HiddenColumn")
                    {
                        hiddenColumns.Add(node.InnerText);
                    }
                    else if (node.Name == "ColumnOrder")
                    {
                        columnOrder.Add(node.InnerText);
                    }
                }
            }

        }

        /// <summary>
        /// Creates a copy of a definition.
        /// </summary>
        /// <param name="copy"></param>
        public BasicTabDefinition(BasicTabDefinition copy)
            : base(copy)
        {
            // The data definition and both lists are copied, so editing a clone leaves the
            // original unchanged.
            definition = new DataDefinition(copy.definition);
            cardView = copy.cardView;
            onlyShowSpecifiedColumns = copy.onlyShowSpecifiedColumns;
            foreach (String name in copy.hiddenColumns)
            {
                hiddenColumns.Add(name);
            }
            foreach (String name in copy.columnOrder)
            {
                columnOrder.Add(name);
            }
        }

        /// <summary>
        /// Saves all settings.
        /// </summary>
        /// <param name="rootElement"></param>
        public override void SaveDefinition(XmlElement rootElement)
        {
            base.SaveDefinition(rootElement);

            // The base attributes and data definition go first; the hidden and order elements are
            // appended after them.
            definition.Save(rootElement);
            if (cardView)
            {
                rootElement.SetAttribute("CardView", "True");
            }
            // A false value is written too, as a missing attribute reads back as true.
            rootElement.SetAttribute("OnlyOrdered", onlyShowSpecifiedColumns ? "True" : "False");
            foreach (String name in hiddenColumns)
            {
                XmlElement hidden = rootElement.OwnerDocument.CreateElement("HiddenColumn");
                hidden.InnerText = name;
                rootElement.AppendChild(hidden);
            }
            foreach (String name in columnOrder)
            {
                XmlElement order = rootElement.OwnerDocument.CreateElement("ColumnOrder");
                order.InnerText = name;
                rootElement.AppendChild(order);
            }
        }

        /// <summary>
        /// Returns true if a statement or version is defined for the connection
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public override bool CanHandle(IConnection connection)
        {
            // The tab is offered only when the data definition has a version for this connection.
            return (definition.GetVersion(connection) != null);
        }

        /// <summary>
        /// Clones this definition.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new BasicTabDefinition(this);
        }
    }
}

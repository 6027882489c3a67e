using System;
using System.Xml;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.IndexTab
{
    /// <summary>
    /// Provides a basic implementation for handling the index tree tab.
    /// </summary>
    public sealed class IndexTabImplementation : BaseTrlImplementation
    {
        /// <summary>
        /// Shared single instance; the field is public and writable, so callers should read it
        /// rather than construct new ones.
        /// </summary>
        public static IndexTabImplementation Instance = new IndexTabImplementation();

        public static Facility Facility
        {
            get
            {
                // A new lookup runs on every read; the key string must match the facility path
                // registered for the ODBC index tab.
                return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:Index");
            }
        }

        /// <summary>
        /// Returns a specific configuration control.
        /// </summary>
        /// <returns>An instance of the IndexTabConfigControl.</returns>
        public override SchemeConfigControl ConfigurationControl()
        {
            return new IndexTabConfigControl();
        }

        /// <summary>
        /// Constructs a ITrl instance based on the definition.
        /// </summary>
        /// <param name="connection">The connection to perform the queries over.</param>
        /// <param name="path">The TRL path context from which the structure was found.</param>
        /// <param name="definition">The definition which was used to create this instance.</param>
        /// <returns>A constructed TRL instance.</returns>
        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            // The cast throws InvalidCastException if the definition is not a BasicTabDefinition.
            BasicTabDefinition objectDef = (BasicTabDefinition)definition;

            // Each child row is turned into a node later through CreateChildTrl, not here.
            return new IndexTabBackgroundData(objectDef, path, connection,
                new CreateTrlCallback(CreateChildTrl));
        }

        private static ITrl CreateChildTrl(ITrl parent, FastRow row)
        {
            // The parent must expose its scheme definition, and that definition must be an
            // IndexTabDefinition; either cast throws otherwise.
            ITrlSchemeDefinition parentInfo = (ITrlSchemeDefinition)parent;
            IndexTabDefinition parentDef = (IndexTabDefinition)parentInfo.Definition;

            string indexName = BaseTrlDefinition.FindColumnString(row, parentDef.IndexNameColumn);
            // Convert.ToInt32 maps a null value to 0, so a missing non-unique flag reads as a
            // unique index.
            int nonUniqueValue = Convert.ToInt32(BaseTrlDefinition.FindColumnData(row, parentDef.NonUniqueColumn));

            // Any positive value counts as non-unique, for example 1 from a driver that reports it
            // as a number; 0 or a negative value means unique.
            bool nonUnique = nonUniqueValue > 0;

            // The index node is located relative to the parent's string form, which serves as its
            // path context.
            return new IndexTrl(nonUnique, parent.ToString(), indexName, parent.Connection);
        }

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            return new IndexTabDefinition(facility, rootElement);
        }
    }
}

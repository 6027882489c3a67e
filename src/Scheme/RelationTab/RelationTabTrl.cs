/*
 * Loads the foreign-key relations of a database object in the background and exposes them as TRL
 * objects for an ER diagram. BackgroundData runs up to two configured queries, and FetchReferences
 * turns each result row into a RelationEntry holding a constraint-side TRL, a table-side TRL and,
 * through ResolveEntryColumns, the column names of each side. The two entry arrays are kept in a
 * RelationData object. GetReferedTo and GetReferedBy later rebuild ITrl objects from those
 * strings, and CreateColumnTrls adds one TRL per column. Show hands this object to a diagram
 * control.
 */
namespace Quest.Toad.Odbc.Scheme.RelationTab
{
    using Quest.FastData;
    using Quest.Toad.Cache;
    using Quest.Toad.Db;
    using Quest.Toad.Diagramming;
    using Quest.Toad.Trl;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Windows.Forms;

    public sealed class RelationTabTrl : BackgroundCachedTrl, ITrlShowExtended, ITrlSchemeDefinition, ITrlRelation
    {
        #region Overrides from BackgroundCachedTrl

        protected override object BackgroundData
        {
            get
            {
                var data = new RelationData();

                // When a definition has no version for this connection, its array stays null, and
                // the matching Get method then returns an empty array.
                var version = definition.ReferencedByDefinition.GetVersion(Connection);
                var availableParameters = new Dictionary<string, object>();
                // These values are shared by both queries; the owner is taken from the first extra
                // element of this object's path.
                availableParameters["Schema"] = Parser.Schema;
                availableParameters["Object"] = Parser.DatabaseObject;
                availableParameters["Owner"] = Parser.Extra[0];
                if (version != null)
                {
                    // The ReferencedBy definition fills ReferedTo with referedTo set to true, and
                    // the References definition fills ReferedBy with it set to false.
                    data.ReferedTo = FetchReferences(version,
                        definition.ReferencedByTableNameColumn,
                        definition.ReferencedByTableSchemaColumn,
                        definition.ReferencedByTableOwnerColumn,
                        definition.ReferencedByContraintNameColumn,
                        availableParameters, true);
                }

                version = definition.ReferencesDefinition.GetVersion(Connection);
                if (version != null)
                {
                    data.ReferedBy = FetchReferences(version,
                        definition.ReferencesTableNameColumn,
                        definition.ReferencesTableSchemaColumn,
                        definition.ReferencesTableOwnerColumn,
                        definition.ReferencesContraintNameColumn,
                        availableParameters, false);
                }

                return data;
            }
        }

        SimpleObjectCache.RelationEntry[] FetchReferences(DataVersion version,
            string tableColumn, string schemaColumn, string ownerColumn, string constraintColumn,
            Dictionary<string, object> availableParameters, bool referedTo)
        {
            // The background connection is used only while background processing is on. The
            // finally block releases it even when a query or a column lookup throws.
            var conn = Connection.Db(BackgroundProcessing ? ConnectionType.Background : ConnectionType.System);
            try
            {
                if (version.SetSchemaFirst)
                {
                    Connection.ChangeSchema(conn, Parser.Schema);
                }

                // The version supplies either SQL text or a schema name, and GetParameters picks
                // from the dictionary the values that text needs.
                var adapter = Connection.Adapter(conn, version.SqlOrSchema, version.GetParameters(availableParameters));
                var table = new FastTable();
                adapter.Fill(table);

                var entries = new List<SimpleObjectCache.RelationEntry>();
                foreach (FastRow row in table.Rows)
                {
                    SimpleObjectCache.RelationEntry entry = new SimpleObjectCache.RelationEntry();
                    string objectName = BaseTrlDefinition.FindColumnString(row, tableColumn);
                    string ownerName = BaseTrlDefinition.FindColumnString(row, ownerColumn);
                    string schemaName = BaseTrlDefinition.FindColumnString(row, schemaColumn);
                    string constraintName = BaseTrlDefinition.FindColumnString(row, constraintColumn);
                    // The name must be set before ResolveEntryColumns runs, because that method
                    // passes entry.Name as the Constraint parameter.
                    entry.Name = constraintName;

                    // Build constrain first, because it contain references to the source table
                    TrlParser p = new TrlParser(this);
                    // Cutting the extras down to the owner alone keeps any further path segments
                    // of this tab out of the constraint TRL.
                    p.Extra = new string[] { p.Extra[0] };
                    // The two ResolveEntryColumns calls take opposite flags. With referedTo true,
                    // this object's columns go to ReferedToItems through the destination query,
                    // and the row's table columns go to ReferedFromItems through the source query,
                    // which matches the assignment below.
                    ResolveEntryColumns(conn, p, entry, !referedTo);
                    string constraintTrl = p.Trl;

                    // Build table trl
                    p.DatabaseObject = objectName;
                    p.Schema = schemaName;
                    p.Extra[0] = ownerName;
                    ResolveEntryColumns(conn, p, entry, referedTo);
                    string tableTrl = p.Trl;

                    // Add create relation
                    if (referedTo)
                    {
                        entry.ReferedFrom = tableTrl;
                        entry.ReferedTo = constraintTrl;
                    }
                    else
                    {
                        entry.ReferedFrom = constraintTrl;
                        entry.ReferedTo = tableTrl;
                    }

                    entries.Add(entry);
                }
                return entries.ToArray();
            }
            finally
            {
                Connection.Release(conn);
            }
        }

        void ResolveEntryColumns(IDbConnection conn, TrlParser parser, SimpleObjectCache.RelationEntry entry, bool sourceColumns)
        {
            // Parameters come from the parser passed in, so the same method serves both the
            // constraint side and the table side of an entry.
            var availableParameters = new Dictionary<string, object>();
            availableParameters["Schema"] = parser.Schema;
            availableParameters["Object"] = parser.DatabaseObject;
            availableParameters["Owner"] = parser.Extra[0];
            availableParameters["Constraint"] = entry.Name;

            var version = sourceColumns ? definition.SourceColumnsDefinition.GetVersion(Connection) : definition.DestinationColumnsDefinition.GetVersion(Connection);
            // With no version configured, the entry's column list for this side is left as it was.
            if (version == null)
            {
                return;
            }

            if (version.SetSchemaFirst)
            {
                Connection.ChangeSchema(conn, Parser.Schema);
            }

            var adapter = Connection.Adapter(conn, version.SqlOrSchema, version.GetParameters(availableParameters));
            var table = new FastTable();
            adapter.Fill(table);
            // The flag picks both the query definition and the target list, so source columns
            // always land in ReferedFromItems and destination columns in ReferedToItems.
            var destination = sourceColumns ? entry.ReferedFromItems : entry.ReferedToItems;

            string columnName = sourceColumns ? definition.SourceColumnNameColumn : definition.DestinationColumnNameColumn;
            foreach (FastRow row in table.Rows)
            {
                // Handle case where there is no columnName, and we grab all values from the row
                if (columnName == null)
                {
                    foreach (FastColumn c in table.Columns)
                    {
                        object o = row[c];
                        if (o != null && !(o is DBNull))
                        {
                            destination.Add(o.ToString());
                        }
                    }
                    continue;
                }

                destination.Add(BaseTrlDefinition.FindColumnString(row, columnName));
            }
        }
        #endregion Overrides from BackgroundCachedTrl

        #region Implementation of ITrlShow

        /// <summary>
        /// A previous ErDiagramDovControl is reused instead of being replaced; any other control,
        /// or null, leads to a new one.
        /// </summary>
        public Control Show(Control previous)
        {
            ErDiagramDovControl er_box = previous as ErDiagramDovControl;
            if (er_box == null)
            {
                er_box = new ErDiagramDovControl();
            }

            // Setting Trl points the diagram at this object, whose ITrlRelation methods supply the
            // relations.
            er_box.Trl = this;
            return er_box;
        }

        public Control Show()
        {
            return Show(null);
        }

        #endregion Implementation of ITrlShow

        #region ITrlSchemeDefinition interface

        /// <summary>
        /// Returns various definition settings associated with this trl
        /// </summary>
        public BaseTrlDefinition Definition
        {
            get { return definition; }
        }

        #endregion ITrlSchemeDefinition interface

        #region ITrlRelation interface

        public TrlRelation[] GetReferedTo()
        {
            // If Data is not a RelationData or the list is null, an empty array is returned rather
            // than null.
            RelationData data = Data as RelationData;
            if (data != null && data.ReferedTo != null)
            {
                TrlRelation[] trlRelations = new TrlRelation[data.ReferedTo.Length];
                int count = 0;
                foreach (SimpleObjectCache.RelationEntry entry in data.ReferedTo)
                {
                    // The stored TRL strings are turned back into objects on each call, so every
                    // call builds new ITrl instances.
                    ITrl referedObject = TrlScheme.CreateTrl(entry.ReferedTo, Connection);
                    ITrl referingObject = TrlScheme.CreateTrl(entry.ReferedFrom, Connection);
                    // Column TRLs can be null when the referenced object has no object-list
                    // definition with a column tab; TrlRelation receives that null as it is.
                    ITrl[] referedTrls = CreateColumnTrls(entry.ReferedToItems, referedObject);
                    ITrl[] referingTrls = CreateColumnTrls(entry.ReferedFromItems, referingObject);
                    trlRelations[count++] = new TrlRelation(entry.Name, referedObject, referedTrls, referingObject, referingTrls);
                }
                return trlRelations;
            }
            return new TrlRelation[0];
        }

        public TrlRelation[] GetReferedBy()
        {
            RelationData data = Data as RelationData;
            if (data != null && data.ReferedBy != null)
            {
                TrlRelation[] trlRelations = new TrlRelation[data.ReferedBy.Length];
                int count = 0;
                foreach (SimpleObjectCache.RelationEntry entry in data.ReferedBy)
                {
                    ITrl referedObject = TrlScheme.CreateTrl(entry.ReferedTo, Connection);
                    ITrl referingObject = TrlScheme.CreateTrl(entry.ReferedFrom, Connection);
                    ITrl[] referedTrls = CreateColumnTrls(entry.ReferedToItems, referedObject);
                    ITrl[] referingTrls = CreateColumnTrls(entry.ReferedFromItems, referingObject);
                    trlRelations[count++] = new TrlRelation(entry.Name, referedObject, referedTrls, referingObject, referingTrls);
                }
                return trlRelations;
            }
            return new TrlRelation[0];
        }

        /// <summary>
        /// Column TRLs are built only when the target TRL carries an ObjectListDefinition that has
        /// a ColumnTab; in every other case the result is null. Each path keeps the owner, adds the
        /// column tab id and then one column name, so items {"ID","NAME"} give two TRLs that differ
        /// only in the third extra.
        /// </summary>
        ITrl[] CreateColumnTrls(StringCollection items, ITrl trl)
        {
            ITrlSchemeDefinition schemeDefinition = trl as ITrlSchemeDefinition;
            if (schemeDefinition != null && items != null)
            {
                Odbc.Scheme.ObjectList.ObjectListDefinition objectListDefinition = schemeDefinition.Definition as Odbc.Scheme.ObjectList.ObjectListDefinition;
                if (objectListDefinition != null && objectListDefinition.ColumnTab != null)
                {
                    TrlParser trlParser = new TrlParser(trl);
                    trlParser.Extra = new string[] { trlParser.Extra[0], objectListDefinition.ColumnTab.Id , null};
                    ITrl[] columnTrls = new ITrl[items.Count];
                    for (int i = 0; i < items.Count; i++)
                    {
                        // One parser is reused: the third extra is overwritten before each BaseTrl
                        // is constructed from it.
                        trlParser.Extra[2] = items[i];
                        columnTrls[i] = new BaseTrl(trlParser, Connection);
                    }
                    return columnTrls;
                }
            }
            return null;
        }
        #endregion ITrlRelation interface

        #region Public constructors

        public RelationTabTrl(RelationTabDefinition definition, string location, IConnection connection)
            : base(location, connection)
        {
            // The definition supplies both the tab name and every query and column-name setting
            // the relation lookups use.
            this.definition = definition;
            Name = definition.Name;
        }

        #endregion Public constructors

        #region Private member

        private readonly RelationTabDefinition definition;

        #region RelationData class

        /// <summary>
        /// Holds the two arrays BackgroundData produces; either one stays null when its definition
        /// has no version for the connection.
        /// </summary>
        [Serializable]
        private sealed class RelationData
        {
            public SimpleObjectCache.RelationEntry[] ReferedBy;
            public SimpleObjectCache.RelationEntry[] ReferedTo;
        }

        #endregion RelationData class

        #endregion Private members

    }
}

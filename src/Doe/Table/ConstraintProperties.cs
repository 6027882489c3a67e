/*
 * Holds the editable settings of one table constraint for a property grid: its name, unique
 * columns, check expression, deferral, and the foreign-key target with its match and actions.
 * Globalized attributes give each property its label, description, category and order.
 * PropertyFilter hides the foreign-key properties until a referenced schema and table are set, and
 * hides Initially unless Deferrable is true. Column pickers take their choices from
 * CurrentColumns, built from the Columns list, and from ForeignKeyColumnList, read from the
 * referenced table. Source and Destination turn the chosen columns into text, and Clone copies
 * every field through the private constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Doe.Table
{

    [TypeConverter(typeof(GlobalizedExpandableObjectConverter))]
    public sealed class ConstraintProperties : FilteredObject, ICloneable
    {
        /// <summary>
        /// Taken from the trl in the public constructor; it supplies SchemaList, the type location
        /// used by CurrentColumns, and is passed on by Clone.
        /// </summary>
        readonly IConnection connection;
        readonly ITrl trl;

        /// <summary>
        /// Also gates the filter: while null, ReferenceTable and every foreign-key property after
        /// it stay hidden.
        /// </summary>
        ITrl referenceSchema;
        /// <summary>
        /// Together with referenceSchema, decides whether the foreign-key column, match and action
        /// properties are shown, and is the table whose columns fill ForeignKeyColumnList.
        /// </summary>
        ITrl referenceTable;
        string checkExpression;
        /// <summary>
        /// Null or empty means unnamed; the ConstraintName getter then shows a localized
        /// placeholder instead.
        /// </summary>
        string constraintName;
        bool deferrable;
        TrlCollection unique;
        TrlCollection foreignKeyColumns;
        TrlCollection referenceColumns;
        /// <summary>
        /// Must be assigned through Columns before CurrentColumns is read, since that getter walks
        /// this list without a null check.
        /// </summary>
        List<ColumnProperties> columns;
        MatchEnum match;
        /// <summary>
        /// Immediate by default, matching the description text for when no INITIALLY clause is
        /// given.
        /// </summary>
        InitiallyEnum initially = InitiallyEnum.Immediate;
        ConstraintActionEnum onDeleteAction = ConstraintActionEnum.NoAction;
        ConstraintActionEnum onUpdateAction = ConstraintActionEnum.NoAction;

        public ConstraintProperties(ITrl trl)
        {
            this.trl = trl;
            connection = trl.Connection;
            // Parses the constraint's own trl and switches its type to DATABASE, so the trl it
            // creates points at the database level of that path.
            TrlParser currentTrlParser = new TrlParser(trl);
            currentTrlParser.Type = "DATABASE";
            // Sets the referenced schema at once, so ReferenceTable is shown in the grid from the
            // start instead of staying hidden by the filter.
            ReferenceSchema = currentTrlParser.CreateTrl(connection);
        }

        [GlobalizedName("Constraint Name")]
        [GlobalizedDescription("The constraint name of the column.")]
        [GlobalizedCategory("Constraint")]
        [PropertyOrder(1)]
        public string ConstraintName
        {
            get
            {
                // A null or empty name reads back as the localized "Unnamed" text, so a grid edit
                // that writes the shown value back stores that text as the name.
                if (String.IsNullOrEmpty(constraintName))
                {
                    return Global.GetString(typeof(ConstraintProperties), "Unnamed");
                }

                return constraintName;
            }
            set { constraintName = value; }
        }

        [Browsable(false)]
        public string Source
        {
            get
            {
                // Null or empty foreign-key columns give an empty string; otherwise the names are
                // joined by the comma-delimited collection, so columns A and B give "(A,B)".
                if (foreignKeyColumns != null)
                {
                    CommaDelimitedStringCollection columns = new CommaDelimitedStringCollection();
                    foreach (ITrl trl in foreignKeyColumns)
                    {
                        columns.Add(trl.Name);
                    }

                    if (columns.Count > 0)
                    {
                        return String.Format("({0})", columns);
                    }
                }

                return String.Empty;
            }
        }

        [Browsable(false)]
        public string Destination
        {
            get
            {
                if (referenceColumns != null)
                {
                    CommaDelimitedStringCollection columns = new CommaDelimitedStringCollection();
                    foreach (ITrl trl in referenceColumns)
                    {
                        columns.Add(trl.Name);
                    }

                    if (columns.Count > 0)
                    {
                        // Columns X and Y in table T of schema S give "S.T(X,Y)"; both
                        // referenceSchema and referenceTable are read here once any reference
                        // column exists.
                        return String.Format("{0}.{1}({2})", referenceSchema.Name, referenceTable.Name, columns);
                    }
                }
                return String.Empty;
            }
        }

        [GlobalizedName("Unique")]
        [GlobalizedDescription("Columns that must be unique.")]
        [GlobalizedCategory("Constraint")]
        [TrlCollectionEditor(true, "CurrentColumns")]
        [Editor(typeof(TrlCollectionEditor), typeof(UITypeEditor))]
        [PropertyChange(true)]
        [PropertyOrder(3)]
        public TrlCollection Unique
        {
            get { return unique; }
            set { unique = value; }
        }

        [GlobalizedName("Check Expression")]
        [GlobalizedDescription("The check expression of the table.")]
        [GlobalizedCategory("Constraint")]
        [PropertyOrder(4)]
        public string CheckExpression
        {
            get { return checkExpression; }
            set { checkExpression = value; }
        }

        [GlobalizedName("Deferrable")]
        [GlobalizedDescription("Postpone the enforcement of the constraint to the end of the transaction.")]
        [GlobalizedCategory("Constraint")]
        [PropertyChange(true)]
        [PropertyOrder(5)]
        public bool Deferrable
        {
            get { return deferrable; }
            set { deferrable = value; }
        }

        [GlobalizedName("Initially")]
        [GlobalizedDescription("INITIALLY DEFERRED causes enforcement to be postponed until the end of the transaction is reached, whereas INITIALLY IMMEDIATE causes constraint checking to be performed after each statement. INITIALLY IMMEDIATE is the default when the INITIALLY clause is not specified.")]
        [GlobalizedCategory("Constraint")]
        [PropertyOrder(6)]
        public InitiallyEnum Initially
        {
            get { return initially; }
            set { initially = value; }
        }

        [Browsable(false)]
        public ITrl SchemaList
        {
            get
            {
                return connection.SchemaTrl;
            }
        }

        [PropertyChange(true)]
        [GlobalizedName("References Database")]
        [GlobalizedDescription("Database of referenced table.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyOrder(1)]
        [TrlEditor("SchemaList", TrlDisplayType.ShortNameWithHint)]
        [Editor(typeof(TrlEditor), typeof(UITypeEditor))]
        public ITrl ReferenceSchema
        {
            get
            {
                return referenceSchema;
            }
            set
            {
                referenceSchema = value;
            }
        }

        [GlobalizedName("References Table")]
        [GlobalizedDescription("Table referenced.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyChange(true)]
        [PropertyOrder(2)]
        [TrlEditor("ReferenceSchema", TrlDisplayType.ShortNameWithHint, "TABLE", null, true)]
        [Editor(typeof(TrlEditor), typeof(UITypeEditor))]
        public ITrl ReferenceTable
        {
            get
            {
                return referenceTable;
            }
            set
            {
                referenceTable = value;
            }
        }

        [GlobalizedName("Source Columns")]
        [GlobalizedDescription("Columns in source table that reference the foreign key table.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyChange(true)]
        [PropertyOrder(3)]
        [TrlCollectionEditor(true, "CurrentColumns")]
        [Editor(typeof(TrlCollectionEditor), typeof(UITypeEditor))]
        public TrlCollection ForeignKeyColumns
        {
            get { return foreignKeyColumns; }
            set { foreignKeyColumns = value; }
        }

        [Browsable(false)]
        public TrlCollection ForeignKeyColumnList
        {
            get
            {
                // Null while no referenced table is chosen; the Reference Columns editor reads its
                // choices from this property.
                if (referenceTable != null)
                {
                    return TrlScheme.ListColumns(referenceTable);
                }

                return null;
            }
        }

        [GlobalizedName("Reference Columns")]
        [GlobalizedDescription("Columns referenced in the foreign key table.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyChange(true)]
        [PropertyOrder(4)]
        [TrlCollectionEditor(true, "ForeignKeyColumnList")]
        [Editor(typeof(TrlCollectionEditor), typeof(UITypeEditor))]
        public TrlCollection ReferenceColumns
        {
            get { return referenceColumns; }
            set { referenceColumns = value; }
        }

        [Browsable(false)]
        public TrlCollection CurrentColumns
        {
            get
            {
                // Rebuilt on every read, so it reflects the current names in the Columns list.
                TrlCollection columns = new TrlCollection();
                foreach (ColumnProperties columnProperties in this.columns)
                {
                    // Columns without a name yet are left out of the choices.
                    if (!String.IsNullOrEmpty(columnProperties.ColumnName))
                    {
                        // Each column becomes a trl under the connection's type location, in a
                        // TEMP segment followed by the encoded column name.
                        columns.Add(new BaseSqlTrl(connection.TypeTrl.Location + "TEMP/" + TrlParser.Encode(columnProperties.ColumnName)));
                    }
                }

                return columns;
            }
        }

        [Browsable(false)]
        public List<ColumnProperties> Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        [GlobalizedName("Match")]
        [GlobalizedDescription("Match foreign key columns if null.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyOrder(5)]
        public MatchEnum Match
        {
            get { return match; }
            set { match = value; }
        }

        [GlobalizedName("On Delete Action")]
        [GlobalizedDescription("Action to fire when data in referenced columns are deleted.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyOrder(6)]
        public ConstraintActionEnum OnDeleteAction
        {
            get { return onDeleteAction; }
            set { onDeleteAction = value; }
        }

        [GlobalizedName("On Update Action")]
        [GlobalizedDescription("Action to fire when data in referenced columns are updated.")]
        [GlobalizedCategory("Foreign Key")]
        [PropertyOrder(7)]
        public ConstraintActionEnum OnUpdateAction
        {
            get { return onUpdateAction; }
            set { onUpdateAction = value; }
        }

        /// <summary>
        /// Returning false hides the property in the grid; properties not named here are always
        /// shown.
        /// </summary>
        protected override bool PropertyFilter(PropertyDescriptor oProp)
        {
            switch (oProp.Name)
            {
                case "ReferenceTable":
                    return referenceSchema != null;

                case "ForeignKeyColumns":
                case "ReferenceColumns":
                case "Match":
                case "OnDeleteAction":
                case "OnUpdateAction":
                    // Both the schema and the table must be set, since the column choices and the
                    // actions depend on the referenced table.
                    return referenceSchema != null && referenceTable != null;

                case "Initially":
                    // Initially has meaning only for a deferrable constraint, so it is shown only
                    // while Deferrable is true.
                    return Deferrable;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Shallow copy that shares the collections and the column list with the original.
        /// </summary>
        public object Clone()
        {
            // Passes the same collection and list instances, so edits to the copy's Unique, column
            // or Columns contents also change the original.
            return new ConstraintProperties(connection, trl, referenceSchema, referenceTable, checkExpression, constraintName,
                                            deferrable, initially, unique, foreignKeyColumns, referenceColumns, columns, match, onDeleteAction, onUpdateAction);
        }

        private ConstraintProperties(IConnection connection, ITrl trl, ITrl referenceSchema, ITrl referenceTable, string checkExpression, string constraintName,
                                     bool deferrable, InitiallyEnum initially, TrlCollection unique, TrlCollection foreignKeyColumns, TrlCollection referenceColumns, List<ColumnProperties> columns,
                                     MatchEnum match, ConstraintActionEnum onDeleteAction, ConstraintActionEnum onUpdateAction)
        {
            this.connection = connection;
            this.trl = trl;
            this.referenceSchema = referenceSchema;
            this.referenceTable = referenceTable;
            this.checkExpression = checkExpression;
            this.constraintName = constraintName;
            this.deferrable = deferrable;
            this.initially = initially;
            this.unique = unique;
            this.foreignKeyColumns = foreignKeyColumns;
            this.referenceColumns = referenceColumns;
            this.columns = columns;
            this.match = match;
            this.onDeleteAction = onDeleteAction;
            this.onUpdateAction = onUpdateAction;
        }
    }

}

/*
 * Models a synonym over an ODBC connection, with its identity parsed from a location string built
 * from the trl, table name and owner. Name, Owner and the extra column all read that parsed
 * location. GetTrls builds child objects from the connection's scheme definition for the parsed
 * type and adds schema-scoped children when that type is the schema type. Drop SQL, cloning and
 * column lookup all reuse the same Location and Connection.
 */
using System;
using System.Data.Odbc;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Trl;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.SynonymList {
    public sealed class SynonymTrl : ObjectTrl, ITrlDrop, ICloneable, ITrlColumnList {
        public SynonymTrl(string trl, string tableName, string owner, IConnection conn) : base(TrlStrings.CreateNewStringTrl(typeof(SynonymTrl), trl, tableName, owner), conn) {
        }

        public override string Description {
            get {
                return "[" + TableWithOwner + "] Synonym";
            }
        }

        /// <summary>
        /// With owner "HR" and name "EMP" this gives "HR.EMP"; with no owner it gives just "EMP".
        /// </summary>
        public string TableWithOwner {
            get {
                if (String.IsNullOrEmpty(Owner)) {
                    return Name;
                }
                return Owner + "." + Name;
            }
        }

        public string Owner {
            get {
                // The owner is the first extra segment, and checking the length first avoids an
                // index exception on an empty array.
                if (Parser.Extra != null && Parser.Extra.Length > 0) {
                    return Parser.Extra[0];
                }
                return String.Empty;
            }
        }

        public override string Name {
            get {
                return Parser.DatabaseObject;
            }
        }

        public string GetDropSql(object options) {
            StringBuilder sb = new StringBuilder();
            sb.Append("DROP SYNONYM ");
            // The object name comes from TrlScheme, not from TableWithOwner.
            sb.Append(TrlScheme.ObjectName(this));
            return sb.ToString();
        }

        public ITrl[] GetDropExtraTrls(object options) {
            return null;
        }

        public object Clone() {
            // The copy is rebuilt from the current Location, with null table name and owner, and
            // shares this object's connection.
            return new SynonymTrl(Location, null, null, Connection);
        }

        public override int ImageIndex {
            get {
                return 109;
            }
        }
        public override int SelectedImageIndex {
            get {
                return 109;
            }
        }
        public override int StateImageIndex {
            get { return -1; }
        }

        public TrlCollection GetColumnTrls() {
            // The column list is built anew on every call, including each call to GetColumnByName.
            return new ColumnList.ColumnListTrl(Location, Connection).GetTrls();
        }

        public ColumnList.ColumnTrl GetColumnByName(string columnName) {
            foreach (ColumnList.ColumnTrl trl in GetColumnTrls()) {
                // The comparison is ordinal and case-sensitive, a null columnName throws, and no
                // match returns null.
                if (columnName.Equals(trl.Name)) {
                    return trl;
                }
            }
            return null;
        }

        public override TrlCollection GetTrls() {
            TrlCollection trls = new TrlCollection();

            // The cast throws InvalidCastException if the connection is not an OdbcToadConnection.
            SchemeDefinition schemeDefinition = ((OdbcToadConnection)Connection).SchemeDefinition;

            TypeTrlDefinition baseTypeTrlDefinition = schemeDefinition.GetType(Parser.Type);

            foreach (BaseTrlDefinition baseTrlDefinition in baseTypeTrlDefinition.TabTrls) {
                // Only tab definitions that accept this connection add a child.
                if (baseTrlDefinition.CanHandle(Connection)) {
                    trls.Add(baseTrlDefinition.BaseTrlImplementation.CreateTrl(Connection, Location, baseTrlDefinition));
                }
            }

            // For the schema type, one child is added per in-schema type, each located by a copy
            // of this parser with the object name cleared and the type swapped.
            if (schemeDefinition.SchemaType == baseTypeTrlDefinition) {
                TrlParser parser = new TrlParser(this);
                parser.DatabaseObject = null;

                foreach (TypeTrlDefinition td in schemeDefinition.Types) {
                    if (!td.InSchema) continue;
                    parser.Type = td.Id;
                    trls.Add(td.BaseTrlImplementation.CreateTrl(Connection, parser.Trl, td));
                }
            }

            return trls;
        }

        public override System.Collections.Generic.List<TrlExtraColumnValue> ExtraColumns {
            get {
                System.Collections.Generic.List<TrlExtraColumnValue> result = new System.Collections.Generic.List<TrlExtraColumnValue>();

                OdbcToadConnection connection = (OdbcToadConnection)Connection;
                string name = connection.ExtraColumnInfoName;

                // The column is added only when the owner segment is non-empty, so otherwise the
                // list stays empty.
                if (Parser.Extra != null && Parser.Extra.Length > 0 && !String.IsNullOrEmpty(Parser.Extra[0])) {
                    string displayName = OdbcUtil.ToDisplayName(name);
                    result.Add(new TrlExtraColumnValue(new SimpleExtraColumn(displayName, "", true), Parser.Extra[0]));
                }

                return result;
            }
        }
    }
}

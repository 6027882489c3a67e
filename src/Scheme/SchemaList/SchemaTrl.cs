/*
 * Represents one schema node, shown as "Database <name>", whose children are list nodes for the
 * object types the ODBC source offers. The driver type and synonym setting of the
 * OdbcToadConnection decide which lists appear. Clone rebuilds the node from its location, name
 * and connection.
 */
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Odbc;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.ViewList;
using Quest.Toad.Odbc.Scheme.ProcedureList;
using Quest.Toad.Odbc.Scheme.QueryList;
using Quest.Toad.Odbc.Scheme.SynonymList;
using Quest.Toad.Odbc.Scheme.ProjectionList;


namespace Quest.Toad.Odbc.Scheme.SchemaList {
    sealed class SchemaTrl : ObjectTrl, System.ICloneable {
        /// <summary>
        /// The node's location is built from the parent trl string and the schema name.
        /// </summary>
        public SchemaTrl(string trl, string schemaName, IConnection conn)
            : base(TrlStrings.CreateNewStringTrl(typeof(SchemaTrl), trl, schemaName, null),conn){}
        public override string Description{
            get{
                return "Database " + Name;
            }
        }
        /// <summary>
        /// The image index is a fixed value and is the same whether or not the node is selected;
        /// the state image is always -1.
        /// </summary>
        public override int ImageIndex{
            get {
                return 206;
            }
        }
        public override int SelectedImageIndex{
            get {
                return 206;
            }
        }
        public override int StateImageIndex{
            get {
                return -1;
            }
        }
        public object Clone() {
            return new SchemaTrl(Location, Name, Connection);
        }

        /// <summary>
        /// Connection must be an OdbcToadConnection, or the casts throw. One parser is reused, and
        /// its Type is changed before each ToString, so child locations differ only in type.
        /// </summary>
        public override TrlCollection GetTrls() {
            TrlCollection ret = new TrlCollection();
            TrlParser parser = new TrlParser(Location);
            
            parser.Type = "TABLE";
            ret.Add(new TableListTrl(parser.ToString(), Connection));
            // ACCESS (whole-string match, any case) gets tables and queries only. EXCEL gets
            // tables only. Every other source gets views and procedures, plus synonyms when
            // enabled, plus projections when the driver type contains "Vertica".
            if (((OdbcToadConnection)Connection).OdbcDBType.Equals("ACCESS", System.StringComparison.InvariantCultureIgnoreCase)) {
                parser.Type = "QUERY";
                ret.Add(new QueryListTrl(parser.ToString(), Connection));
                
            } else {
                if (!((OdbcToadConnection)Connection).OdbcDBType.Equals("EXCEL", System.StringComparison.InvariantCultureIgnoreCase)) {
                    parser.Type = "VIEW";
                    ret.Add(new ViewListTrl(parser.ToString(), Connection));

                    parser.Type = "STOREDPROC";
                    ret.Add(new ProcedureListTrl(parser.ToString(), Connection));

                    if (((OdbcToadConnection)Connection).EnableSynonyms) {
                        parser.Type = "SYNONYM";
                        ret.Add(new SynonymListTrl(parser.ToString(), Connection));
                    }

                    if (((OdbcToadConnection) Connection).OdbcDBType.IndexOf("Vertica",
                                                                             System.StringComparison.
                                                                                 InvariantCultureIgnoreCase) >= 0) {
                        ret.Add(new ProjectionListTrl(parser.ToString(), Connection));
                    }

                }
            }
            
            return ret;
        }
    }
}

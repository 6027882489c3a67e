/*
 * Represents one index of a table, placed under the table's location with the index name. It
 * builds the statement that drops the index. GetDropSql borrows a driver connection only to read
 * IsInformix. It then writes DROP INDEX, a qualifier and the index name, quoting each part the
 * scheme reports as needing quotes.
 */
using System;
using System.Text;

using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Exceptions;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.IndexTab
{
    sealed class IndexTrl : BaseTrl, ITrlDrop
    {
        private bool _nonUnique;

        public IndexTrl(bool nonUnique, string trl, string indexName, IConnection conn)
            : base(TrlStrings.CreateNewStringTrl(typeof(IndexTrl), trl, indexName, null), conn)
        {
            _nonUnique = nonUnique;
        }

        public bool NonUnique
        {
            get { return _nonUnique; }
            set { _nonUnique = value; }
        }

        public override string Description
        {
            get { return Global.GetString(typeof(IndexTrl), "Index {0}", Name); }
            // Description is derived from Name, so assigning it is rejected.
            set { throw new NotSupportedException("Directly setting IndexTrl.Description is not supported."); }
        }

        public TableTrl Table
        {
            // A new table node is built from this index's location on every read.
            get { return new TableTrl(Location, null, null, Connection); }
        }

        #region ITrlDrop Members

        public string GetDropSql(object options)
        {
            bool isInformix;

            NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.OdbcQueryData);
            try
            {
                isInformix = conn.IsInformix;
            }
            finally
            {
                Connection.Release(conn);
            }

            var scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(this));
            StringBuilder sb = new StringBuilder();
            sb.Append("DROP INDEX ");
            // With IsInformix the qualifier is the first extra segment of the location. Otherwise
            // it is the schema, quoted when the scheme requires it.
            if (isInformix)
            {
                sb.Append(Parser.Extra[0]);
            }
            else
            {
                if (scheme.NeedsQuoteInSql(Connection, Parser.Schema))
                {
                    sb.Append(scheme.Quote(Connection, Parser.Schema, true));
                }
                else
                {
                    sb.Append(Parser.Schema);
                }
            }

            // An index of a driver without schemas is named alone.
            if (sb.Length > "DROP INDEX ".Length)
            {
                sb.Append(".");
            }
            // Example: schema S and index I, neither needing quotes, give DROP INDEX S.I. A null
            // or empty qualifier adds nothing, which gives DROP INDEX I.
            if (scheme.NeedsQuoteInSql(Connection, this.Name))
            {
                sb.Append(scheme.Quote(Connection, this.Name, true));
            }
            else
            {
                sb.Append(this.Name);
            }

            return sb.ToString();
        }

        public ITrl[] GetDropExtraTrls(object options)
        {
            // Dropping an index brings along no further nodes to drop.
            return null;
        }

        #endregion
    }
}

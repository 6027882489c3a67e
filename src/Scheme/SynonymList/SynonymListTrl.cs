/*
 * Lists synonyms under a location for native ODBC connections. GenerateData asks the driver for
 * synonym-type tables in the location's schema, or with no schema for IsJetEngineConnection
 * drivers, and rethrows driver errors as database errors. GetTrls turns each row into a synonym
 * node. It reads the schema column only when the driver reports catalog support. Other connection
 * types give no data and an empty list.
 */
using System.Collections.Generic;
using System.Data;

using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Util;

using Quest.Toad.Processing;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.SynonymList
{
    public sealed class SynonymListTrl : OdbcCachedTrl, ITrlHasColumnList, ITrlImages
    {
        public SynonymListTrl(string trl, IConnection conn)
            : base(TrlStrings.CreateNewStringTrl(typeof(SynonymListTrl), trl, null, null), conn)
        {
        }

        public override TrlCollection GetTrls()
        {
            TrlCollection col = new TrlCollection();
            FastTable synTable = this.Data as FastTable;

            bool hasCatalogSupport;
            // A driver connection is borrowed only to read HasCatalogSupport. It is returned
            // before the rows are walked, even if that read throws, and it is borrowed even when
            // there are no rows.
            var connection = (NativeOdbcConnection)Connection.Db(ConnectionType.OdbcQueryData);
            try
            {
                hasCatalogSupport = connection.HasCatalogSupport;
            }
            finally
            {
                Connection.Release(connection);
            }

            if (synTable != null && synTable.Rows.Count > 0)
            {
                foreach (FastRow row in synTable.Rows)
                {
                    string schema = string.Empty;
                    string synonym = row["TABLE_NAME"].ToString();
                    // Without catalog support, or with a null or empty schema column, the synonym
                    // gets an empty schema. For example, a row (HR, EMP_SYN) on such a driver
                    // gives name EMP_SYN with an empty schema.
                    if (hasCatalogSupport && row["TABLE_SCHEM"] != null && !string.IsNullOrEmpty(row["TABLE_SCHEM"].ToString()))
                    {
                        schema = row["TABLE_SCHEM"].ToString();
                    }

                    SynonymTrl st = new SynonymTrl(Location, synonym, schema, Connection);
                    col.Add(st);
                }
            }
            return col;
        }

        #region ITrl Members

        public override string Description
        {
            get { return "List of Synonyms"; }
        }

        public override string Name
        {
            get { return Global.GetString(typeof(SynonymListTrl), "Synonyms"); }
        }

        #endregion ITrl Members

        #region ITrlImages Members

        public int ImageIndex
        {
            get { return 109; }
        }

        public int SelectedImageIndex
        {
            get { return 109; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion ITrlImages Members

        protected override object GenerateData
        {
            get
            {
                if (Connection is OdbcToadConnection)
                {
                    var conn = (NativeOdbcConnection)Connection.Db(ConnectionType.OdbcQueryData);
                    try
                    {
                        string schemaName = Parser.Schema;
                        // IsJetEngineConnection drivers are queried with a null schema in place of
                        // the parsed one.
                        if (conn.IsJetEngineConnection)
                        {
                            schemaName = null;
                        }
                        return conn.GetTables(schemaName, NativeOdbcConnection.TableTypes.Synonym);
                    }
                    catch (NativeOdbcException e)
                    {
                        // Driver failures are rethrown as database errors, and the connection is
                        // released in every case.
                        throw new DatabaseException(e.Message, this.Connection, e);
                    }
                    finally
                    {
                        Connection.Release(conn);
                    }
                }

                return null;
            }
        }

        public bool HasColumnList
        {
            get { return true; }
        }
    }
}

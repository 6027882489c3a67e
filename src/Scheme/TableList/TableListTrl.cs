using System;
using System.Collections.Generic;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme.TableList
{
    ///<summary>
    /// Trl for a list of tables in a database
    ///</summary>
    public sealed class TableListTrl : OdbcCachedTrl, ITrlHasColumnList, ITrlImages, ITrlExtraColumnsAvailable
    {
        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="trl">trl string for this</param>
        ///<param name="conn">database connection it uses to get data</param>
        public TableListTrl(string trl, IConnection conn)
            : base(TrlStrings.CreateNewStringTrl(typeof (TableListTrl), trl, null, null), conn)
        {
        }

        #region ICachedTrl Members

        /// <summary>
        /// collection of the tables in the database
        /// </summary>
        ///<returns> </returns>
        public override TrlCollection GetTrls()
        {
            // Builds the tree nodes for the fetched table rows, leaving out system tables unless
            // the connection options include them, and leaving out Excel ranges that are hidden.
            TrlCollection trls = new TrlCollection();

            FastTable fastTable = Data as FastTable;

            // The pooled connection is released as soon as the catalog flag has been read, so it
            // is not held while the rows are processed.
            NativeOdbcConnection conn = (NativeOdbcConnection) Connection.Db(ConnectionType.Pooled);
            bool hasCatalogSupport;
            try
            {
                hasCatalogSupport = conn.HasCatalogSupport;
            }
            finally
            {
                Connection.Release(conn);
            }

            if (fastTable != null)
            {
                if (fastTable.Rows.Count > 0)
                {
                    bool includeSystemTables = ((OdbcConnectMediator) Connection.ConnectOptions).IncludeSystemTables;

                    foreach (FastRow row in fastTable.Rows)
                    {
                        string schema = String.Empty;
                        string tableName = row["TABLE_NAME"].ToString();

                        string tableType = row["TABLE_TYPE"].ToString();
                        bool isSystemTable = SystemTableCheck(Connection, row);

                        //if table is hidden from odbc drivers
                        //because the query to get the table returned are hidden columns
                        //then do not add the table becasue the table is unusable
                        if (Connection.ConnectOptions is ExcelConnectMediator)
                        {
                            // Hidden Excel ranges are skipped even when system tables are
                            // included, because such tables cannot be used.
                            List<string> hidden = ((ExcelConnectMediator)Connection.ConnectOptions).HiddenRanges;
                            if (hidden.Contains(tableName))
                                continue;
                        }
                        if (includeSystemTables || !isSystemTable)
                        {
                            // The schema is taken only when the driver supports catalogs and the
                            // value is non-empty; otherwise the table gets an empty schema.
                            if (hasCatalogSupport && row["TABLE_SCHEM"] != null && !String.IsNullOrEmpty(row["TABLE_SCHEM"].ToString()))
                            {
                                schema = row["TABLE_SCHEM"].ToString();
                            }

                            TableTrl tableTrl = new TableTrl(Location, tableName, schema, Connection) { IsSystemTable = isSystemTable };
                            // Synonyms are shown as linked tables.
                            if (tableType.Equals("SYNONYM", StringComparison.InvariantCultureIgnoreCase))
                            {
                                tableTrl.TableType = TableTrl.TableTrlType.LinkedTable;
                            }
                            trls.Add(tableTrl);
                        }
                    }
                }
            }

            return trls;
        }

        private static bool SystemTableCheck(IConnection conn, IFastRow row)
        {
            // For Excel, a sheet name ending in "$" counts as a system table after quotes are
            // removed. For example, 'Sheet1$' becomes Sheet1$ and matches.
            if (((OdbcToadConnection) conn).OdbcDBType.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase))
            {
                return row["TABLE_NAME"].ToString().Replace('\'', ' ').Trim().EndsWith("$") ||
                       row["TABLE_TYPE"].ToString().Equals("SYSTEM TABLE");
            }
            return row["TABLE_TYPE"].ToString().Equals("SYSTEM TABLE");
        }

        #endregion

        /// <summary>
        /// description for the tables
        /// </summary>
        public override string Description
        {
            get { return "List of Tables"; }
        }

        /// <summary>
        /// Name of the group of tables, taken from the driver's table term or "Tables"
        /// </summary>
        public override string Name
        {
            get
            {
                // Asks the driver for its own word for tables; if the driver gives none, "Tables"
                // is used.
                NativeOdbcConnection conn = (NativeOdbcConnection) Connection.Db(ConnectionType.Pooled);
                String tableTerm;
                try
                {
                    tableTerm = conn.DataSourceInformation.TableTerm;
                }
                finally
                {
                    Connection.Release(conn);
                }
                if (!String.IsNullOrEmpty(tableTerm))
                {
                    return OdbcUtil.ToDisplayName(tableTerm, true);
                }
                return "Tables";
            }
        }

        #region ITrlImages Members

        /// <summary>
        /// get the image index of the trl
        /// </summary>
        public int ImageIndex
        {
            get { return 111; }
        }

        /// <summary>
        /// get the index of the image in a selected state
        /// </summary>
        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        /// <summary>
        /// get the index for the state image
        /// </summary>
        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion

        /// <summary>
        /// generates the list of data
        /// </summary>
        protected override Object GenerateData
        {
            get
            {

                // Returns null for connections that are not ODBC, and GetTrls then yields an empty
                // list.
                if (Connection is OdbcToadConnection)
                {
                    NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Pooled);
                    try
                    {
                        var schema = Parser.Schema;
                        try
                        {
                            // Jet/Access does not take a schema filter. Its table type choice
                            // differs from other drivers: it always asks for links and ordinary
                            // tables, and adds system tables only when they are included.
                            if (conn.IsJetEngineConnection)
                            {
                                //Access connection should not have a schema                            
                                schema = null;

                                return ((OdbcConnectMediator)Connection.ConnectOptions).IncludeSystemTables ? conn.GetTables(schema, NativeOdbcConnection.TableTypes.SystemTable | NativeOdbcConnection.TableTypes.Link | NativeOdbcConnection.TableTypes.Table) : conn.GetTables(schema, NativeOdbcConnection.TableTypes.Link | NativeOdbcConnection.TableTypes.Table);
                            }
                            return ((OdbcConnectMediator)Connection.ConnectOptions).IncludeSystemTables ? conn.GetTables(schema, NativeOdbcConnection.TableTypes.SystemTable | NativeOdbcConnection.TableTypes.Table) : conn.GetTables(schema, NativeOdbcConnection.TableTypes.Table);
                        }
                        catch (NativeOdbcException ex)
                        {
                          string innerText = ex.Message;
                          // A Teradata access error gets an added hint about the default schema;
                          // all other errors keep the driver's message.
                          if ((innerText.Contains("[NCR][ODBC Teradata Driver][Teradata Database] The user does not have any access to database")))
                              innerText = innerText + "\nPlease change your default schema in connection properties.";

                          throw new DatabaseException(innerText, Connection, ex);
                        }
                    }
                    finally
                    {
                        Connection.Release(conn);
                    }
                }

                return null;
            }
        }

        #region ITrlHasColumnList Members

        /// <summary>
        /// indicates that the list has tooltips/columns on it
        /// </summary>
        public bool HasColumnList
        {
            get { return true; }
        }

        #endregion

        #region ITrlExtraColumnsAvailable Members

        /// <summary>
        /// the extra columns available for the trl.  Owner of the object
        /// </summary>
        public List<TrlExtraColumn> ExtraColumnsAvailable
        {
            get
            {
                List<TrlExtraColumn> list = new List<TrlExtraColumn>();
                // Offers one extra column only when the connection reports an owner column name;
                // otherwise the list is empty.
                String owner = ((OdbcToadConnection)Connection).ExtraColumnInfoName;
                if (!String.IsNullOrEmpty(owner))
                {
                    string name = OdbcUtil.ToDisplayName(owner);
                    list.Add(new SimpleExtraColumn(name, "1"));
                }
                return list;
            }
        }

        #endregion
    }

}

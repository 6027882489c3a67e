/*
 * Lists queries for a native ODBC connection as one sorted mix of views and procedures.
 * GenerateData reads the view table and the procedure list through one borrowed driver connection.
 * It stores them in a dictionary under two fixed keys and rethrows driver errors as database
 * errors. GetTrls then makes one query node per view row and per procedure entry. Other connection
 * types produce no data, which means an empty list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.QueryList
{
    internal sealed class QueryListTrl : OdbcCachedTrl, ITrlHasColumnList, ITrlImages
    {
        /// <summary>
        /// Keys of the dictionary that GenerateData fills and GetTrls reads. Both methods must use
        /// the same keys.
        /// </summary>
        private const string viewKey = "VIEW";
        private const string procedureKey = "PROC";

        public QueryListTrl(string trl, IConnection conn)
            : base(TrlStrings.CreateNewStringTrl(typeof(QueryListTrl), trl, null, null), conn)
        {
        }

        public override TrlCollection GetTrls()
        {
            TrlCollection col = new TrlCollection();

            ListDictionary dict = this.Data as ListDictionary;
            // Either part may be absent, for example when the view lookup returned null. An absent
            // part is skipped.
            if (dict != null && dict.Contains(viewKey))
            {
                FastTable viewTable = (FastTable)dict[viewKey];

                col.AddRange(viewTable.Rows.Cast<FastRow>()
                    .Select(dataRow => dataRow["TABLE_NAME"].ToString())
                    .Select(viewName => new QueryTrl(Location, viewName, QueryTrl.QueryTypeEnum.View, Connection)));
            }

            if (dict != null && dict.Contains(procedureKey))
            {
                IDictionary<string, string> procedures = (IDictionary<string, string>)dict[procedureKey];

                col.AddRange(procedures
                    .Select(procedure => new QueryTrl(Location, procedure.Key, QueryTrl.QueryTypeEnum.Procedure, Connection)));
            }

            // After sorting, views and procedures are interleaved in the collection's sort order
            // rather than grouped.
            col.Sort();
            return col;
        }

        /// <summary>
        /// Counts the query nodes that GetTrls builds from the view and procedure entries.
        /// </summary>
        public override int GetTrlCount()
        {
            // This builds every node only to count them, so it costs as much as GetTrls.
            return GetTrls().Count;
        }

        #region ITrl Members

        public override string Description
        {
            get { return "List of Queries"; }
        }

        public override string Name
        {
            get { return "Query"; }
        }

        #endregion ITrl Members

        #region ITrlImages Members

        public int ImageIndex
        {
            get { return 197; }
        }

        public int SelectedImageIndex
        {
            get { return 197; }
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
                    ListDictionary result = new ListDictionary();

                    NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.OdbcQueryData);
                    try
                    {
                        FastTable viewTable = conn.GetTables(null, NativeOdbcConnection.TableTypes.View);
                        // A null view table is left out of the result, and GetTrls then adds no
                        // views.
                        if (viewTable != null)
                        {
                            result.Add(viewKey, viewTable);
                        }

                        FastTable procedureTable = conn.GetProcedures(null);
                        // Keyed by bare procedure name, so procedures with the same name in
                        // different schemas (or overloads) give one entry.
                        Dictionary<string, string> procedures = new Dictionary<string, string>();
                        foreach (FastRow procRow in procedureTable.Rows)
                        {
                            string schema = string.Empty;
                            // A null or empty schema column becomes the empty string. For example,
                            // rows (dbo, P1) and then (sales, P1) leave one entry, P1, mapped to
                            // sales, because the later row overwrites the earlier one.
                            if (procRow["PROCEDURE_SCHEM"] != null && !string.IsNullOrEmpty(procRow["PROCEDURE_SCHEM"].ToString()))
                            {
                                schema = procRow["PROCEDURE_SCHEM"].ToString();
                            }

                            procedures[procRow["PROCEDURE_NAME"].ToString()] = schema;
                        }
                        result.Add(procedureKey, procedures);

                        return result;
                    }
                    catch (NativeOdbcException e)
                    {
                        // Driver failures are rethrown as database errors that carry the message
                        // and the connection. The driver connection is released either way.
                        throw new DatabaseException(e.Message, this.Connection, e);
                    }
                    finally
                    {
                        this.Connection.Release(conn);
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

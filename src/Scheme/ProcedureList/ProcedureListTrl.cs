/*
 * Represents the list of procedures in a schema over a native ODBC connection as a cached node.
 * GenerateData fetches the procedure table for the parsed schema. GetTrls and GetTrlCount read
 * that table back through Data, building one procedure node per row or counting the rows. Name and
 * ImageIndex consult the connection on each read, borrowing the default database handle and
 * releasing it in a finally block.
 */
using System;
using System.Collections.Generic;

using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.NativeOdbc;


namespace Quest.Toad.Odbc.Scheme.ProcedureList
{	
    internal sealed class ProcedureListTrl : OdbcCachedTrl, ITrlImages
    {
        public ProcedureListTrl(string trl, IConnection conn) :
            base(TrlStrings.CreateNewStringTrl(typeof(ProcedureListTrl), trl, null, null), conn)
        {
        }

        /// <summary>
        /// A null Data yields an empty collection. A null or empty PROCEDURE_SCHEM becomes an empty
        /// string, so rows without a schema still produce procedure nodes.
        /// </summary>
        public override TrlCollection GetTrls()
        {
            TrlCollection trls = new TrlCollection();
            FastTable table = (FastTable)Data;
            if (table != null)
            {
                foreach (FastRow row in table)
                {
                    string schema = String.Empty;
                    if (row["PROCEDURE_SCHEM"] != null && !String.IsNullOrEmpty(row["PROCEDURE_SCHEM"].ToString()))
                    {
                        schema = row["PROCEDURE_SCHEM"].ToString();
                    }
                    ProcedureTrl trl = new ProcedureTrl(Location, row["PROCEDURE_NAME"].ToString(), schema, Connection);
                    trls.Add(trl);
                }
            }
            return trls;
        }

        public override int GetTrlCount()
        {
            FastTable table = Data as FastTable;
            if (table != null)
            {
                return table.Rows.Count;
            }
            return 0;
        }

        public override string Description
        {
            get
            {
                return "List of Procedures";
            }
        }

        /// <summary>
        /// Vertica connections return "Functions" before the procedure term is read, and the
        /// finally block still releases the handle on that early return. Otherwise the driver's
        /// procedure term is used, falling back to "Procedures" when it is empty.
        /// </summary>
        public override string Name
        {
            get
            {
                NativeOdbcConnection dbODBC = (NativeOdbcConnection)Connection.Db(ConnectionType.Default);
                string pterm;
                try
                {
                    if (dbODBC.IsVertica)
                        return "Functions";

                    pterm = dbODBC.DataSourceInformation.ProcedureTerm;
                }
                finally
                {
                    Connection.Release(dbODBC);
                }
                if (String.IsNullOrEmpty(pterm))
                    return "Procedures";
                
                return OdbcUtil.ToDisplayName(pterm, true);
            }
        }

        /// <summary>
        /// Uses the same Vertica check as Name: 87 for Vertica and 96 otherwise, with the handle
        /// released on both paths.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                NativeOdbcConnection dbODBC = (NativeOdbcConnection)Connection.Db(ConnectionType.Default);
                try
                {
                    if (dbODBC.IsVertica)
                        return 87;
                }
                finally
                {
                    Connection.Release(dbODBC);
                }
                return 96;
            }
        }

        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        /// <summary>
        /// A NativeOdbcException is rewrapped as a DatabaseException that carries the connection,
        /// and the handle is released whether the fetch succeeds or fails.
        /// </summary>
        protected override object GenerateData
        {
            get
            {
                NativeOdbcConnection dbODBC = (NativeOdbcConnection)Connection.Db(ConnectionType.Default);
                try
                {
                    return dbODBC.GetProcedures( Parser.Schema);
                }
                catch (NativeOdbcException ex)
                {
                    throw new DatabaseException(ex.Message, Connection, ex);
                }
                finally
                {
                    Connection.Release(dbODBC);
                }
            }
        }
    }
}

/*
 * Lists the owners reported by a live native ODBC connection for the parser's schema and exposes
 * each owner as a child OwnerTrl. GenerateData borrows the connection, releases it on every path,
 * and wraps native errors in DatabaseException; connections that are not ODBC produce null.
 * GetTrls reads the generated table and builds one child path per row from the NAME column.
 */
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Odbc.Scheme.OwnerList
{
    public sealed class OwnerListTrl : ObjectTrl
    {

        public OwnerListTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
        }


        // This object supports GetTrls, so return
        // a TRL tree based on returned object names.
        public override TrlCollection GetTrls()
        {
            // Data is cast to FastTable, so this relies on owner data having been produced; each
            // row adds one encoded NAME segment below this location.
            TrlCollection list = new TrlCollection();
            FastTable table = (FastTable)Data;

            foreach (FastRow row in table)
            {
                OwnerTrl trl = new OwnerTrl(this.Location + "/" + TrlParser.Encode(row["NAME"].ToString()), Connection);
                list.Add(trl);
            }
            return list;

        }

        protected override object GenerateData
        {
            get
            {
                if (this.Connection is OdbcToadConnection)
                {
                    // The finally block hands the connection back through Release whether
                    // GetOwnerList succeeds or throws.
                    NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Live);
                    try
                    {
                        return conn.GetOwnerList(this.Parser.Schema);
                    }
                    catch(NativeOdbcException ex)
                    {
                        // Callers see a DatabaseException tied to this connection, with the native
                        // exception kept as the inner one.
                        throw new DatabaseException(ex.Message, this.Connection, ex);
                    }
                    finally
                    {
                        Connection.Release(conn);
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public override string Name
        {
            get
            {
                return Global.GetString(typeof(OwnerListTrl), "Owners");
            }
        }

        public override string Description
        {
            get
            {
                return Global.GetString(typeof(OwnerListTrl), "List of Owners");
            }
        }

        /// <summary>
        /// ImageIndex and SelectedImageIndex return the same value, so the node icon stays the same
        /// when selected; StateImageIndex returns -1.
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                return 114;
            }
        }

        public override int SelectedImageIndex
        {
            get
            {
                return 114;
            }
        }

        public override int StateImageIndex
        {
            get
            {
                return -1;
            }
        }
    }

}

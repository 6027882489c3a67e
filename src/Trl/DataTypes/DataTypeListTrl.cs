/*
 * Presents the data types that an ODBC connection reports as supported, as a list of child nodes.
 * Each read of Data borrows a read connection, fetches the type table and releases the connection.
 * GetTrls wraps each row in a DataTypeTrl located under this list by its encoded TYPE_NAME, and
 * GetTrlCount counts the same rows.
 */
using System.Text;
using System.Data;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;

using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;


namespace Quest.Toad.Odbc.Trl.DataTypes
{
    public class DataTypeListTrl : BaseTrl, ITrlList, ITrlType
    {
        #region Constructors
        public DataTypeListTrl(string trl, IConnection conn) : base(trl, conn)
        {
        }

        #endregion Constructors

        #region Properties

        public override string Name
        {
            get
            {
                TrlParser parser = new TrlParser(Location);
                // With no schema in the location, a localized "Data Types" label replaces the base
                // name.
                if (parser.Schema == null)
                    return Global.GetString(typeof(DataTypeListTrl), "Data Types");
                else
                    return base.Name;
            }
        }

        protected FastTable Data
        {
            get
            {
                // The cast throws if the read connection is not a NativeOdbcConnection.
                NativeOdbcConnection nativeConn = (NativeOdbcConnection)Connection.Db(ConnectionType.Read);
                try
                {
                    return nativeConn.GetSupportedDataTypes();
                }
                finally
                {
                    // The finally block returns the borrowed connection even when the query
                    // throws.
                    Connection.Release(nativeConn);
                }
            }
        }

        #endregion Properties
        #region Methods

        public virtual TrlCollection GetTrls()
        {
            // Data queries afresh on every access, so GetTrls and GetTrlCount each hit the
            // database.
            FastTable dataTypes = Data;
            TrlCollection trls = new TrlCollection();
            foreach (FastRow row in dataTypes.Rows)
            {
                ITrl trl = CreateTrl(row);
                if (trl != null)
                {
                    trls.Add(trl);
                }
            }
            return trls;
        }

        protected ITrl CreateTrl(FastRow row)
        {
            // The type name is encoded before being appended after a slash to this list's
            // location.
            return new DataTypeTrl(Location + "/" + TrlParser.Encode(row["TYPE_NAME"].ToString()), Connection, row);
        }

        public virtual int GetTrlCount()
        {
            FastTable dataTypes = Data;
            // A null table counts as zero types.
            return dataTypes == null ? 0 : dataTypes.Rows.Count;
        }

        #endregion Methods

        #region ITrlType properties

        bool ITrlType.InSchema
        {
            // This list reports itself as outside any schema, with no parent description or
            // subfolder.
            get { return false; }
        }

        string ITrlType.ParentDescription
        {
            get { return null; }
        }

        string ITrlType.SubFolder
        {
            get { return null; }
        }

        #endregion ITrlType properties
    }
}

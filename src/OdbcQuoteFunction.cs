/*
 * SQL function named OdbcQuote that returns its argument quoted as an identifier, using the
 * quoting rules of the ODBC connection.
 */
using System.Text;
using Quest.Toad.NativeOdbc;
using System.Data;

using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc {
	public sealed class OdbcQuoteFunction : SqlFunction {

		private OdbcQuoteFunction()
			: base("OdbcQuote") {
		}

		public override string ImplementCall(Connection conn, string function, string par) {
			NativeOdbcConnection dbConn = (NativeOdbcConnection)conn.Db(ConnectionType.Default);
			try {
				OdbcCommandBuilder bld = new OdbcCommandBuilder();
				// Unquoting first means input that is already quoted is not quoted a second time;
				// the finally block returns the connection even if quoting throws.
				return bld.QuoteIdentifier(bld.UnquoteIdentifier(par, dbConn), dbConn);
			} finally {
				conn.Release(dbConn);
			}
		}

		public override string DescribeCall(string function) {
			return Global.GetString(typeof(OdbcQuoteFunction), "Take the first argument and return it as a quoted literal.");
		}

		public static void Init() {
			new OdbcQuoteFunction();
		}
	}

}

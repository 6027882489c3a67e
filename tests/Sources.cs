using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Quest.Toad.Loading;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

// Windows of different tests must not be made at once on different threads (Mono's drawing library is not
// thread-safe), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quest.Toad.Odbc.Tests
{
	/// <summary>
	/// The ODBC sources of the tests, and connections to them made as the host makes them: the
	/// plug-in loaded with its init steps, the connection created through its provider.
	/// </summary>
	internal static class Sources
	{
		/// <summary>
		/// The PostgreSQL database that .ci/sources makes (schema shop).
		/// </summary>
		public static string Postgres
		{
			get
			{
				string value = Environment.GetEnvironmentVariable("ODBC_POSTGRES");
				if (string.IsNullOrEmpty(value))
					throw new InvalidOperationException("ODBC_POSTGRES is not set: run the tests through .ci/test");
				return value;
			}
		}

		/// <summary>
		/// A new SQLite file with the tables customers and orders.
		/// </summary>
		public static string NewSqlite()
		{
			string file = Path.Combine(Path.GetTempPath(), "odbc-plugin-tests", Guid.NewGuid().ToString("N") + ".db");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			string connectString = "Driver=SQLite3;Database=" + file;
			using (var connection = new OdbcConnection(connectString))
			{
				connection.Open();
				foreach (string sql in new[] {
					"CREATE TABLE customers (id integer PRIMARY KEY, name varchar(40) NOT NULL)",
					"CREATE TABLE orders (id integer PRIMARY KEY, customer_id integer NOT NULL REFERENCES customers (id), amount numeric(10,2), placed date)",
					"CREATE INDEX orders_customer ON orders (customer_id)",
					"CREATE VIEW big_orders AS SELECT id, customer_id, amount FROM orders WHERE amount > 100",
					"INSERT INTO customers VALUES (1, 'Ann'), (2, 'Bob')",
					"INSERT INTO orders VALUES (1, 1, 50.00, '2024-01-02'), (2, 1, 150.00, '2024-02-03'), (3, 2, 20.50, NULL)" })
				{
					using (var command = new OdbcCommand(sql, connection))
						command.ExecuteNonQuery();
				}
			}
			return connectString;
		}

		/// <summary>
		/// An open connection to the source, made current as the host's main form makes it.
		/// </summary>
		public static OdbcToadConnection Connect(string connectString)
		{
			OdbcToadConnection connection = Create(connectString);
			connection.Connect();
			Global.MainForm.Connection = connection;
			Global.CurrentConnection = connection;
			return connection;
		}

		/// <summary>
		/// Runs a test on an open connection to the source, closed afterwards.
		/// </summary>
		public static void Use(string connectString, Action<OdbcToadConnection> test)
		{
			OdbcToadConnection connection = Connect(connectString);
			try
			{
				test(connection);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The node at a location below the connection's prefix, resolved through its scheme.
		/// </summary>
		public static ITrl Resolve(OdbcToadConnection connection, string location)
		{
			return TrlScheme.CreateTrl(connection.TypeTrlPath + location, connection);
		}

		/// <summary>
		/// The child of a node that has the given name.
		/// </summary>
		public static ITrl Tab(ITrl trl, string name)
		{
			return ((ITrlList)trl).GetTrls().Single(t => t.Name == name);
		}

		public static OdbcToadConnection Create(string connectString)
		{
			PluginLoader.Load("Quest.Toad.Odbc");
			return (OdbcToadConnection)new OdbcProvider().CreateConnection(Example.Program.Mediator(connectString));
		}
	}
}

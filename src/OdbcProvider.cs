/*
 * Creates connections for the "ODBC" provider type and builds their ODBC connection string from a
 * mediator's settings.
 */
using System.Data.Odbc;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc
{
	/// <summary>
	/// The ODBC connection provider: creates OdbcToadConnections and builds the ODBC connection
	/// string from a mediator.
	/// </summary>
	public class OdbcProvider : ConnectionProvider
	{
		public override string Type
		{
			get { return "ODBC"; }
		}

		public override Connection CreateConnection(ConnectMediator mediator)
		{
			// The cast throws when the mediator is not an OdbcConnectMediator or a subclass.
			return new OdbcToadConnection(this, (OdbcConnectMediator)mediator);
		}

		public override string ConnectString(ConnectMediator mediator)
		{
			var builder = new OdbcConnectionStringBuilder();
			var odbcMediator = mediator as OdbcConnectMediator;
			if (odbcMediator != null)
			{
				// Attributes form the base string; Driver, Database and PWD, set afterwards,
				// replace any key of the same name, e.g. "DSN=x;Database=a" with Database "b"
				// gives Database=b.
				if (!string.IsNullOrEmpty(odbcMediator.Attributes))
					builder.ConnectionString = odbcMediator.Attributes;
				if (!string.IsNullOrEmpty(odbcMediator.Driver))
					builder.Driver = odbcMediator.Driver;
			}
			if (!string.IsNullOrEmpty(mediator.Database))
				builder["Database"] = mediator.Database;
			if (!string.IsNullOrEmpty(mediator.Password))
				builder["PWD"] = mediator.Password;
			return builder.ToString();
		}
	}
}

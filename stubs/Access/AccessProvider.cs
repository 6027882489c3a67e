// Stand-in for the host program's provider of Access connections: the plug-in's ODBC connections of the kind
// "Access", among them the host's cross-query connection ("Heterogeneous Query Connection"), which runs a statement
// over several connections. It builds on the plug-in, so it is compiled into the example, the host program.
using Quest.Toad.Db;
using Quest.Toad.Odbc;

namespace Quest.Toad.Access
{
	public class AccessProvider : OdbcProvider
	{
		/// <summary>
		/// The name that marks the cross-query connection.
		/// </summary>
		public const string HeterogeneousQueryConnection = "Heterogeneous Query Connection";

		public override string Type
		{
			get { return "Access"; }
		}

		/// <summary>
		/// The cross-query connection over a copy of an engine's connect options.
		/// </summary>
		public OdbcToadConnection CreateHeterogeneousQueryConnection(ConnectMediator engine)
		{
			ConnectMediator mediator = ConnectMediator.CreateInstance(engine);
			mediator.Name = HeterogeneousQueryConnection;
			mediator.ProviderType = Type;
			return (OdbcToadConnection)CreateConnection(mediator);
		}
	}
}

// The start: does the host program's part for the ODBC plug-in. It loads the plug-in and runs its init
// steps, creates the connection through the plug-in's provider from an ODBC connection string, connects,
// does one host action (the verb), and disconnects. See README.md for the verbs.
using System;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using Quest.Toad.Loading;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Notification;
using Quest.Toad.Odbc;
using Quest.Toad.Util;

namespace Example
{
	public static partial class Program
	{
		/// <summary>
		/// Needs at least the connection string and a verb: with fewer arguments it returns 2 and
		/// touches nothing else.
		/// </summary>
		private static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: Example.exe \"<ODBC connection string>\" <verb> [arguments] (README.md lists the verbs)");
				return 2;
			}
			// Loads the plug-in, subscribes to notifications and builds the connection before
			// connecting. The connection is stored in both globals so the verb code can reach it
			// there.
			PluginLoader.Load("Quest.Toad.Odbc");
			NotificationManager.AddSubscriber(new Notifications());
			var connection = (OdbcToadConnection)new OdbcProvider().CreateConnection(Mediator(args[0]));
			Global.MainForm.Connection = connection;
			Global.CurrentConnection = connection;
			// Failures from connecting, from the verb and from closing all end here: the
			// exception's type name and message go to stderr, and the result is 1.
			try
			{
				connection.Connect();
				try
				{
					// The verb gets the arguments after it. Verbs that index args[0] throw when it
					// is missing, and that exception also ends here with 1. Close runs whether the
					// verb returns or throws.
					return Run(connection, args[1], args.Skip(2).ToArray());
				}
				finally
				{
					connection.Close();
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
				return 1;
			}
		}

		/// <summary>
		/// Returns the verb's own code. An unknown verb returns 2, the same as the usage error.
		/// </summary>
		private static int Run(OdbcToadConnection connection, string verb, string[] args)
		{
			switch (verb)
			{
				case "connect":
					// Releasing the native connection in finally gives it back even if reading a
					// driver property throws.
					var db = (NativeOdbcConnection)connection.Db();
					try
					{
						Console.WriteLine("DBMS: " + connection.OdbcDBType);
						Console.WriteLine("Version: " + connection.VersionString);
						Console.WriteLine("Driver: " + db.DriverInformation.DriverName + " " + db.DriverInformation.DriverVersion);
						Console.WriteLine("Default schema: " + connection.DefaultSchema);
					}
					finally
					{
						connection.Release(db);
					}
					return 0;
				case "edit":
					return Edit(connection, args);
				case "drop":
					return Drop(connection, args);
				case "execute":
					return Execute(connection, args);
				case "actions":
					return Actions(connection, args);
				case "support-info":
					Console.WriteLine(connection.SupportBundleInfo);
					return 0;
				case "sql":
					return Sql(connection, args);
				case "cross-query":
					return CrossQuery(connection, args);
				case "count":
					return Count(connection, args[0]);
				case "save":
					return Save(connection, args);
				case "inserts":
					return Inserts(connection, args[0]);
				case "explain":
					return Explain(connection, args[0]);
				case "insight":
					return Insight(connection, args[0]);
				case "query-builder":
					return QueryBuilder(connection, args.FirstOrDefault());
				case "security":
					return Security(connection);
				case "help":
					return Help();
				case "metadata":
					return MetaData(connection);
				case "excel-ranges":
					return ExcelRanges(args[0]);
				case "browse":
					return Browse(connection, args);
				case "show":
					return Show(connection, args);
				case "definitions":
					return Definitions(connection, args);
				case "check-definitions":
					return CheckDefinitions(connection, args);
				case "send-to-editor":
					return SendToEditor(connection, args);
				case "new-view":
					return NewView(connection, args[0]);
				case "alter-view":
					return AlterView(connection, args[0]);
			}
			Console.Error.WriteLine("unknown verb: " + verb);
			return 2;
		}

		/// <summary>
		/// The connect options the host's connection dialog would give: the driver, the password and the
		/// plug-in's own settings in their own fields, the other attributes as they are.
		/// </summary>
		public static OdbcConnectMediator Mediator(string connectString)
		{
			// For "Driver={X};PWD=p;DSN=d;UID=u" the driver becomes X, the password p, the name d,
			// and only the DSN and UID pairs stay in Attributes.
			var attributes = new OdbcConnectionStringBuilder(connectString);
			var mediator = new OdbcConnectMediator { ProviderType = "ODBC" };
			if (attributes.ContainsKey("Driver"))
			{
				mediator.Driver = attributes.Driver;
				attributes.Remove("Driver");
			}
			if (attributes.ContainsKey("PWD"))
			{
				mediator.Password = (string)attributes["PWD"];
				attributes.Remove("PWD");
			}
			// Each option name must match a property of OdbcConnectMediator, because the property
			// is looked up by that name.
			foreach (string option in new[] { "IsolationLevel", "StripComments", "ReturnExtraResultSetInfo", "DefaultBlockCursorSize",
				"IncludeSystemTables", "DefaultColumnDataType", "DefaultColumnLength" })
			{
				if (attributes.ContainsKey(option))
				{
					var property = typeof(OdbcConnectMediator).GetProperty(option);
					// The text is converted to the property's type with the invariant culture. A
					// value that cannot convert makes ChangeType throw.
					property.SetValue(mediator, Convert.ChangeType(attributes[option], property.PropertyType, CultureInfo.InvariantCulture));
					attributes.Remove(option);
				}
			}
			// The removals come first, so the driver, the password and the options do not appear
			// here a second time.
			mediator.Attributes = attributes.ConnectionString;
			// Without a DSN the connection is named after its driver.
			mediator.Name = attributes.ContainsKey("DSN") ? attributes.Dsn : mediator.Driver;
			return mediator;
		}
	}
}

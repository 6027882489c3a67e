// The host's calls into the plug-in's other services: explain plan, code insight, the query-builder
// engine, security classes, docked help, driver metadata and the spreadsheet auto ranges.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Odbc;
using Quest.Toad.Odbc.Help;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Security;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Example
{
	public static partial class Program
	{
		// explain "<sql>": whether the connection explains, the plan, and the plan saved as the host saves it.
		private static int Explain(OdbcToadConnection connection, string sql)
		{
			Console.WriteLine("Can explain: " + connection.CanExplain());
			string plan = connection.GenerateExplainPlan(sql, connection.DefaultSchema, new object[0]);
			Console.WriteLine("Plan: " + (string.IsNullOrEmpty(plan) ? "(none)" : plan));
			string file = Path.Combine(Path.GetTempPath(), "odbc-explain-plan.xml");
			connection.SaveExplainPlan(file);
			Console.WriteLine("Saved plan (" + file + "):");
			Console.WriteLine(File.ReadAllText(file));
			connection.LoadExplainPlan(File.ReadAllText(file));
			return 0;
		}

		// insight <location>: the code-insight dialect's owner of the object and the names it offers for its schema.
		private static int Insight(OdbcToadConnection connection, string location)
		{
			LanguageDialect dialect = connection.Scheme.CodeInsight(connection);
			ITrl trl = TrlScheme.CreateTrl(location, connection);
			Console.WriteLine("Dialect: " + dialect.GetType().Name);
			string ownerName = dialect.GetOwner(trl);
			Console.WriteLine("Owner: " + (string.IsNullOrEmpty(ownerName) ? "(none)" : ownerName));
			ITrl owner = dialect.OwnerTrl(connection, trl.Parser.Schema);
			Console.WriteLine("Owner node: " + (owner != null ? owner.Location : "(none)"));
			foreach (var list in dialect.ObjectLists(connection, trl.Parser.Schema))
				Console.WriteLine(list.Key + ": " + string.Join(", ", list.Value));
			return 0;
		}

		// query-builder [schema]: the engine's functions, a date literal and the table names of the schema
		// (else of the default schema).
		private static int QueryBuilder(OdbcToadConnection connection, string schema)
		{
			var engine = new SqlEngineOdbc();
			Console.WriteLine("Date 2024-02-03 10:09:45: " + engine.FormatDateTime(connection, new DateTime(2024, 2, 3, 10, 9, 45)));
			Console.WriteLine("Aggregates (strings): " + Join(engine.AggregateFunctions(connection, true)));
			Console.WriteLine("Aggregates (numbers): " + Join(engine.AggregateFunctions(connection, false)));
			Console.WriteLine("Stdev as SQL: " + engine.AggregateFunctionDisplayToSql(connection, "Stdev"));
			Console.WriteLine("Scalar functions: " + Join(engine.ScalarFunctions(connection)));
			var tables = (ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(schema ?? connection.DefaultSchema), connection);
			foreach (ITrl table in tables.GetTrls())
				Console.WriteLine("Table " + table.Name + ": " + engine.BuildTableName(new TableObject { Name = table.Name, Tag = table }, null));
			return 0;
		}

		private static string Join(ArrayList items)
		{
			return items.Count == 0 ? "(none)" : string.Join(", ", items.ToArray());
		}

		// security: the security classes the plug-in's provider lists.
		private static int Security(OdbcToadConnection connection)
		{
			foreach (SecurityClass c in new SecurityProvider().GetSecurityClasses("Browser", connection))
				Console.WriteLine(c.FacilityType + " " + c.Id + ": " + c.Name + " (" + c.Description + ")");
			return 0;
		}

		// help: the docked help panel in a tool window, following the host's document-group changes.
		private static int Help()
		{
			using (var form = new Form { Text = "Help", Width = 420, Height = 200 })
			{
				var window = new ActiproSoftware.UIStudio.Dock.ToolWindow { Dock = DockStyle.Fill };
				form.Controls.Add(window);
				form.Show();
				var help = new DockedHelp { Dock = DockStyle.Fill };
				window.Controls.Add(help);
				Application.DoEvents();
				var browser = help.Controls["HelpBrowserControl"];
				Console.WriteLine("Tool window can close: " + window.CanClose);
				Console.WriteLine("Start page: " + browser.Text);
				foreach (DocumentGroup.DocumentGroupEnum group in Enum.GetValues(typeof(DocumentGroup.DocumentGroupEnum)))
				{
					NotificationManager.DocumentGroupChanged(form, group);
					Console.WriteLine(group + ": " + browser.Text);
				}
				help.Dispose();
			}
			return 0;
		}

		// metadata: what the driver reports of data types and reserved words, and whether it is supported as is.
		private static int MetaData(OdbcToadConnection connection)
		{
			OdbcMetaData metaData = OdbcMetaData.GetMetaData(connection);
			Console.WriteLine("DBMS: " + metaData.DbType);
			Console.WriteLine("Data types: " + metaData.HasDataTypes + ", data source information: " + metaData.HasDataSourceInfo + ", databases: " + metaData.HasDatabases);
			Console.WriteLine("Views: " + metaData.SupportsViews + ", procedures: " + metaData.SupportsProcedures);
			FileInfo file = metaData.WriteXml();
			var set = new DataSet();
			set.ReadXml(file.FullName);
			Console.WriteLine("Written: " + file.FullName);
			foreach (DataRow row in set.Tables["MetaDataAvailability"].Rows)
				Console.WriteLine("  " + row["MetaDataType"] + ": " + row["Available"] + (row.Table.Columns.Contains("Details") && !row.IsNull("Details") ? " (" + row["Details"] + ")" : ""));
			if (set.Tables.Contains("DataTypes"))
				Console.WriteLine("Type names: " + string.Join(", ", Column(set.Tables["DataTypes"], "TYPE_NAME")));
			if (set.Tables.Contains("ReservedWords"))
				Console.WriteLine("Reserved words: " + set.Tables["ReservedWords"].Rows.Count);
			Console.WriteLine("Driver supported without customization: " + metaData.VerifyDriverSupport());
			return 0;
		}

		private static string[] Column(DataTable table, string column)
		{
			var values = new string[table.Rows.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = Convert.ToString(table.Rows[i][column]);
			return values;
		}

		// excel-ranges <workbook.xlsx>: the spreadsheet connect with automatic ranges, then the workbook's names.
		private static int ExcelRanges(string workbook)
		{
			var mediator = new ExcelConnectMediator { ProviderType = "Excel", Name = Path.GetFileName(workbook), Database = workbook, AutoCreateRanges = true };
			var excel = new OdbcProvider().CreateConnection(mediator);
			try
			{
				excel.Connect();
				excel.Close();
			}
			catch (DatabaseException e)
			{
				Console.WriteLine("Connect: " + e.Message);
			}
			using (var book = new XLWorkbook(workbook))
				foreach (IXLDefinedName name in book.DefinedNames)
					Console.WriteLine(name.Name + " = " + name.RefersTo);
			return 0;
		}

		/// <summary>
		/// The host's notifications: each exception the plug-in reports, as the sinks before this one left it,
		/// printed to standard error with its cause.
		/// </summary>
		private sealed class Notifications : IExceptionEventSink
		{
			public void HandleException(object sender, ExceptionEventArgs args)
			{
				Exception e = args.Exception;
				Console.Error.WriteLine(e.Message + (e.InnerException != null ? ": " + e.InnerException.Message : string.Empty));
			}

			public Type HandledType
			{
				get { return null; }
			}
		}
	}
}

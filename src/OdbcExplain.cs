using System;
using System.Data;
using System.IO;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc
{
	/// <summary>
	/// The explain plan of the last explained statement. ODBC has no call that explains a
	/// statement, and GenerateExplainPlan produces no plan, so the plan stays empty and
	/// CanExplain answers false.
	/// </summary>
	public sealed class OdbcExplain : IDisposable
	{
		private DataTable rawDataTable = new DataTable("PLAN");

		public static bool CanExplain(Connection connection)
		{
			return false;
		}

		public string Sql { get; private set; }

		public DataTable RawDataTable
		{
			get { return rawDataTable; }
		}

		public string PlanXml
		{
			get { return string.Empty; }
		}

		public string MetaDataXml
		{
			get { return string.Empty; }
		}

		public string ColumnDefinitionsXml
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// The raw plan table as a data set's XML.
		/// </summary>
		public string DataSetAsExplainXML
		{
			get
			{
				var set = new DataSet("XPLAN");
				set.Tables.Add(rawDataTable.Copy());
				using (var writer = new StringWriter())
				{
					set.WriteXml(writer);
					return writer.ToString();
				}
			}
		}

		public void Dispose()
		{
			rawDataTable.Dispose();
		}
	}
}

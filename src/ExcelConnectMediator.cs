using System.Collections.Generic;

namespace Quest.Toad.Odbc
{
	/// <summary>
	/// The settings of a spreadsheet connection: the workbook file (Database), and whether its used
	/// sheets get named ranges before connecting, which ranges the table list hides, and whether the
	/// file is opened read-only.
	/// </summary>
	public class ExcelConnectMediator : OdbcConnectMediator
	{
		public ExcelConnectMediator()
		{
			HiddenRanges = new List<string>();
		}

		public bool AutoCreateRanges { get; set; }
		public List<string> HiddenRanges { get; set; }
		public bool ReadOnly { get; set; }
		public string DataSourceName { get; set; }
	}
}

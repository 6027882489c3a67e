// Stand-in for the host program's spreadsheet connect options (Quest.Toad.Excel.ExcelConnectMediator):
// only what the ODBC plug-in reads and sets.
using System.Collections.Generic;

using Quest.Toad.Db;

namespace Quest.Toad.Excel
{
	public class ExcelConnectMediator : ConnectMediator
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

// Stand-in for the host program's list filters (Quest.Toad.Filter): only what the ODBC plug-in calls.
using Quest.Toad.Trl;

namespace Quest.Toad.Filter
{
	public class FilterInfo
	{
		public virtual bool Unfiltered
		{
			get { return true; }
		}

		public virtual bool IncludeTrl(ITrl trl)
		{
			return true;
		}
	}

	public class SimpleFilterInfo : FilterInfo
	{
	}

	public class DataFilterInfo : FilterInfo
	{
		public string Sql { get; set; }

		public override bool Unfiltered
		{
			get { return string.IsNullOrEmpty(Sql); }
		}
	}
}

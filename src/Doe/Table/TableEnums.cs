/*
 * Enumerations for table editing: the kinds of change a column can undergo, and the referential
 * action, deferral and MATCH options of a constraint, each member carrying a GlobalizedName
 * display text.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Odbc.Doe.Table
{
	public enum ColumnChangeEnum
	{
		Added,
		Moved,
		Removed,
		Modified
	}

	public enum ConstraintActionEnum
	{
		[GlobalizedName("Restrict")]
		Restrict,
		[GlobalizedName("Cascade")]
		Cascade,
		[GlobalizedName("Set Null")]
		SetNull,
		[GlobalizedName("No Action")]
		NoAction,
		[GlobalizedName("Set Default")]
		SetDefault
	}

	public enum InitiallyEnum
	{
		[GlobalizedName("DEFERRED")]
		Deferred,
		[GlobalizedName("IMMEDIATE")]
		Immediate
	}

	public enum MatchEnum
	{
		[GlobalizedName("(default)")]
		None,
		[GlobalizedName("FULL")]
		Full,
		[GlobalizedName("PARTIAL")]
		Partial
	}
}

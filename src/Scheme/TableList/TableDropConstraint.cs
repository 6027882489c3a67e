/*
 * Constraint handling for a drop; a non-None choice adds its member name to the DROP statement.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Odbc.Scheme.TableList
{
	public enum TableDropConstraint
	{
		[GlobalizedName("(none)")]
		None,
		[GlobalizedName("Cascade")]
		CASCADE,
		[GlobalizedName("Restrict")]
		RESTRICT
	}
}

/*
 * Holds the single constraint option for dropping a table; TableTrl.GetDropSql appends it after
 * the table name unless it is None, which is the default.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Odbc.Scheme.TableList
{
	public sealed class TableDropOptions : GlobalizedObject
	{
		#region Fields (1) 

		private TableDropConstraint constraints = TableDropConstraint.None;

		#endregion Fields

		#region Constructors (1) 

		public TableDropOptions()
		{ }

		#endregion Constructors

		#region Properties (1) 

		[GlobalizedCategory("Drop Options")]
		[GlobalizedName("Constraints")]
		[GlobalizedDescription("Constraints")]
		public TableDropConstraint Constraints
		{
			get	{ return this.constraints;			}
			set	{ this.constraints = value;			}
		}

		#endregion Properties
	}
}

/*
 * Enumerates the two data kinds, Schema and Sql.
 */
namespace Quest.Toad.Odbc.Scheme
{
	public enum DataTypeEnum
	{
		Schema,
		Sql
	}
}

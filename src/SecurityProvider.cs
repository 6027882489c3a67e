/*
 * Supplies the fixed set of security classes the ODBC provider offers, all in the "Browser"
 * category. Each entry pairs a key with a localized description and display name, both looked up
 * through Global.GetString for this type. Keys form a hierarchy: a browser type such as TABLE,
 * plus dotted keys for each of its tabs.
 */
using Quest.Toad.Db;

using Quest.Toad.Security;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc
{
	public sealed class SecurityProvider : ISecurityProvider
	{

		/// <summary>
		/// Returns the security classes.
		/// </summary>
		/// <param name="facilityType">A <see cref="string" /> specifying the facility type.</param>
		/// <param name="connection">An <see cref="IConnection" /> to get the security classes for.</param>
		/// <returns>A <see cref="SecurityClassCollection" />.</returns>
		public SecurityClassCollection GetSecurityClasses(string facilityType, IConnection connection)
		{
			// Each call builds a new collection, so changes a caller makes do not affect later
			// calls.
			SecurityClassCollection securityClasses = new SecurityClassCollection();			

			// The table browser contributes eight entries: the TABLE type itself plus seven tabs,
			// from COLUMNS through SCRIPT.
			securityClasses.Add(new SecurityClass("Browser", "TABLE", Global.GetString(GetType(), "List of Tables browser type"), Global.GetString(GetType(), "List of Tables")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.COLUMNS", Global.GetString(GetType(), "List of Tables browser tab Columns"), Global.GetString(GetType(), "Columns")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.DATA", Global.GetString(GetType(), "List of Tables browser tab Data"), Global.GetString(GetType(), "Data")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.INDEXES", Global.GetString(GetType(), "List of Tables browser tab Indexes"), Global.GetString(GetType(), "Indexes")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.PRIMARYKEYS", Global.GetString(GetType(), "List of Tables browser tab Primary Keys"), Global.GetString(GetType(), "Primary Keys")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.FOREIGNKEYS", Global.GetString(GetType(), "List of Tables browser tab Foreign Keys"), Global.GetString(GetType(), "Foreign Keys")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.PRIVILEGES", Global.GetString(GetType(), "List of Tables browser tab Privileges"), Global.GetString(GetType(), "Privileges")));
			securityClasses.Add(new SecurityClass("Browser", "TABLE.SCRIPT", Global.GetString(GetType(), "List of Tables browser tab Script"), Global.GetString(GetType(), "Script")));
			
			// The query browser exposes only its COLUMNS and DATA tabs beneath the QUERY type.
			securityClasses.Add(new SecurityClass("Browser", "QUERY", Global.GetString(GetType(), "List of Queries browser type"), Global.GetString(GetType(), "List of Queries")));
			securityClasses.Add(new SecurityClass("Browser", "QUERY.COLUMNS", Global.GetString(GetType(), "List of Queries browser tab Columns"), Global.GetString(GetType(), "Columns")));
			securityClasses.Add(new SecurityClass("Browser", "QUERY.DATA", Global.GetString(GetType(), "List of Queries browser tab Data"), Global.GetString(GetType(), "Data")));
			
			// DATABASE stands alone with no tab entries beneath it.
			securityClasses.Add(new SecurityClass("Browser", "DATABASE", Global.GetString(GetType(), "List of Databases or Schemas browser type"), Global.GetString(GetType(), "List of Databases or Schemas")));
			
			// The collection holds twelve entries in the order added: tables, then queries, then
			// databases.
			return securityClasses;
		}
	}
}

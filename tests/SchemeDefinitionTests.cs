using System.IO;
using Quest.Toad.Odbc.Scheme;
using Xunit;

namespace Quest.Toad.Odbc.Tests
{
	public class SchemeDefinitionTests
	{
		[Fact]
		public void SavedDefinitionLoadsBackWithItsTypesAndTabs()
		{
			string dir = Path.Combine(Path.GetTempPath(), "odbc-plugin-tests");
			Directory.CreateDirectory(dir);
			string first = Path.Combine(dir, "first.tsd");
			File.WriteAllText(first,
				"<Scheme Type=\"SQLite\" SchemaType=\"DATABASE\" ParameterMarker=\"?\" StatementTerminator=\";\">" +
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:TableList\" Name=\"Tables\" Description=\"Tables\" NameColumn=\"TABLE_NAME\">" +
				"<Version Type=\"Schema\">Tables</Version>" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Column\" Name=\"Columns\" Description=\"Columns\" />" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Script\" Name=\"Script\" Description=\"Script\" />" +
				"</Type>" +
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:SchemaList\" Name=\"Databases\" Description=\"Databases\" InSchema=\"No\">" +
				"<Version Type=\"Schema\">Databases</Version>" +
				"</Type>" +
				"</Scheme>");

			string second = Path.Combine(dir, "second.tsd");
			new SchemeDefinition(first).SaveDefinition(second);
			var loaded = new SchemeDefinition(second);

			Assert.Equal("SQLite", loaded.Type);
			Assert.Equal(new[] { "TABLE", "DATABASE" }, loaded.Types.ConvertAll(t => t.Id));
			Assert.Same(loaded.GetType("DATABASE"), loaded.SchemaType);
			TypeTrlDefinition tables = loaded.GetType("TABLE");
			Assert.Equal(new[] { "COLUMNS", "SCRIPT" }, tables.TabTrls.ConvertAll(t => t.Id));
			Assert.IsType<Quest.Toad.Odbc.Scheme.ScriptTab.ScriptTabDefinition>(tables.TabTrls[1]);
		}
	}
}

/*
 * Tests of the ODBC plug-in's browser against a SQLite source and a Postgres source. Each check
 * resolves a location, reads the lists and tabs found there, and compares names, locations, tab
 * rows, quoting, the list cache and relations. A location is the connection's TypeTrlPath followed
 * by slash-separated parts, such as "TABLE//orders/" for SQLite, which has no schema part, or
 * "TABLE/shop/orders/" for Postgres. The helpers at the end reduce a list to its children or their
 * names and a tab to its FastTable, and run SQL on a connection that is always released.
 * WriteDefinition builds a browser definition file of its own for the definition tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Notification;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.RelationTab;
using Quest.Toad.Odbc.Scheme.ScriptTab;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;
using Xunit;
using static Quest.Toad.Odbc.Tests.Sources;

namespace Quest.Toad.Odbc.Tests
{
	/// <summary>
	/// The browser: object types, their lists, the objects' tabs, reached by location through the
	/// connection's scheme as the host's browser reaches them.
	/// </summary>
	public class BrowserTests
	{
		[Fact]
		public void RootListsTheObjectTypesOfTheDefinition()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				// The root's children are the definition's object types in order. A child's
				// location uses the type id (TABLE), not its display name (Tables).
				ITrl root = TrlScheme.CreateTrl(connection.TypeTrlPath, connection);
				Assert.Equal(new[] { "Tables", "Views", "Procedures", "Databases" }, Names(root));
				Assert.Equal(connection.TypeTrlPath + "TABLE", Children(root)[0].Location);
			});
		}

		[Fact]
		public void SqliteTableListHoldsItsTables()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				ITrl tables = Resolve(connection, "TABLE");
				// Table names come in sorted order. The second child's location has an empty
				// schema part between the slashes and an empty owner part after the name.
				Assert.Equal(new[] { "customers", "orders" }, Names(tables));
				Assert.Equal(connection.TypeTrlPath + "TABLE//orders/", Children(tables)[1].Location);
			});
		}

		[Fact]
		public void SqliteViewListHoldsItsView()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				Assert.Equal(new[] { "big_orders" }, Names(Resolve(connection, "VIEW")));
			});
		}

		[Fact]
		public void ColumnsTabAndColumnListNameTheTableColumns()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				ITrl orders = Resolve(connection, "TABLE//orders/");
				FastTable columns = Rows(Tab(orders, "Columns"));
				// The Columns tab gives one row per column in table order. TYPE_NAME keeps the
				// declared precision, and ListColumns names the same columns in the same order.
				Assert.Equal(new object[] { "id", "customer_id", "amount", "placed" }, Column(columns, "COLUMN_NAME"));
				Assert.Equal("numeric(10,2)", Column(columns, "TYPE_NAME")[2]);
				Assert.Equal(new[] { "id", "customer_id", "amount", "placed" }, TrlScheme.ListColumns(orders).Select(c => c.Name));
			});
		}

		[Fact]
		public void IndexesTabListsTheTableIndexes()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				FastTable indexes = Rows(Tab(Resolve(connection, "TABLE//orders/"), "Indexes"));
				// Only the named index is checked, not the full set of rows.
				Assert.Contains("orders_customer", Column(indexes, "INDEX_NAME"));
			});
		}

		[Fact]
		public void PrimaryKeysTabNamesTheKeyColumn()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				FastTable keys = Rows(Tab(Resolve(connection, "TABLE//customers/"), "Primary Keys"));
				// The customers key is the single column id.
				Assert.Equal(new object[] { "id" }, Column(keys, "COLUMN_NAME"));
			});
		}

		[Fact]
		public void ForeignKeysTabNamesTheReferencedTable()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				FastTable keys = Rows(Tab(Resolve(connection, "TABLE//orders/"), "Foreign Keys"));
				// There is one row for the orders-to-customers key: PKTABLE_NAME is the referenced
				// table and FKCOLUMN_NAME is the column in orders.
				Assert.Equal(new object[] { "customers" }, Column(keys, "PKTABLE_NAME"));
				Assert.Equal(new object[] { "customer_id" }, Column(keys, "FKCOLUMN_NAME"));
			});
		}

		[Fact]
		public void DataTypeListHoldsTheDriversTypes()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				// Only membership is checked, so other types the driver reports don't matter.
				List<string> types = Names(Resolve(connection, "DATATYPES"));
				Assert.Contains("integer", types);
				Assert.Contains("varchar", types);
			});
		}

		[Fact]
		public void SchemalessSourceNamesObjectsByOnePart()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				// One schema argument means a name has one part, so ObjectName is plain "orders";
				// the Postgres test expects 2 and "shop.orders". The Data tab gives the three rows
				// of orders. A name with a space needs quoting, Quote wraps it in double quotes,
				// and Unquote takes them off again.
				Assert.Equal(1, OdbcScheme.NumSchemaArgs(connection, null));
				Assert.Equal("orders", TrlScheme.ObjectName(Resolve(connection, "TABLE//orders/")));
				Assert.Equal(3, Rows(Tab(Resolve(connection, "TABLE//orders/"), "Data")).Count);
				Assert.False(connection.Scheme.NeedsQuoteInSql(connection, "orders"));
				Assert.True(connection.Scheme.NeedsQuoteInSql(connection, "order items"));
				Assert.Equal("\"order items\"", connection.Scheme.Quote(connection, "order items", true));
				Assert.Equal("order items", connection.Scheme.Unquote(connection, "\"order items\"", true));
			});
		}

		[Fact]
		public void ListsOfAbsentObjectKindsRunToTheirEmptyOrErrorResult()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				// A kind the source lacks gives an empty list. PROJECTION instead throws
				// DatabaseException while it is resolved or listed.
				Assert.Empty(Names(Resolve(connection, "SYNONYM")));
				// Access queries are the source's views and procedures.
				Assert.Equal(new[] { "big_orders" }, Names(Resolve(connection, "QUERY")));
				Assert.Throws<DatabaseException>(() => Names(Resolve(connection, "PROJECTION")));
			});
		}

		[Fact]
		public void LiveCacheDropsTheTableListWhenATableIsCreatedOrDropped()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				ITrl tables = Resolve(connection, "TABLE");
				// Reading the list here fills its cache, and the later checks read that same
				// instance.
				Assert.DoesNotContain("notes", Names(tables));

				Execute(connection, "CREATE TABLE notes (id integer)");
				// Creating the table by SQL alone leaves the cached list unchanged.
				Assert.DoesNotContain("notes", Names(tables));
				// The new table is resolved after it exists, and its location is passed in the
				// alert.
				ITrl notes = Resolve(connection, "TABLE//notes/");
				NotificationManager.DBObjectAlert(this, notes, ObjectActivity.Create, null);
				// A Create alert for an object of this type drops the cached list, so this read
				// fetches the tables again.
				Assert.Contains("notes", Names(tables));

				// The TableTrl builds its own DROP statement. After that, a Drop alert clears the
				// cache once more.
				Execute(connection, ((TableTrl)notes).GetDropSql(null));
				NotificationManager.DBObjectAlert(this, notes, ObjectActivity.Drop, null);
				Assert.DoesNotContain("notes", Names(tables));
			});
		}

		[Fact]
		public void DefinitionListsComeFromSchemaCollectionsAndSql()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				SchemeDefinition definition = new SchemeDefinition(WriteDefinition());
				// The types follow the file's order: the Things list comes from the Tables schema
				// collection, and the second type (Views) runs its SQL and lists the one view.
				Assert.Equal(new[] { "Things", "Views", "Databases" }, Names(definition.CreateTypeTrl(connection)));
				Assert.Equal(new[] { "customers", "orders" }, Names(Things(connection, definition)));
				Assert.Equal(new[] { "big_orders" }, Names(Children(definition.CreateTypeTrl(connection))[1]));
			});
		}

		[Fact]
		public void DefinitionTabsShowBasicScriptAndRelationData()
		{
			Use(Sources.NewSqlite(), connection =>
			{
				ITrl orders = Tab(Things(connection, new SchemeDefinition(WriteDefinition())), "orders");
				// The object's tabs are named as in the file, in file order.
				Assert.Equal(new[] { "Columns", "Source", "Relations" }, Names(orders));

				Assert.Equal(4, Rows(Tab(orders, "Columns")).Count);
				// The Source tab runs the definition's SQL with the object name bound to "?",
				// returning the table's CREATE text.
				Assert.StartsWith("CREATE TABLE orders", ((ScriptSqlTabTrl)Tab(orders, "Source")).Source);
				// The References SQL joins the object name and the key id, so the first key of
				// orders is named "orders.0". The table from its "tab" column becomes the THING
				// location with an empty schema part.
				TrlRelation relation = ((RelationTabTrl)Tab(orders, "Relations")).GetReferedBy().Single();
				Assert.Equal("orders.0", relation.Name);
				Assert.Equal(connection.TypeTrlPath + "THING//customers/", relation.ReferedObject.Location);
				Assert.Equal(orders.Location, relation.ReferingObject.Location);
			});
		}

		[Fact]
		public void DefinitionWithScriptAndRelationTabsSavesAndLoadsBack()
		{
			// Each WriteDefinition call writes into a new directory, so the saved copy sits beside
			// one generated file while another is loaded and saved.
			string saved = Path.Combine(Path.GetDirectoryName(WriteDefinition()), "saved.tsd");
			new SchemeDefinition(WriteDefinition()).SaveDefinition(saved);
			TypeTrlDefinition things = new SchemeDefinition(saved).GetType("THING");

			// Tab ids are the upper-cased names, in file order, and the tab kinds and relation
			// attributes survive the save and reload.
			Assert.Equal(new[] { "COLUMNS", "SOURCE", "RELATIONS" }, things.TabTrls.ConvertAll(t => t.Id));
			Assert.IsType<ScriptTabDefinition>(things.TabTrls[1]);
			RelationTabDefinition relations = Assert.IsType<RelationTabDefinition>(things.TabTrls[2]);
			Assert.Equal("tab", relations.ReferencesTableNameColumn);
			Assert.StartsWith("SELECT f.\"from\"", relations.SourceColumnsDefinition.Versions[0].SqlOrSchema);
		}

		[Fact]
		public void PostgresSchemasHoldTheObjectTypes()
		{
			Use(Sources.Postgres, connection =>
			{
				// Each Postgres schema appears under DATABASE, and beneath it are that schema's
				// TABLE, VIEW and PROCEDURE lists. Substring removes TypeTrlPath so only the
				// relative parts are compared.
				Assert.Contains("shop", Names(Resolve(connection, "DATABASE")));
				Assert.Equal(new[] { "TABLE/shop", "VIEW/shop", "PROCEDURE/shop" },
					Children(Resolve(connection, "DATABASE/shop")).Select(t => t.Location.Substring(connection.TypeTrlPath.Length)));
			});
		}

		[Fact]
		public void PostgresOwnersOfTheCatalogIncludeTheSchema()
		{
			Use(Sources.Postgres, connection =>
			{
				// The catalog is the Database keyword of the Postgres connection string. Owners
				// are listed under USER followed by that catalog.
				string catalog = (string)new System.Data.Odbc.OdbcConnectionStringBuilder(Sources.Postgres)["Database"];
				Assert.Contains("shop", Names(Resolve(connection, "USER/" + catalog)));
			});
		}

		[Fact]
		public void PostgresTablesAreNamedByTheirSchema()
		{
			Use(Sources.Postgres, connection =>
			{
				Assert.Equal(new[] { "customers", "orders" }, Names(Resolve(connection, "TABLE/shop")));
				ITrl orders = Resolve(connection, "TABLE/shop/orders/");
				// Two schema arguments mean a name has schema and object parts, so ObjectName
				// gives "shop.orders".
				Assert.Equal(2, OdbcScheme.NumSchemaArgs(connection, null));
				Assert.Equal("shop.orders", TrlScheme.ObjectName(orders));
				// Naming an object gives back the connection that it takes.
				IDbConnection free = connection.Db(ConnectionType.ReadOnlyShared);
				connection.Release(free);
				TrlScheme.ObjectName(orders);
				IDbConnection next = connection.Db(ConnectionType.ReadOnlyShared);
				connection.Release(next);
				Assert.Same(free, next);
				Assert.Equal(3, Rows(Tab(orders, "Data")).Count);
			});
		}

		[Fact]
		public void SystemTablesAreListedOnlyWithIncludeSystemTables()
		{
			Use(Sources.Postgres, connection =>
			{
				// System tables are left out by default.
				Assert.DoesNotContain("pg_class", Names(Resolve(connection, "TABLE/pg_catalog")));
				((OdbcConnectMediator)connection.ConnectOptions).IncludeSystemTables = true;
				// The option is set on the connection's ConnectOptions, and the list is resolved
				// again to read it with the option on.
				Assert.Contains("pg_class", Names(Resolve(connection, "TABLE/pg_catalog")));
			});
		}

		[Fact]
		public void PostgresViewListAndViewScript()
		{
			Use(Sources.Postgres, connection =>
			{
				Assert.Equal(new[] { "big_orders" }, Names(Resolve(connection, "VIEW/shop")));
				FastTable script = Rows(Tab(Resolve(connection, "VIEW/shop/big_orders/"), "Script"));
				// The Script tab's first row holds the view's CREATE text in its Text column.
				Assert.StartsWith("CREATE VIEW big_orders", (string)script.Rows[0]["Text"]);
				// A column sits under its object's location after an empty owner part and its
				// name.
				Assert.Equal("amount", Resolve(connection, "VIEW/shop/big_orders//amount").Name);
			});
		}

		[Fact]
		public void PostgresFunctionHasItsParametersAndSource()
		{
			Use(Sources.Postgres, connection =>
			{
				ITrl procedures = Resolve(connection, "PROCEDURE/shop");
				ITrl function = Children(procedures).Single();
				Assert.Equal("order_total", function.Name);
				// GetTrlCount agrees with the one child listed.
				Assert.Equal(1, ((OdbcCachedTrl)procedures).GetTrlCount());
				// The tree reads the list's images as it draws it; the connection that takes goes back.
				IDbConnection free = connection.Db();
				connection.Release(free);
				// Both image indexes are read through ITrlImages and compared with fixed values.
				// The connection check around them follows the same pattern as in the table-naming
				// test.
				Assert.Equal(96, ((ITrlImages)procedures).ImageIndex);
				Assert.Equal(96, ((ITrlImages)procedures).SelectedImageIndex);
				IDbConnection next = connection.Db();
				connection.Release(next);
				Assert.Same(free, next);
				FastTable parameters = Rows(Tab(function, "Parameters"));
				// Row 0 is the function's return value and row 1 its input parameter, named
				// customer.
				Assert.Equal(new object[] { "ReturnValue", "Input" }, Column(parameters, "COLUMN_TYPE_NAME"));
				Assert.Equal("customer", Column(parameters, "COLUMN_NAME")[1]);
				// The source is qualified by schema and gives the argument types.
				Assert.StartsWith("CREATE OR REPLACE FUNCTION shop.order_total(integer)", ((ITrlSource)function).Source);
			});
		}

		[Fact]
		public void PostgresPrivilegesTabListsTheGrants()
		{
			Use(Sources.Postgres, connection =>
			{
				FastTable grants = Rows(Tab(Resolve(connection, "TABLE/shop/orders/"), "Privileges"));
				// The check looks for any row granting SELECT to odbcuser on shop.orders.
				Assert.Contains(grants.Rows, r => "odbcuser".Equals(r["GRANTEE"]) && "SELECT".Equals(r["PRIVILEGE"]));
			});
		}

		[Fact]
		public void PostgresTableRelationsJoinBothEndsByColumn()
		{
			Use(Sources.Postgres, connection =>
			{
				TableTrl orders = (TableTrl)Resolve(connection, "TABLE/shop/orders/");
				// GetReferedBy gives the keys that orders holds. Postgres names a key by table,
				// column and "fkey" when none is given.
				TrlRelation relation = orders.GetReferedBy().Single();
				Assert.Equal("orders_customer_id_fkey", relation.Name);
				Assert.Equal("customers", relation.ReferedObject.Name);
				// ReferedTrls are the referenced columns on customers, and ReferingTrls the key's
				// columns on orders.
				Assert.Equal(new[] { "id" }, relation.ReferedTrls.Select(c => c.Name));
				Assert.Equal(new[] { "customer_id" }, relation.ReferingTrls.Select(c => c.Name));
				// From customers' side, GetReferedTo gives the same key, whose referring object is
				// orders. Comment reads the table comment, which is "orders".
				Assert.Equal("orders", ((TableTrl)Resolve(connection, "TABLE/shop/customers/")).GetReferedTo().Single().ReferingObject.Name);
				Assert.Equal("orders", orders.Comment);
			});
		}

		[Fact]
		public void LocationsTakeTheOwnerGivenAndNoneFromTheDriverWithoutOwners()
		{
			Use(Sources.Postgres, connection =>
			{
				// The quotes around the name are removed, and the fourth argument becomes the
				// owner part after the name; "other" does not appear in the location.
				ITrl byParts = connection.Scheme.ImplementTrl("TABLE", "shop", "\"orders\"", "shop", "other", connection);
				Assert.Equal(connection.TypeTrlPath + "TABLE/shop/orders/shop", byParts.Location);
				// Resolving without an owner leaves the owner part empty, hence the trailing
				// slash.
				Assert.Equal(connection.TypeTrlPath + "TABLE/shop/orders/", Resolve(connection, "TABLE/shop/orders").Location);
			});
		}

		[Fact]
		public void PostgresQueryListHoldsViewsAndFunctionsAndDropsEachByItsKind()
		{
			Use(Sources.Postgres, connection =>
			{
				// The catalog's functions include names in several schemas and overloads.
				TrlCollection queries = Children(Resolve(connection, "QUERY"));
				// Single requires exactly one query with each name, and each drop statement
				// follows its kind: view or procedure.
				Assert.StartsWith("DROP VIEW ", ((ITrlDrop)queries.Single(t => t.Name == "big_orders")).GetDropSql(null));
				Assert.StartsWith("DROP PROCEDURE ", ((ITrlDrop)queries.Single(t => t.Name == "order_total")).GetDropSql(null));
			});
		}

		[Fact]
		public void PostgresRelationsLeaveOutTheKeysOfTablesOfAnotherSchema()
		{
			// The depots table in another schema and browser_items in shop both reference
			// shop.customers, and browser_items also references depots. The checks below expect
			// only keys from shop tables.
			Use(Sources.Postgres, connection => Execute(connection, "CREATE SCHEMA warehouse; CREATE TABLE warehouse.depots (id integer PRIMARY KEY, customer_id integer REFERENCES shop.customers (id)); " +
				"CREATE TABLE shop.browser_items (id integer, customer_id integer REFERENCES shop.customers (id), depot_id integer REFERENCES warehouse.depots (id))"));
			try
			{
				Use(Sources.Postgres, connection =>
				{
					TrlRelation[] referedTo = ((TableTrl)Resolve(connection, "TABLE/shop/customers/")).GetReferedTo();
					Assert.Equal(new[] { "browser_items_customer_id_fkey browser_items customer_id", "orders_customer_id_fkey orders customer_id" },
						referedTo.Select(r => r.Name + " " + r.ReferingObject.Name + " " + string.Join(",", r.ReferingTrls.Select(c => c.Name))).OrderBy(s => s));
					// browser_items holds two keys. Only the one to customers is expected, since
					// depots is in another schema.
					TrlRelation referedBy = ((TableTrl)Resolve(connection, "TABLE/shop/browser_items/")).GetReferedBy().Single();
					Assert.Equal("browser_items_customer_id_fkey", referedBy.Name);
					Assert.Equal("customers", referedBy.ReferedObject.Name);
					Assert.Equal(new[] { "customer_id" }, referedBy.ReferingTrls.Select(c => c.Name));
				});
			}
			finally
			{
				// IF EXISTS lets cleanup run after a partial setup. browser_items is dropped by
				// name because dropping the schema with CASCADE would remove only its key, not the
				// table in shop.
				Use(Sources.Postgres, connection => Execute(connection, "DROP TABLE IF EXISTS shop.browser_items; DROP SCHEMA IF EXISTS warehouse CASCADE"));
			}
		}

		/// <summary>
		/// A browser definition for SQLite with a list from a schema collection (its tabs: basic,
		/// script, relation) and one from SQL.
		/// </summary>
		private static string WriteDefinition()
		{
			// A new directory for each call, named by a GUID, keeps the files of different calls
			// apart.
			string dir = Path.Combine(Path.GetTempPath(), "odbc-plugin-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "SQLite.tsd");
			// This FROM clause pairs every table in sqlite_master with each of its foreign keys.
			// "from", "to" and "table" are quoted in the SQL because they are keywords.
			const string fk = "FROM sqlite_master m, pragma_foreign_key_list(m.name) f";
			// Things lists tables from a schema collection, with basic, script and relation tabs.
			// Views lists views from SQL, and Databases lists schemas. The relation SQL names a
			// key as table.id, such as orders.0, and the column queries match keys by that same
			// name.
			File.WriteAllText(file,
				"<Scheme Type=\"SQLite\" SchemaType=\"DATABASE\" ParameterMarker=\"?\" StatementTerminator=\";\">" +
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:ObjectList\" Name=\"Things\" Description=\"Things\" NameColumn=\"TABLE_NAME\" RelationTab=\"RELATIONS\" SourceTab=\"SOURCE\">" +
				"<Version Type=\"Schema\">Tables</Version>" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Basic\" Name=\"Columns\" Description=\"Columns\"><Version Type=\"Schema\">Columns</Version></Tab>" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Script\" Name=\"Source\" Description=\"Source\"><Version Type=\"Sql\">SELECT sql FROM sqlite_master WHERE name = ?<Parameter Name=\"Object\" /></Version></Tab>" +
				"<Tab Facility=\"Database:Odbc/Scheme:Odbc/Tabs:Relation\" Name=\"Relations\" Description=\"Relations\" ReferencesTableName=\"tab\" ReferencesConstraintName=\"name\" ReferencedByTableName=\"tab\" ReferencedByConstraintName=\"name\">" +
				"<References><Version Type=\"Sql\">SELECT \"table\" AS tab, ? || '.' || id AS name FROM pragma_foreign_key_list(?)<Parameter Name=\"Object\" /><Parameter Name=\"Object\" /></Version></References>" +
				"<ReferencedBy><Version Type=\"Sql\">SELECT m.name AS tab, m.name || '.' || f.id AS name " + fk + " WHERE f.\"table\" = ?<Parameter Name=\"Object\" /></Version></ReferencedBy>" +
				"<SourceColumns><Version Type=\"Sql\">SELECT f.\"from\" " + fk + " WHERE m.name || '.' || f.id = ?<Parameter Name=\"Constraint\" /></Version></SourceColumns>" +
				"<DestinationColumns><Version Type=\"Sql\">SELECT f.\"to\" " + fk + " WHERE m.name || '.' || f.id = ?<Parameter Name=\"Constraint\" /></Version></DestinationColumns>" +
				"</Tab></Type>" +
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:ObjectList\" Name=\"Views\" Description=\"Views\" NameColumn=\"name\">" +
				"<Version Type=\"Sql\">SELECT name FROM sqlite_master WHERE type = 'view'</Version></Type>" +
				"<Type Facility=\"Database:Odbc/Scheme:Odbc/ObjectList:SchemaList\" Name=\"Databases\" Description=\"Databases\" InSchema=\"No\">" +
				"<Version Type=\"Schema\">Databases</Version></Type>" +
				"</Scheme>");
			return file;
		}

		/// <summary>
		/// The definition's list of things in the schema SQLite is browsed by.
		/// </summary>
		private static ITrl Things(OdbcToadConnection connection, SchemeDefinition definition)
		{
			TypeTrlDefinition things = definition.GetType("THING");
			// The list is built straight from the definition's base implementation, bypassing the
			// scheme. Its location carries "<None>" as the schema part.
			return things.BaseTrlImplementation.CreateTrl(connection, connection.TypeTrlPath + "THING/<None>", things);
		}

		private static TrlCollection Children(ITrl trl)
		{
			// A location that is not a list throws InvalidCastException here.
			return ((ITrlList)trl).GetTrls();
		}

		private static List<string> Names(ITrl trl)
		{
			return Children(trl).Select(t => t.Name).ToList();
		}

		private static FastTable Rows(ITrl tab)
		{
			BaseSqlTrl sql = tab as BaseSqlTrl;
			// A tab is read as a BaseSqlTrl's FastTable, or otherwise as a CachedTrl's Data. Any
			// other kind throws InvalidCastException.
			return sql != null ? sql.FastTable : (FastTable)((CachedTrl)tab).Data;
		}

		private static object[] Column(FastTable table, string column)
		{
			// Values come in row order as objects, which is why the checks compare with object
			// arrays.
			return table.Rows.Select(r => r[column]).ToArray();
		}

		private static void Execute(OdbcToadConnection connection, string sql)
		{
			IDbConnection db = connection.Db();
			try
			{
				// Each statement of the script must finish without an exception.
				Assert.All(new ScriptEngine(connection, db).ExecuteScript(sql), r => Assert.Null(r.Exception));
			}
			finally
			{
				// The connection goes back even when an assertion throws, since later checks
				// compare connections taken afterwards.
				connection.Release(db);
			}
		}
	}
}

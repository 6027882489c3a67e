/*
 * Maps TRL location strings to tree-node objects for ODBC connections, and supplies the rules for
 * quoting and naming identifiers and literals. The string overload of ImplementTrl first fills in
 * the owner part through OwnerCheck. It then dispatches on the type segment to a built-in list or
 * detail class, falls back to type definitions from the connection's SchemeDefinition, and finally
 * returns BaseTrl. Quote, Unquote and NeedsQuoteInSql decide how names and values appear in SQL.
 * GetObjectName uses NumSchemaArgs to choose how many name parts to emit. Every use of the native
 * connection is taken as ReadOnlyShared and paired with Release.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.CodeInsight;
using Quest.Toad.Editor;
using Quest.Toad.Util;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Db;
using Quest.Toad.Odbc.Scheme.SchemaList;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.SynonymList;
using Quest.Toad.Odbc.Trl.DataTypes;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.Scheme.ViewList;
using Quest.Toad.Odbc.Scheme.QueryList;
using Quest.Toad.Odbc.Scheme.ProcedureList;
using Quest.Toad.Odbc.Scheme.ProjectionList;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Odbc.Scheme.OwnerList;
using Quest.Toad.Odbc.Scheme.ObjectList;
using System.Security.Permissions;

namespace Quest.Toad.Odbc {
	public class OdbcScheme : TrlScheme {
		/// <summary>
		/// Database type names, compared ignoring case under the current culture, for which
		/// NumSchemaArgs returns 1, so names are emitted without any schema prefix. Only the keys
		/// are read.
		/// </summary>
		private static readonly Dictionary<string, string> Schemaless;
		/// <summary>
		/// Filled on the first NeedsQuoteInSql call that passes the early returns, then sorted
		/// case-insensitively so BinarySearch works. Because it is static, that first list is
		/// reused for every later connection.
		/// </summary>
		private static List<string> reservedWords;

		static OdbcScheme() {
			Schemaless = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			Schemaless.Add("XML", "XML");
			Schemaless.Add("TEXT", "TEXT");
			Schemaless.Add("EXCEL", "EXCEL");
			Schemaless.Add("PARADOX", "PARADOX");
			Schemaless.Add("FIREBIRD", "FIREBIRD");
			Schemaless.Add("SQLITE", "SQLITE");
		}

		/// <summary>
		/// Builds a location from separate parts with quotes stripped, then hands it to the string
		/// overload. A non-empty dbOwner wins over objOwner. If both are empty, Extra keeps
		/// whatever was parsed from conn.TypeTrl.
		/// </summary>
		public override ITrl ImplementTrl(string type, string dbName, string objName, string dbOwner, string objOwner, IConnection conn) {
			TrlParser parser = new TrlParser(conn.TypeTrl);
			parser.Type = type;
			parser.Schema = Unquote(conn, dbName, true);
			parser.DatabaseObject = Unquote(conn, objName, true);
			if (!string.IsNullOrEmpty(dbOwner)) {
				parser.Extra = new string[] { Unquote(conn, dbOwner, true) };
			}
			else if (!string.IsNullOrEmpty(objOwner)) {
				parser.Extra = new string[] { Unquote(conn, objOwner, true) };
			}
			return ImplementTrl(parser.ToString(), conn);
		}

		public override ITrl ImplementTrl(string trl, IConnection conn) {
			// Non-ODBC connections get a plain BaseTrl without owner normalization or type
			// dispatch.
			if (!(conn is OdbcToadConnection)) {
				return new BaseTrl(trl, conn);
			}

			TrlParser parser = new TrlParser(trl);
			// The location is re-serialized after OwnerCheck, so every object built below sees the
			// filled-in owner.
			parser.Extra = OwnerCheck(parser.Extra, conn);
			trl = parser.ToString();

			SchemeDefinition scheme = ((OdbcToadConnection)conn).SchemeDefinition;

			// A location with no type segment stands for the connection root.
			if (parser.Type == null) {
				return scheme.CreateTypeTrl(conn);
			}
			// DATATYPES and COLUMNDATA match in any case, but the type names below are compared
			// case-sensitively, so "table" skips the TABLE branch and reaches the definition
			// lookup.
			if (parser.Type.Equals("DATATYPES", StringComparison.InvariantCultureIgnoreCase)) {
				return new DataTypeListTrl(trl, conn);
			}
			if (parser.Type.Equals("COLUMNDATA", StringComparison.InvariantCultureIgnoreCase)) {
                return new BaseTrl(trl, conn);
			}
			if (parser.Type.Equals("DATABASE")) {
				if (parser.Schema != null) {
					return new SchemaTrl(trl, null, conn);
				}
				return new SchemaListTrl(trl, conn);
			}
			if (parser.Type.Equals("TABLE")) {
				if (parser.DatabaseObject == null) {
					return new TableListTrl(trl, conn);
				}
				// A non-empty second Extra part means a column under the table. For example, Extra
				// {"o","ID"} gives a ColumnTrl for ID, while Extra {"o",""} falls through to
				// TableTrl. With three or more parts, Extra[2] is also passed on.
				if (parser.Extra != null && parser.Extra.Length >= 2) {
					if (parser.Extra.Length >= 3) {
						return new ColumnTrl(trl, parser.Extra[1], parser.Extra[2], parser.Extra[2], string.Empty, false, false, 0, 0, 0, null, conn);
					}
					else if (parser.Extra.Length >= 2 && !string.IsNullOrEmpty(parser.Extra[1])) {
						return new ColumnTrl(trl, parser.Extra[1], string.Empty, string.Empty, string.Empty, false, false, 0, 0, 0, null, conn);
					}
				}

				OdbcToadConnection oconn = (OdbcToadConnection)conn;
				// With no schema on a PostgreSQL source, the location is rewritten with schema
				// "public" through parser.Trl, so the TableTrl points at that schema rather than
				// an empty one.
				if (oconn.OdbcDBType.IndexOf("PostgreSQL", StringComparison.InvariantCultureIgnoreCase) >= 0 && string.IsNullOrEmpty(parser.Schema)) {
					parser.Schema = "public";
					return new TableTrl(parser.Trl, null, null, conn); 
				}

				return new TableTrl(trl, null, null, conn);
			}
			if (parser.Type.Equals("SYNONYM")) {
				if (parser.DatabaseObject == null) {
					return new SynonymListTrl(trl, conn);
				}
				return new SynonymTrl(trl, null, null, conn);
			}
			if (parser.Type.Equals("COLUMN")) {
				// Extra[1] and, when present, Extra[2] are passed to ColumnTrl. Without a second
				// part, null is passed where Extra[1] would go.
				if (parser.Extra != null) {
					if (parser.Extra.Length >= 3) {
						return new ColumnTrl(trl, parser.Extra[1], parser.Extra[2], parser.Extra[2], string.Empty, false, false, 0, 0, 0, null, conn);
					}
					else if (parser.Extra.Length >= 2) {
						return new ColumnTrl(trl, parser.Extra[1], string.Empty, string.Empty, string.Empty, false, false, 0, 0, 0, null, conn);
					}
				}
				return new ColumnTrl(trl, null, string.Empty, string.Empty, string.Empty, false, false, 0, 0, 0, null, conn);
			}
			if (parser.Type.Equals("VIEW")) {
				if (parser.DatabaseObject == null) {
					return new ViewListTrl(trl, conn);
				}
				// A non-empty Extra[1] yields a ColumnTrl built from Extra[1] alone, whether or
				// not Extra[2] is set.
				if (parser.Extra != null && parser.Extra.Length >= 2 && !string.IsNullOrEmpty(parser.Extra[1])) {
					if (parser.Extra.Length >= 3 && !string.IsNullOrEmpty(parser.Extra[2])) {
						return new ColumnTrl(trl, parser.Extra[1], string.Empty, string.Empty, string.Empty, false, false, 0, 0, 0, null, conn);
					}
					else {
						return new ColumnTrl(trl, parser.Extra[1], string.Empty, string.Empty, string.Empty, false, false, 0, 0, 0, null, conn);
					}
				}
				return new ViewTrl(trl, null, null, conn);
			}
			if (parser.Type.Equals("QUERY")) {
				if (parser.DatabaseObject == null) {
					return new QueryListTrl(trl, conn);
				}
				return new QueryTrl(trl, null, QueryTrl.QueryTypeEnum.View, conn);
			}
			// STOREDPROC and PROCEDURE are handled identically.
			if (parser.Type.Equals("STOREDPROC") || (parser.Type.Equals("PROCEDURE"))) {
				if (parser.DatabaseObject != null) {
					return new ProcedureTrl(trl, null, null, conn);
				}
				return new ProcedureListTrl(trl, conn);
			}
			if (parser.Type.Equals("PROJECTION")) {
				if (parser.DatabaseObject != null) {
					// The first Extra part, which is the owner after OwnerCheck, is passed along
					// with the object name.
					return new ProjectionTrl(trl, parser.DatabaseObject, parser.Extra[0], conn);
				}
				return new ProjectionListTrl(trl, conn);
			}
			if (parser.Type.Equals("INDEXTAB")) {
				// At most one Extra part gives the table itself. Two or more give the index named
				// by Extra[1]. With no Extra at all, null is returned, so callers must expect null
				// here.
				if (parser.Extra != null && parser.Extra.Length <= 1) {
					return new TableTrl(trl, parser.DatabaseObject, parser.Extra[0], conn);
				}
				else if (parser.Extra != null && parser.Extra.Length >= 2) {
					return new IndexTrl(false, trl, parser.Extra[1], conn);
				}
				else {
					return null;
				}
			}
			if (parser.Type.Equals("USER")) {
				if (parser.DatabaseObject != null) {
					return new OwnerTrl(trl, conn);
				}
				else {
					return new OwnerListTrl(trl, conn);
				}
			}
			// Any other type is looked up in the connection's definitions, and an exception from
			// the lookup counts as an unknown type.
			TypeTrlDefinition definition;
			try {
				definition = scheme.GetType(parser.Type);
			} catch {
	            definition = null;
			}

			if (definition != null) {
				// In-schema types handle only locations with no Extra or just the owner part.
				// Other types need an object name. Everything else ends as a BaseTrl.
				if (definition.InSchema) {
					if (parser.Extra == null || parser.Extra.Length <= 1) {
						return definition.BaseTrlImplementation.CreateTrl(conn, trl, definition);
					}
				}
				else if (parser.DatabaseObject != null) {
					return definition.BaseTrlImplementation.CreateTrl(conn, trl, definition);
				}
			}
		
			return new BaseTrl(trl, conn);
		}

		/// <summary>
		/// Only for connections reporting HasOwner: a null array becomes a one-element array
		/// holding the data-source user name. An empty first element is overwritten in place, which
		/// also changes the caller's array. Otherwise extra is returned untouched. For example,
		/// {"", "C"} becomes {"U1", "C"} when the user is U1.
		/// </summary>
		private string[] OwnerCheck(string[] extra, IConnection connection) {
			NativeOdbcConnection conn = (NativeOdbcConnection)connection.Db(ConnectionType.ReadOnlyShared);
			try {
				if (conn.HasOwner && extra == null) {
					return new string[] { conn.DataSourceInformation.UserName };
				}
				else if (conn.HasOwner && extra != null && string.IsNullOrEmpty(extra[0])) {
					extra[0] = conn.DataSourceInformation.UserName;
					return extra;
				}
				return extra;
			}
			finally {
				connection.Release(conn);
			}
		}

		/// <summary>
		/// Object names are wrapped in the driver's identifier quote character, with a double quote
		/// used when it reports none, or in backticks for non-ODBC connections. The name is
		/// inserted as given. Values are first unquoted, so quoting an already quoted value does
		/// not double it.
		/// </summary>
		public override string Quote(IConnection conn, string name, bool objectName) {
			string quote;
			if (objectName) {
				if (conn is OdbcToadConnection) {
					NativeOdbcConnection dbconn = (NativeOdbcConnection)conn.Db(ConnectionType.ReadOnlyShared);
					try {
						quote = dbconn.SupportedSQLInformation.IdentifierQuoteChar;
						if (string.IsNullOrEmpty(quote)) {
							quote = "\"";
						}
					} finally {
						conn.Release(dbconn);
					}
				} else {
					quote = "`";
				}
				StringBuilder sb = new StringBuilder();
				sb.Append(quote);
				sb.Append(name);
				sb.Append(quote);
				// ODBC drivers report a space when they do not support identifier quoting. Trim
				// then removes both padded spaces and returns the bare name.
				return sb.ToString().Trim();
			} else {
				name = Unquote(conn, name, objectName);
				OdbcToadConnection oconn = (OdbcToadConnection)conn;
				string type = oconn.OdbcDBType;
				// On EXCEL and ACCESS sources, a value that parses as a date becomes a #…# literal
				// in the "yyyy-MM-dd HH.mm.ss" format instead of a string.
				if (type == "EXCEL" || type == "ACCESS") {
					DateTime dt;
					if (DateTime.TryParse(name, out dt)) {
						return "#" + dt.ToString("yyyy-MM-dd HH.mm.ss") + "#";
					}
				}
				// Embedded single quotes are doubled, so it's becomes 'it''s'.
				return "'" + name.Replace("'", "''") + "'";
			}
		}

		/// <summary>
		/// For object names, the first matching pair of double, single or back quotes is removed,
		/// tried in that order. TrimStart and TrimEnd drop every leading and trailing copy, so a
		/// name wrapped in two quote pairs loses both. For values, #…# dates on EXCEL and ACCESS
		/// lose their hashes, and a single-quoted literal has doubled quotes and doubled
		/// backslashes collapsed. The Length &gt; 1 checks keep a lone quote from being read as an
		/// empty literal.
		/// </summary>
		public override string Unquote(IConnection conn, string name, bool objectName) {
			string quote;
			if (objectName) {
				quote = "\"";
				if (name.StartsWith(quote) && name.EndsWith(quote)) {
					return name.TrimStart(quote[0]).TrimEnd(quote[0]);
				}
				quote = "'";
				if (name.StartsWith(quote) && name.EndsWith(quote)) {
					return name.TrimStart(quote[0]).TrimEnd(quote[0]);
				}
				quote = "`";
				if (name.StartsWith(quote) && name.EndsWith(quote)) {
					return name.TrimStart(quote[0]).TrimEnd(quote[0]);
				}
				return name;
			} else {
				OdbcToadConnection oconn = (OdbcToadConnection)conn;
				string type = oconn.OdbcDBType;
				if (type == "EXCEL" || type == "ACCESS") {
					DateTime dt;
					if (DateTime.TryParse(name, out dt) && name.Length > 1 && name.StartsWith("#") && name.EndsWith("#")) {
						return name.Substring(1, name.Length - 2);
					}
				}
				if (name.Length > 1 && name.StartsWith("'") && name.EndsWith("'")) {
					return name.Substring(1, name.Length - 2).Replace("''", "'").Replace("\\\\", "\\");
				}
				return name;
			}
		}

		/// <summary>
		/// Returns null for an unknown type. Object-list definitions report their ObjectDescription
		/// rather than Description.
		/// </summary>
		public override string ResolveDisplayName(IConnection conn, string type) {
			TypeTrlDefinition def = ((OdbcToadConnection)conn).SchemeDefinition.GetType(type);
			if (def == null) return null;
			if (def is ObjectListDefinition) {
				return ((ObjectListDefinition)def).ObjectDescription;
			}
			return def.Description;
		}

		/// <summary>
		/// Compares the upper-cased enum member name with each definition Id in order, and the
		/// first match wins. On ACCESS sources, VIEW also matches a QUERY definition, so views
		/// resolve to queries there. Returns null when nothing matches.
		/// </summary>
		public override string ResolveTrlName(IConnection conn, ToadObjectType type) {
			string tname = Enum.GetName(typeof(ToadObjectType), type).ToUpper();
			SchemeDefinition scheme = ((OdbcToadConnection)conn).SchemeDefinition;
			foreach (TypeTrlDefinition def in scheme.Types) {
				if (def.Id == tname || (((OdbcToadConnection)conn).OdbcDBType.Equals("ACCESS", StringComparison.InvariantCultureIgnoreCase) && tname.Equals("VIEW", StringComparison.InvariantCultureIgnoreCase) && def.Id.Equals("QUERY", StringComparison.InvariantCultureIgnoreCase))) {
					return def.Id;
				}
			}
			return null;
		}

		/// <summary>
		/// Empty names, and drivers with a blank quote character, never need quoting.
		/// </summary>
		public override bool NeedsQuoteInSql(IConnection conn, string name) {
			if (string.IsNullOrEmpty(name)) return false;

			string quote = "\"";
			string keywords = null;
			OdbcToadConnection oconn = conn as OdbcToadConnection;
			if (oconn != null) {
				NativeOdbcConnection dbconn = (NativeOdbcConnection)conn.Db(ConnectionType.ReadOnlyShared);
				try {
					quote = dbconn.SupportedSQLInformation.IdentifierQuoteChar;
					keywords = dbconn.SupportedSQLInformation.Keywords;
				} finally {
					conn.Release(dbconn);
				}

				if (quote.Trim().Length == 0) {
					return false;
				}
			}

			if (reservedWords == null) {
				reservedWords = new List<string>();
				foreach (string word in EditorLanguages.GetLexicalPatterns(conn, "ReservedWordToken")) {
					reservedWords.Add(word);
				}
				if (!string.IsNullOrEmpty(keywords)) {
					string[] keys = keywords.Split(new char[] { ',' });
					foreach (string key in keys) {
						reservedWords.Add(key);
					}
				}
				reservedWords.Sort(StringComparer.InvariantCultureIgnoreCase);
			}

			// A reserved-word hit alone returns true only for "public" on non-PostgreSQL sources.
			// Other reserved words go on to the character checks.
			if (reservedWords.BinarySearch(name, StringComparer.InvariantCultureIgnoreCase) >= 0) {
				if (oconn != null && oconn.OdbcDBType.IndexOf("PostgreSQL", StringComparison.InvariantCultureIgnoreCase) < 0 && name.Equals("public", StringComparison.InvariantCultureIgnoreCase)) {
					return true;
				}
			}
			// A name already wrapped in the quote character is left alone.
			if (name[0] == quote[0] && name[name.Length - 1] == quote[0]) {
				return false;
			}
			// An underscore lifts the rule that a letter must come first, so "1ab" needs quotes
			// but "_1ab" does not. Any character other than a letter, digit or underscore, as in
			// "a-b", needs quotes. lastIsUpper is set only from the first character, when that
			// character is a letter.
			bool letterRequired = true;
			bool lastIsUpper = false;
			foreach (char c in name) {
				if (c == '_') {
					letterRequired = false;
					continue;
				}
				if (!char.IsLetterOrDigit(c)) {
					return true;
				}
				if (letterRequired) {
					if (!char.IsLetter(c)) {
						return true;
					}
					letterRequired = false;
					lastIsUpper = char.IsUpper(c);
				}
				// On Oracle sources, a name starting with a lowercase letter needs quotes once an
				// uppercase letter follows, so "abC" is quoted and "Abc" is not.
				if (lastIsUpper != char.IsUpper(c) && oconn != null && oconn.OdbcDBType.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) >= 0 && !lastIsUpper) {
					return true;
				}
				// On PostgreSQL sources, a name whose first character is an uppercase letter is
				// quoted at once. For example, "Orders" needs quotes and "orders" does not.
				if (oconn != null && oconn.OdbcDBType.IndexOf("PostgreSQL", StringComparison.InvariantCultureIgnoreCase) >= 0 && lastIsUpper != false) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds the name used in SQL: [schema.][owner.]object, quoting each part only when
		/// needed.
		/// </summary>
		public override string GetObjectName(ITrl trl, ITrlScheme quotingSchema) {
			TrlParser trlParser = new TrlParser(trl);
			StringBuilder objName = new StringBuilder();

			OdbcToadConnection conn = (OdbcToadConnection)trl.Connection;
			NativeOdbcConnection db = (NativeOdbcConnection)conn.Db(ConnectionType.ReadOnlyShared);

			// One argument emits only the object. Two emit schema.object. Three may insert the
			// owner between them.
			int numSchemaArgs = NumSchemaArgs(conn, trlParser.Schema, trlParser.Extra);
			if (numSchemaArgs > 1) {
				// must append the schema or catalog
				string schema = trlParser.Schema;
				if (db.IsInformix && trlParser.Extra != null && !string.IsNullOrEmpty(trlParser.Extra[0])) {
					schema = trlParser.Extra[0];
				}
				// An empty schema on PostgreSQL is written as public.
				if (db.IsPostgreSQL && string.IsNullOrEmpty(schema)) {
					schema = "public";
				}
				// Each part is checked and quoted through quotingSchema, which may be a different
				// scheme from this one.
				if (quotingSchema.NeedsQuoteInSql(conn, schema)) {
					objName.Append(quotingSchema.Quote(conn, schema, true));
				} else {
					objName.Append(schema);
				}

				// The owner is added only when it differs from the schema. For example, schema s,
				// owner o and object T give s.o.T, while owner s gives s.T.
				if (numSchemaArgs > 2 && trlParser.Extra != null && !string.IsNullOrEmpty(trlParser.Extra[0]) && trlParser.Extra[0] != trlParser.Schema) {
					objName.Append(".");
					if (quotingSchema.NeedsQuoteInSql(conn, trlParser.Extra[0])) {
						objName.Append(quotingSchema.Quote(conn, trlParser.Extra[0], true));
					} else {
						objName.Append(trlParser.Extra[0]);
					}
				}

				// The dot is appended only when an object follows, so a schema-only location
				// yields just the schema.
				if (!string.IsNullOrEmpty(trlParser.DatabaseObject)) {
					objName.Append(".");
				}
			}
			conn.Release(db);

			if (!string.IsNullOrEmpty(trlParser.DatabaseObject)) {
				if (quotingSchema.NeedsQuoteInSql(conn, trlParser.DatabaseObject)) {
					objName.Append(quotingSchema.Quote(conn, trlParser.DatabaseObject, true));
				} else {
					objName.Append(trlParser.DatabaseObject);
				}
			}

			return objName.ToString();
		}

		/// <summary>
		/// The checks run in order, and the first true one decides. Certain engines, a
		/// "&lt;None&gt;" schema and Schemaless types give 1. A non-empty owner gives 3. Catalog
		/// support together with a non-empty SchemaTerm gives 3. Anything else gives 2.
		/// </summary>
		public static int NumSchemaArgs(OdbcToadConnection conn, string schema, string[] extra = null) {
			NativeOdbcConnection db = (NativeOdbcConnection)conn.Db(ConnectionType.ReadOnlyShared);
			try {
				if (db.IsUniVerse || db.IsInformix || db.IsSSPS) {
					return 1;
				}
				else if (db.IsJetEngineConnection || db.IsVisualFoxPro || db.DBMSInformation.DBMSName.IndexOf("Firebird", StringComparison.InvariantCultureIgnoreCase) >= 0) {
					return 1;
				}
				else if (schema != null && schema.Equals("<None>", StringComparison.InvariantCultureIgnoreCase)) {
					return 1;
				}
				else if (Schemaless.ContainsKey(conn.OdbcDBType)) {
					return 1;
				}
				else if (extra != null && extra.Length > 0 && !string.IsNullOrEmpty(extra[0])) {
					return 3;
				}
				else if (db.HasCatalogSupport && !string.IsNullOrEmpty(db.DataSourceInformation.SchemaTerm)) {
					return 3;
				}
				else {
					return 2;
				}
			}
			finally {
				conn.Release(db);
			}
		}

		public override string SchemaLabel {
			get { return Global.GetString(typeof(OdbcScheme), "Database"); }
		}

		/// <summary>
		/// The dialect is cached on the connection's codeInsight field. On the first call it is
		/// loaded from Templates\Insight\Default.xml under the application directory, in the
		/// heterogeneous variant when the connection reports Heterogeneous.
		/// </summary>
		public override LanguageDialect CodeInsight(IConnection conn) {
			LanguageDialect ci = ((OdbcToadConnection)conn).codeInsight;
			if (ci == null) {
				if (conn.Capabilities.Heterogeneous) {
					XmlDocument doc = new XmlDocument();
                    doc.Load(Path.Combine(Global.ApplicationDirectory, @"Templates\Insight\Default.xml"));
                    ci = new HeterogeneousOdbcLanguageDialect(doc);
				}
				else {
					XmlDocument doc = new XmlDocument();
                    doc.Load(Path.Combine(Global.ApplicationDirectory, @"Templates\Insight\Default.xml"));
                    ci = new OdbcLanguageDialect(doc);
				}
			}
			((OdbcToadConnection)conn).codeInsight = ci;
			return ci;
		}
	}

	public class HeterogeneousOdbcScheme : OdbcScheme {
		/// <summary>
		/// Prefixes the connection's ConnectOptions.Name to the name produced by the scheme handler
		/// for the trl's own scheme. For example, connection HR and inner name dbo.T give HR.dbo.T,
		/// with each part quoted as needed.
		/// </summary>
		public override string GetObjectName(ITrl trl, ITrlScheme quotingSchema) {
			string dbname = trl.Connection.ConnectOptions.Name;

			StringBuilder name = new StringBuilder();
			if (quotingSchema.NeedsQuoteInSql(trl.Connection, dbname)) {
				name.Append(quotingSchema.Quote(trl.Connection, dbname, true));
			} else {
				name.Append(dbname);
			}
			name.Append(".");
			ITrlScheme scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(trl));
			name.Append(scheme.GetObjectName(trl, quotingSchema));
			return name.ToString();
		}

		/// <summary>
		/// Object names always use backticks, with embedded backticks doubled, so a`b becomes
		/// `a``b`. Values use the base rules.
		/// </summary>
		public override string Quote(IConnection conn, string name, bool objectName) {
			if (objectName) {
				string quote = "`";
				string doubleQuote = "``";
				return string.Format("{0}{1}{0}", quote, name.Replace(quote, doubleQuote));
			}
			return base.Quote(conn, name, objectName);
		}

		public override bool IsHeterogeneous {
			get {
				return true;
			}
		}
	}
}

/*
 * Describes how an ODBC object browser presents one database type: its object lists and their
 * tabs, named SQL text, quoting and terminator strings, and version bounds. A definition comes
 * from an XML .tsd file in the definition directory. When no file exists for a connection's type,
 * a default tree of object lists is built instead, with the lists and tabs chosen by the type
 * string. GetDefinition keeps one instance per type in a static map under a lock, and
 * AssignDefinition replaces that entry and re-registers its SQL with the Sql registry. Whenever
 * the type list changes, UpdateTypes must run, because GetType, SchemaType lookups and TypeListTrl
 * locations all depend on the ids it assigns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml;

using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Db;
using Quest.Toad.Trl;

using Quest.Toad.Odbc.Scheme.ObjectList;
using Quest.Toad.Odbc.Scheme.ForeignKeysTab;
using Quest.Toad.Odbc.Scheme.ColumnTab;
using Quest.Toad.Odbc.Scheme.PrimaryKeysTab;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Odbc.Scheme.ProcedureList;
using Quest.Toad.Odbc.Scheme.ProjectionList;
using Quest.Toad.Odbc.Scheme.PrivilegesTab;
using Quest.Toad.Odbc.Scheme.SchemaList;
using Quest.Toad.Odbc.Scheme.SynonymList;
using Quest.Toad.Odbc.Scheme.TableList;
using Quest.Toad.Odbc.Scheme.DataTab;
using Quest.Toad.Odbc.Scheme.QueryList;
using Quest.Toad.Odbc.Scheme.ViewList;
using System.Net;
using Quest.Toad.Notification;
using System.Web;

namespace Quest.Toad.Odbc.Scheme
{
	/// <summary>
	/// Clone produces a deep copy: type definitions and SQL definitions are duplicated, and the id
	/// map and SchemaType are rebuilt to point at the copies, not at this instance.
	/// </summary>
	public sealed class SchemeDefinition : ICloneable
	{
		private string type;
		private TypeTrlDefinition schemaType;
		private DatabaseVersion minimumVersion;
		private DatabaseVersion maximumVersion;
		private DatabaseVersion schemeVersion;
		private string author;
		private string locale;
		private bool usesOwner;

		/// <summary>
		/// These defaults survive whenever a loaded file omits the matching attribute, and the
		/// file-less default build never changes them.
		/// </summary>
		private string startQuote = "\"";
		private string endQuote = "\"";
		private string parameterMarker = "?";
		private string statementTerminator = ";";
		private string batchTerminator;

		private SchemeUserType userType;

		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		public SchemeUserType UserType
		{
			get { return userType; }
			set { userType = value; }
		}

		/// <summary>
		/// Ordered list of top-level type definitions; typeMap below is derived from it only by
		/// UpdateTypes, so it is stale between a change to this list and the next UpdateTypes call.
		/// </summary>
		private readonly List<TypeTrlDefinition> types = new List<TypeTrlDefinition>();
		private readonly Dictionary<string, TypeTrlDefinition> typeMap = new Dictionary<string, TypeTrlDefinition>();

		/// <summary>
		/// List of trl definitions.
		/// </summary>
		public List<TypeTrlDefinition> Types
		{
			get { return types; }
		}

		public DatabaseVersion MinimumVersion
		{
			get { return minimumVersion; }
			set { minimumVersion = value; }
		}

		public DatabaseVersion MaximumVersion
		{
			get { return maximumVersion; }
			set { maximumVersion = value; }
		}

		public DatabaseVersion SchemeVersion
		{
			get { return schemeVersion; }
			set { schemeVersion = value; }
		}

		public string Author
		{
			get { return author; }
			set { author = value; }
		}

		public string Locale
		{
			get { return locale; }
			set { locale = value; }
		}

		public bool UsesOwner
		{
			get { return usesOwner; }
			set { usesOwner = value; }
		}

		/// <summary>
		/// String used as the start quote character.
		/// </summary>
		public string StartQuote
		{
			get { return startQuote; }
			set { startQuote = value; }
		}

		/// <summary>
		/// String used as the end quote character.
		/// </summary>
		public string EndQuote
		{
			get { return endQuote; }
			set { endQuote = value; }
		}

		/// <summary>
		/// String used as parameter marker.
		/// </summary>
		public string ParameterMarker
		{
			get { return parameterMarker; }
			set { parameterMarker = value; }
		}

		/// <summary>
		/// String used as statement terminator.
		/// If set to null or empty, the statement terminator is ignored.
		/// </summary>
		public string StatementTerminator
		{
			get { return statementTerminator; }
			set
			{
				if (!String.IsNullOrEmpty(value))
				{
					statementTerminator=value;
				}
				else
				{ statementTerminator= null; }
			}
		}

		/// <summary>
		/// String used as batch terminator.
		/// If set to null or empty, the batch terminator is ignored.
		/// </summary>
		public string BatchTerminator
		{
			get { return batchTerminator; }
			set
			{
				if (!String.IsNullOrEmpty(value))
				{ batchTerminator = value; }
				else
				{ batchTerminator = null; }
			}
		}

		/// <summary>
		/// Shared by every instance and keyed by the type string; AssignDefinition and
		/// GetDefinition lock on this object before touching it.
		/// </summary>
		private static readonly Dictionary<string, SchemeDefinition> definitions = new Dictionary<string, SchemeDefinition>();
		/// <summary>
		/// Keys are the names passed to Sql.Get in SetSqlDictionary; each value's versions supply
		/// the SQL or schema text registered for this type.
		/// </summary>
		private readonly Dictionary<string, DataDefinition> sqlDictionary = new Dictionary<string, DataDefinition>();

		/// <summary>
		/// List of sql statements.
		/// </summary>
		public Dictionary<string, DataDefinition> SqlDictionary
		{
			get { return sqlDictionary; }
		}

		#region Methods

		/// <summary>
		/// Rebuilds ids from scratch: each name is upper-cased and loses one trailing S, and
		/// clashes get the smallest free numeric suffix. Example: names Tables, Columns, Columns,
		/// Column give TABLE, COLUMN, COLUMN0, COLUMN1.
		/// </summary>
		public void UpdateTypes()
		{
			typeMap.Clear();
			string id;
			int i;
			foreach (TypeTrlDefinition def in types)
			{
				id = def.Name.ToUpper();
				// The length check keeps a one-letter name "S" as "S" instead of reducing it to an
				// empty id.
				if (id.EndsWith("S") && id.Length > 1)
				{
					id = id.Substring(0, id.Length-1);
				}
				// Counting starts at 0 and stops at the first suffix not yet in the map, so a
				// third duplicate of COLUMN becomes COLUMN1 after COLUMN0.
				if (typeMap.ContainsKey(id))
				{
					i = 0;
					while (typeMap.ContainsKey(id + i.ToString()))
					{
						i++;
					}
					id = id + i.ToString();
				}
				// The definition keeps its id, which later becomes part of its location in
				// TypeListTrl.GetTrls and is written as the SchemaType attribute by
				// SaveDefinition.
				def.AssignId(id);
				typeMap[id] = def;
			}
		}

		/// <summary>
		/// Returns null for an unknown id, because TryGetValue leaves the out value at its default;
		/// only ids from the latest UpdateTypes call are found.
		/// </summary>
		public TypeTrlDefinition GetType(string id)
		{
			TypeTrlDefinition def;
			typeMap.TryGetValue(id, out def);
			return def;
		}


		#region Special Types

		/// <summary>
		/// Defines the schema object type.
		/// </summary>
		public TypeTrlDefinition SchemaType
		{
			get { return schemaType; }
			set { schemaType = value; }
		}

		#endregion

		#region Trl Creation

		/// <summary>
		/// Creates a trl for a type trl.
		/// </summary>
		public ITrl CreateTypeTrl(IConnection connection)
		{
			// The list node is rooted at the connection's TypeTrlPath, and each child location is
			// that path followed by a type id.
			return new TypeListTrl(this, connection.TypeTrlPath, connection);
		}

		/// <summary>
		/// Top-level list node that creates one child node per type definition the current
		/// connection can handle.
		/// </summary>
		internal sealed class TypeListTrl : BaseTrl, ITrlList
		{
			private readonly SchemeDefinition scheme;

			public TypeListTrl(SchemeDefinition scheme, string path, IConnection connection) : base(path, connection)
			{
				this.scheme = scheme;
			}

			#region ITrlList Members

			/// <summary>
			/// A new collection is built on each call, so changes to scheme.Types show up the next
			/// time it runs. Types whose CanHandle returns false for the connection are left out.
			/// </summary>
			public TrlCollection GetTrls()
			{
				TrlCollection trls = new TrlCollection();
				string loc;
				foreach (TypeTrlDefinition def in scheme.Types)
				{
					if (def.CanHandle(Connection))
					{
						// Ids from UpdateTypes are unique, so the child locations are unique as
						// well.
						loc = Location + def.Id;
						trls.Add(def.BaseTrlImplementation.CreateTrl(Connection, loc, def));
					}
				}
				return trls;
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// Assigns this scheme definition.
		/// </summary>
		public void AssignDefinition()
		{
			// Holding the lock, this instance replaces any earlier definition registered for the
			// same type; the Odbc SQL versions for this type are then cleared and re-added from
			// sqlDictionary.
			lock (definitions)
			{
				// Assign new definition
				definitions[type] = this;
				// Update SQL parser
				string[] ar;
				Sql sql;
				ar = Sql.AvailableSql;
				foreach (string name in ar)
				{
					sql = Sql.Get(name);
					// Every Odbc version whose category is this type is removed from every known
					// Sql entry first; without this, SetSqlDictionary would add a second set next
					// to the old one.
					foreach (Sql.SqlVersion ver in new IterIsolate(sql.Versions))
					{
						if (ver.Category == type && ver.Database == "Odbc")
						{
							sql.Versions.Remove(ver);
						}
					}
				}
				// Runs only after the removal loop above, so the registry ends up holding exactly
				// this definition's SQL for the type.
				SetSqlDictionary();
			}
		}

		/// <summary>
		/// Backs Clone. The type definitions are cloned one by one and each SQL definition is
		/// copied through the DataDefinition copy constructor.
		/// </summary>
		private SchemeDefinition(SchemeDefinition copy)
		{
			type = copy.type;
			foreach (TypeTrlDefinition def in copy.types)
			{
				types.Add((TypeTrlDefinition)def.Clone());
			}
			foreach (KeyValuePair<string, DataDefinition> entry in copy.sqlDictionary)
			{
				sqlDictionary.Add(entry.Key, new DataDefinition(entry.Value));
			}
			// The clones keep the same names in the same order, so UpdateTypes gives them the same
			// ids the original had.
			UpdateTypes();

			// SchemaType is looked up by id in the new map so that it refers to the cloned
			// definition and not the original's.
			if (copy.schemaType != null)
			{
				schemaType = GetType(copy.schemaType.Id);
			}
			minimumVersion = copy.minimumVersion;
			maximumVersion = copy.maximumVersion;
			schemeVersion = copy.schemeVersion;
			author = copy.author;
			userType = copy.userType;
			locale = copy.locale;
			startQuote = copy.startQuote;
			endQuote = copy.endQuote;
			usesOwner = copy.usesOwner;
			parameterMarker = copy.parameterMarker;
			batchTerminator = copy.batchTerminator;
			statementTerminator = copy.statementTerminator;
		}

		/// <summary>
		/// Loads only the given file; the definition is not stored in the static map and its SQL is
		/// not registered with Sql, unlike the connection-based constructor.
		/// </summary>
		public SchemeDefinition(string filename)
		{
			LoadDefinition(filename);
		}

	#region Resx
		/// <summary>
		/// Sets up a scheme definition according to the specified type.
		/// </summary>
		private SchemeDefinition(Connection connection)
		{
			// Called by GetDefinition while it holds the lock. The connection must be an
			// OdbcToadConnection, or the cast below throws. A file named after the connection's
			// type is loaded when present; otherwise a default tree is built. Either way the
			// result is registered in the static map under that type.
			if (connection == null)
			{ throw new ArgumentNullException("connection"); }
			string type = ((OdbcToadConnection)connection).OdbcDBType;

			string filename = System.IO.Path.Combine(DefinitionDirectory, type + ".tsd");
			if (File.Exists(filename))
			{
				LoadDefinition(filename);
				// The type inside the file must equal the connection's type, because the same
				// string keys the static map and the SQL category.
				if (type != this.type)
				{
					throw new BaseException(string.Format("The connection type does not match the filename of the file ({0} != {1})", type, this.type));
				}
				// Only a loaded file carries SQL entries, so SQL registration happens in this
				// branch alone; the default build leaves sqlDictionary empty.
				SetSqlDictionary();
			}
			else
			{

				this.type = type;

				bool synsOn = ((OdbcToadConnection)connection).EnableSynonyms;

				// The default definition is marked version 1.0 and takes the locale of the current
				// thread's UI culture.
				SchemeVersion = new DatabaseVersion(1, 0);
				Locale = Thread.CurrentThread.CurrentUICulture.Name;

				#region ObjectList: TableList
				Facility tableImp = TableListImplementation.Facility;
				ObjectListDefinition tableList = new ObjectListDefinition(tableImp);
				tableList.ImageIndex = 111;
				tableList.InSchema = true;
				tableList.NameColumn = "TABLE_NAME";
				tableList.OwnerColumn = "TABLE_SCHEM";
				tableList.SystemObjectColumn = "TABLE_TYPE";
				tableList.Name = "Tables";
				tableList.Description = Global.GetString(typeof(SchemeDefinition), "Tables");
				tableList.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "Table");
				// A null minimum version means this query applies to any database version; the
				// schema collection name is given as the last argument.
				tableList.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Tables"));
				types.Add(tableList);

				// Tab 1: Columns
				Facility tabImp = ColumnTabImplementation.Facility;
				// This single column-tab object is shared by the table, view, query and synonym
				// lists, so a change to it affects all of them.
				ColumnTabDefinition columnListTab = new ColumnTabDefinition(tabImp);
				columnListTab.Name = "Columns";
				columnListTab.Description = Global.GetString(typeof(SchemeDefinition), "Columns");
				columnListTab.CardView = false;
				columnListTab.ColumnOrder.Add("COLUMN_NAME");
				columnListTab.ColumnOrder.Add("TYPE_NAME");
				columnListTab.ColumnOrder.Add("BUFFER_LENGTH");
				columnListTab.ColumnOrder.Add("COLUMN_SIZE");
				columnListTab.ColumnOrder.Add("DECIMAL_DIGITS");
				columnListTab.ColumnOrder.Add("NULLABLE");
				columnListTab.ColumnOrder.Add("REMARKS");
				// Only when the type matches this literal, ignoring case, does the column tab get
				// the extra column.
				if (type.Equals("NetezzaSQL", StringComparison.InvariantCultureIgnoreCase)) { columnListTab.ColumnOrder.Add("DISTSEQNO"); }
				columnListTab.NameColumn = "COLUMN_NAME";
				columnListTab.DatatypeColumn = "TYPE_NAME";
				columnListTab.AllowNullColumn = "NULLABLE";
				columnListTab.CommentColumn = "REMARKS";
				columnListTab.ColumnSizeColumn = "COLUMN_SIZE";
				columnListTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Columns"));
				tableList.TabTrls.Add(columnListTab);
				tableList.ColumnTab = columnListTab;

				// Tab 2: Data
				tabImp = DataTabImplementation.Facility;
				// The data tab is shared the same way as the column tab.
				BaseTrlDefinition dataListTab = new BaseTrlDefinition(tabImp);
				dataListTab.Name = "Data";
				dataListTab.Description = Global.GetString(typeof(SchemeDefinition), "Data");
				tableList.TabTrls.Add(dataListTab);
				#endregion

				#region ObjectList: ViewList
				// No view list is added for either of the two type strings compared here.
				if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase) && !type.Equals("ACCESS", StringComparison.InvariantCultureIgnoreCase))
				{
					Facility viewImp = ViewListImplementation.Facility;
					ObjectListDefinition viewList = new ObjectListDefinition(viewImp);
					viewList.ImageIndex = 115;
					viewList.InSchema = true;
					viewList.NameColumn = "TABLE_NAME";
					viewList.OwnerColumn = "TABLE_SCHEM";
					viewList.SystemObjectColumn = "TABLE_TYPE";
					viewList.Name = "Views";
					viewList.Description = Global.GetString(typeof(SchemeDefinition), "Views");
					viewList.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "View");
					viewList.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Views"));
					viewList.TabTrls.Add(columnListTab);
					viewList.ColumnTab = columnListTab;
					viewList.TabTrls.Add(dataListTab);
					types.Add(viewList);
				}
				#endregion

				#region ObjectList: Projections
				// The projection list is added whenever this literal appears anywhere in the type
				// string, compared without case; the other checks compare the whole string.
				if (type.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					Facility projectionImp = ProjectionListImplementation.Facility;
					ObjectListDefinition projectionList = new ObjectListDefinition(projectionImp);
					projectionList.InSchema = true;
					projectionList.NameColumn = "projection_name";
					projectionList.OwnerColumn = "projection_schema";
					projectionList.Name = "Projections";
					projectionList.Description = Global.GetString(typeof(SchemeDefinition), "Projections");
					projectionList.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "Projection");
					projectionList.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Projections"));
					types.Add(projectionList);

					// Tab 1: Columns
					Facility tabProjImp = ProjectionColumnsTabImplementation.Facility;
					ProjectionColumnsTabDefinition projectionListTab = new ProjectionColumnsTabDefinition(tabProjImp);
					projectionListTab.Name = "Columns";
					projectionListTab.Description = Global.GetString(typeof(SchemeDefinition), "Columns");
					projectionListTab.CardView = false;
					projectionListTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "ProjectionColumns"));
					projectionList.TabTrls.Add(projectionListTab);
					projectionList.TabTrls.Add(dataListTab);
					projectionList.UpdateTypes();
				}
				#endregion

				// The query list exists only for this one type, which is also among the types that
				// get no view list or procedure list.
				if (type.Equals("ACCESS", StringComparison.InvariantCultureIgnoreCase))
				{
					#region ObjectList: Queries
					Facility queryImp = QueryListImplementation.Facility;
					ObjectListDefinition queryList = new ObjectListDefinition(queryImp);
					queryList.ImageIndex = 197;
					queryList.InSchema = true;
					queryList.NameColumn = "TABLE_NAME";
					queryList.OwnerColumn = "TABLE_SCHEM";
					queryList.SystemObjectColumn = "TABLE_TYPE";
					queryList.Name = "Query";
					queryList.Description = Global.GetString(typeof(SchemeDefinition), "Queries");
					queryList.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "Queries");
					queryList.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Queries"));
					queryList.TabTrls.Add(columnListTab);
					queryList.ColumnTab = columnListTab;
					queryList.TabTrls.Add(dataListTab);
					types.Add(queryList);
					#endregion
				}

				#region Tab: IndexTab
				Facility indexTabImp = IndexTabImplementation.Facility;
				// The tab object is created even when it is not configured, so the synonym code
				// further down can always refer to it. It gets its settings and is attached to the
				// table list only when the type is not the one excluded here.
				IndexTabDefinition indexListTab = new IndexTabDefinition(indexTabImp);
				if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase))
				{
					indexListTab.Name = "Indexes";
					indexListTab.Description = Global.GetString(typeof(SchemeDefinition), "Indexes");
					indexListTab.CardView = false;
					indexListTab.ColumnOrder.Add("INDEX_NAME");
					indexListTab.ColumnOrder.Add("COLUMN_NAME");
					indexListTab.ColumnOrder.Add("NON_UNIQUE");
					indexListTab.ColumnOrder.Add("ORDINAL_POSITION");
					indexListTab.ColumnOrder.Add("ASC_OR_DESC");
					indexListTab.ColumnOrder.Add("CARDINALITY");
					indexListTab.IndexNameColumn = "INDEX_NAME";
					indexListTab.NonUniqueColumn = "NON_UNIQUE";
					indexListTab.ColumnNameColumn = "COLUMN_NAME";
					indexListTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Indexes"));
					tableList.TabTrls.Add(indexListTab);
					tableList.UpdateTypes();
				}
				#endregion

				#region Tab: PKTab
				Facility pkTabImp = PKTabImplementation.Facility;
				PKTabDefinition pkListTab = new PKTabDefinition(pkTabImp);
				if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase))
				{
					pkListTab.Name = "Primary Keys";
					pkListTab.Description = Global.GetString(typeof(SchemeDefinition), "Primary Keys");
					pkListTab.CardView = false;
					pkListTab.ColumnOrder.Add("PK_NAME");
					pkListTab.ColumnOrder.Add("COLUMN_NAME");
					pkListTab.NameColumn = "PK_NAME";
					pkListTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Primary Keys"));
					tableList.TabTrls.Add(pkListTab);
					tableList.UpdateTypes();
				}
				#endregion

				#region Tab: FKTab
				Facility fkTabImp = FKTabImplementation.Facility;
				FKTabDefinition fkListTab = new FKTabDefinition(fkTabImp);
				if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase))
				{
					fkListTab.Name = "Foreign Keys";
					fkListTab.Description = Global.GetString(typeof(SchemeDefinition), "Foreign Keys");
					fkListTab.CardView = false;
					fkListTab.ColumnOrder.Add("FK_NAME");
					fkListTab.ColumnOrder.Add("FKTABLE_NAME");
					fkListTab.ColumnOrder.Add("FKCOLUMN_NAME");
					fkListTab.ColumnOrder.Add("PK_NAME");
					fkListTab.ColumnOrder.Add("PKTABLE_NAME");
					fkListTab.ColumnOrder.Add("PKCOLUMN_NAME");
					fkListTab.NameColumn = "FK_NAME";
					fkListTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Foreign Keys"));
					tableList.TabTrls.Add(fkListTab);
					tableList.UpdateTypes();
				}
				#endregion

				#region Tab: PrivilegesTab
				Facility privilegesTabImp = PrivilegesTabImplementation.Facility;
				PrivilegesTabDefinition privilegesTab = new PrivilegesTabDefinition(privilegesTabImp);
				if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase))
				{
					privilegesTab.Name = "Privileges";
					privilegesTab.Description = Global.GetString(typeof(SchemeDefinition), "Privileges");
					privilegesTab.CardView = false;
					privilegesTab.NameColumn = "TABLE_NAME";
					privilegesTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Privileges"));
					tableList.TabTrls.Add(privilegesTab);
					tableList.UpdateTypes();
				}
				#endregion

				// The procedure list uses the same two exclusions as the view list.
				Facility procImp = ProcedureListImplementation.Facility;
				if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase) && !type.Equals("ACCESS", StringComparison.InvariantCultureIgnoreCase))
				{
					ObjectListDefinition procedureList = new ObjectListDefinition(procImp);
					procedureList.ImageIndex = 96;
					procedureList.InSchema = true;
					procedureList.NameColumn = "TABLE_NAME";
					procedureList.OwnerColumn = "TABLE_SCHEM";
					procedureList.SystemObjectColumn = "TABLE_TYPE";
					procedureList.Name = "Procedures";
					procedureList.Description = Global.GetString(typeof(SchemeDefinition), "Procedures");
					procedureList.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "Procedure");
					procedureList.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Procedures"));
					types.Add(procedureList);
					procedureList.UpdateTypes();

					// Tab 2: Parameters
					Facility procColImp = ProcedureColumnsTabImplementation.Facility;
					ProcedureColumnsTabDefinition procColumnListTab = new ProcedureColumnsTabDefinition(procColImp);
					procColumnListTab.Name = "Parameters";
					procColumnListTab.ColumnOrder.Add("COLUMN_NAME");
					// The second column name passes through the localized string lookup, while the
					// other column names are used as given.
					procColumnListTab.ColumnOrder.Add(Global.GetString(typeof(SchemeDefinition), "COLUMN_TYPE_NAME"));
					procColumnListTab.ColumnOrder.Add("TYPE_NAME");
					procColumnListTab.ColumnOrder.Add("NULLABLE");
					procColumnListTab.ColumnOrder.Add("REMARKS");
					procColumnListTab.Description = Global.GetString(typeof(SchemeDefinition), "Parameters");
					procColumnListTab.CardView = false;
					procColumnListTab.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "ProcedureParameters"));
					procedureList.TabTrls.Add(procColumnListTab);
					procedureList.UpdateTypes();
				}

				// Whether synonyms appear depends only on the connection's EnableSynonyms flag,
				// and the list reuses the table list's tab objects.
				if (synsOn)
				{
					#region ObjectList: synonyms
					Facility synImp = SynonymListImplementation.Facility;
					ObjectListDefinition synList = new ObjectListDefinition(synImp);
					synList.ImageIndex = 109;
					synList.InSchema = true;
					synList.NameColumn = "TABLE_NAME";
					synList.OwnerColumn = "TABLE_SCHEM";
					synList.SystemObjectColumn = "TABLE_TYPE";
					synList.Name = "Synonyms";
					synList.Description = Global.GetString(typeof(SchemeDefinition), "Synonyms");
					synList.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "Synonym");
					synList.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Synonyms"));
					types.Add(synList);

					synList.TabTrls.Add(columnListTab);

					synList.TabTrls.Add(dataListTab);
					// The same exclusion used when the index, key and privilege tabs were
					// configured applies here, so the unconfigured tab objects are never attached.
					if (!type.Equals("EXCEL", StringComparison.InvariantCultureIgnoreCase))
					{
						synList.TabTrls.Add(indexListTab);
						synList.TabTrls.Add(pkListTab);
						synList.TabTrls.Add(fkListTab);
						synList.TabTrls.Add(privilegesTab);
					}

					synList.ColumnTab = columnListTab;

					synList.UpdateTypes();
					#endregion
				}

				#region Database
				// The database list is the only one with InSchema false, and it becomes
				// SchemaType. It is added last, so it comes after the object lists in Types.
				Facility dbImp = SchemaListImplementation.Facility;
				ObjectListDefinition database = new ObjectListDefinition(dbImp);
				database.ImageIndex = 206;
				database.InSchema = false;
				database.SystemObjectColumn = "TABLE_SCHEM";
				database.Name = "Databases";
				database.Description = Global.GetString(typeof(SchemeDefinition), "Databases");
				database.ObjectDescription = Global.GetString(typeof(SchemeDefinition), "Database");
				database.Definition.Versions.Add(new DataVersion(null, DataTypeEnum.Schema, "Databases"));
				types.Add(database);
				database.UpdateTypes();
				SchemaType = database;
				#endregion

				// Runs after every list is added, so each top-level list gets an id before
				// SchemaType or a TypeListTrl needs one.
				UpdateTypes();
			}

			// In the file branch the check above has already made this.type equal to type, so both
			// paths register under the connection's type string.
			this.type = type;
			definitions[this.type] = this;
		}
		#endregion

	#region SQL
		/// <summary>
		/// Sets up the sql dictionary based on what is in the scheme definition.
		/// </summary>
		private void SetSqlDictionary()
		{
			// Registers each non-empty SQL or schema text with the Sql registry under the database
			// name Odbc and this definition's type as the category. Versions with empty text are
			// skipped. The caller must clear earlier registrations first, as AssignDefinition
			// does, if duplicates matter.
			Sql sql;
			DatabaseVersion ver;
			foreach (KeyValuePair<string, DataDefinition> entry in sqlDictionary)
			{
				sql = Sql.Get(entry.Key);
				foreach (DataVersion data in entry.Value.Versions)
				{
					if (!String.IsNullOrEmpty(data.SqlOrSchema))
					{
						ver = data.MinimumVersion;
						// A version without a minimum is registered at DatabaseVersion(0, 0), so
						// it applies from the lowest version on.
						if (ver == null)
						{ ver = new DatabaseVersion(0, 0); }
						sql.Add(data.SqlOrSchema, "Odbc", ver.ToString(), type);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Wraps one Scheme element of the online listing so the combo box can show and sort it by
		/// its text and the download can use its Id.
		/// </summary>
		private sealed class SchemeDefinitionItem
		{
			private readonly XmlElement elem;

			public string Id
			{
				// The Id is URL-encoded because it is appended directly to the download link.
				get { return HttpUtility.UrlEncode(elem.GetAttribute("Id")); }
			}

			public SchemeDefinitionItem(XmlElement elem)
			{
				this.elem = elem;
			}

			public override string ToString()
			{
				// The combo box shows items through ToString, so this localized format is what the
				// user sees and what the sorted list is ordered by.
				return Global.GetString(typeof(SchemeDefinition), "{0} ({1}) for {2} by {3}", elem.GetAttribute("Type"),
					elem.GetAttribute("SchemeVersion"), elem.GetAttribute("UserType"), elem.GetAttribute("Author"));
			}
		}

		public static void CheckDefinitionOnline()
		{
			// Uses the application's current connection, which must be an OdbcToadConnection for
			// the cast in the overload to work.
			CheckDefinitionOnline(Global.CurrentConnection);
		}

		public static void CheckDefinitionOnline(Connection connection)
		{
			try
			{
				string type = ((OdbcToadConnection)connection).OdbcDBType;
				// Fetches the listing of available definitions from the resolved link, using the
				// system default proxy.
				WebRequest request = WebRequest.Create(WebBrowser.ToadResolver.ResolveLink("toad://toadodbcclient/"));
				request.Proxy = WebRequest.DefaultWebProxy;
				WebResponse response;

				// Any other content type is silently ignored, and no message is shown. The response
				// is closed when the check ends.
				using (response = request.GetResponse())
				if (response.ContentType == "text/xml")
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, loading the response does not fetch any external DTDs or
					// entities.
					doc.XmlResolver = null;
					doc.Load(response.GetResponseStream());

					DevExpress.XtraEditors.ComboBoxEdit schemes = new DevExpress.XtraEditors.ComboBoxEdit();
					schemes.Properties.Sorted = true;
					schemes.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

					// An entry is offered only if its Type equals the connection's type and the
					// connection's version falls inside the entry's bounds.
					foreach (XmlElement elem in doc.SelectNodes("/Schemes/Scheme"))
					{
						if (elem.GetAttribute("Type") != type)
						{ continue; }
						DatabaseVersion ver = new DatabaseVersion(elem.GetAttribute("MinimumVersion"));
						// A bound whose Major is negative is treated as no bound. Example: with
						// MinimumVersion 5.0 and a connection at 4.2, CompareTo is positive and
						// the entry is skipped.
						if (ver.Major >= 0 && ver.CompareTo(connection.Version) > 0)
						{ continue; }
						ver = new DatabaseVersion(elem.GetAttribute("MaximumVersion"));
						if (ver.Major >= 0 && ver.CompareTo(connection.Version) < 0)
						{ continue; }
						schemes.Properties.Items.Add(new SchemeDefinitionItem(elem));
					}

					if (schemes.Properties.Items.Count > 0)
					{
						// The list is sorted, so the first item in sorted order is preselected,
						// and the user's selection in the combo box picks the download.
						schemes.EditValue = schemes.Properties.Items[0];
						if (ConfirmationForm.Show(Confirmations.Question, ConfirmationButtons.OKCancel, SystemIcons.Question, Global.ApplicationTitle,
							Global.GetString(typeof(SchemeDefinition), "Select the browser definition you want to use from the list below:"), null, schemes) == System.Windows.Forms.DialogResult.OK)
						{
							try
							{
								// The download is saved under the same name the connection
								// constructor loads, replacing any existing file. It is not loaded
								// into the static map here, so it takes effect only once that type
								// is loaded again.
								string file = Path.Combine(DefinitionDirectory, type + ".tsd");
								request = WebRequest.Create(WebBrowser.ToadResolver.ResolveLink("toad://toadodbcdownload/" + ((SchemeDefinitionItem)schemes.EditValue).Id));
								using (response = request.GetResponse())
								if (response.ContentType == "x-application/toad-scheme-definition")
								{
									doc = new XmlDocument();
									doc.XmlResolver = null;
									doc.Load(response.GetResponseStream());
									// The downloaded XML is saved exactly as received; it is not
									// parsed into a definition first.
									doc.Save(file);
								}
								else
								{ throw new WebException("Unknown content type of response"); }
							}
							catch (WebException ex)
							{
								// Also reached when the download's content type is wrong, since
								// that case throws a WebException; the user gets a warning
								// notification instead of the error propagating.
								NotificationManager.Exception(null, new InformationException(SystemIcons.Warning, Global.GetString(typeof(SchemeDefinition), "Communication error while checking for browser definitions"), ex));
							}
						}
					}
					else
					{
						ConfirmationForm.Show(Global.GetString(typeof(SchemeDefinition), "No compatible definition available"));
					}
				}
			}
			catch (WebException ex)
			{
				// Covers communication errors from the listing request. Exceptions of other kinds,
				// including any that escape the download block, propagate to the caller.
				NotificationManager.Exception(null, new InformationException(SystemIcons.Warning, Global.GetString(typeof(SchemeDefinition), "Communication error while checking for browser definitions"), ex));
			}
		}

		private void LoadDefinition(string filename)
		{
			XmlDocument dom = new XmlDocument();
			dom.XmlResolver = null;
			// Children of the root are read in order; only Type and Sql elements are used and all
			// other nodes are skipped.
			dom.Load(filename);
			foreach (XmlNode mainNode in dom.DocumentElement.ChildNodes)
			{
				XmlElement elm = mainNode as XmlElement;
				if (elm != null)
				{
					switch (elm.Name)
					{
						case "Type":
							// The Facility attribute picks the implementation, which builds the
							// type definition from the element; the cast requires the facility
							// instance to be a BaseTrlImplementation.
							Facility fac = FacilityFactory.GetFacility(elm.GetAttribute("Facility"));
							BaseTrlImplementation imp = (BaseTrlImplementation)fac.Instance;
							TypeTrlDefinition def = (TypeTrlDefinition)imp.CreateDefinition(fac, elm);
							types.Add(def);
							break;
						case "Sql":
							// Dictionary.Add throws when two Sql elements share a Name.
							sqlDictionary.Add(elm.GetAttribute("Name"), new DataDefinition(elm));
							break;
					}
				}
			}
			// Ids must exist before the SchemaType attribute, which holds an id, can be resolved.
			UpdateTypes();

			if (dom.DocumentElement.HasAttribute("SchemaType"))
			{
				schemaType = GetType(dom.DocumentElement.GetAttribute("SchemaType"));
			}
			if (dom.DocumentElement.HasAttribute("MinimumVersion"))
			{
				minimumVersion = new DatabaseVersion(dom.DocumentElement.GetAttribute("MinimumVersion"));
			}
			if (dom.DocumentElement.HasAttribute("MaximumVersion"))
			{
				maximumVersion = new DatabaseVersion(dom.DocumentElement.GetAttribute("MaximumVersion"));
			}
			if (dom.DocumentElement.HasAttribute("SchemeVersion"))
			{
				schemeVersion = new DatabaseVersion(dom.DocumentElement.GetAttribute("SchemeVersion"));
			}
			if (dom.DocumentElement.HasAttribute("Author"))
			{
				author = dom.DocumentElement.GetAttribute("Author");
			}
			type = dom.DocumentElement.GetAttribute("Type");
			if (dom.DocumentElement.HasAttribute("UserType"))
			{
				// Enum.Parse is case-sensitive here and throws for a name that is not a
				// SchemeUserType member.
				userType = (SchemeUserType)Enum.Parse(typeof(SchemeUserType), dom.DocumentElement.GetAttribute("UserType"));
			}
			if (dom.DocumentElement.HasAttribute("Locale"))
			{
				locale = dom.DocumentElement.GetAttribute("Locale");
			}
			if (dom.DocumentElement.HasAttribute("UsesOwner"))
			{
				// The value goes through GetBooleanValue, so "Yes", "true" or a non-zero number
				// all read as true; SaveDefinition writes "Yes".
				usesOwner = GetBooleanValue(dom.DocumentElement.GetAttribute("UsesOwner"));
			}
			if (dom.DocumentElement.HasAttribute("StartQuote"))
			{
				startQuote = dom.DocumentElement.GetAttribute("StartQuote");
			}
			if (dom.DocumentElement.HasAttribute("EndQuote"))
			{
				endQuote = dom.DocumentElement.GetAttribute("EndQuote");
			}
			if (dom.DocumentElement.HasAttribute("ParameterMarker"))
			{
				parameterMarker = dom.DocumentElement.GetAttribute("ParameterMarker");
			}
			if (dom.DocumentElement.HasAttribute("StatementTerminator"))
			{
				statementTerminator = dom.DocumentElement.GetAttribute("StatementTerminator");
			}
			if (dom.DocumentElement.HasAttribute("BatchTerminator"))
			{
				batchTerminator = dom.DocumentElement.GetAttribute("BatchTerminator");
			}
		}

		/// <summary>
		/// Writes elements and attributes that LoadDefinition reads back. Type elements come first,
		/// in list order, so reloading yields the same ids through UpdateTypes, followed by one Sql
		/// element per dictionary entry.
		/// </summary>
		private void SaveDefinition(XmlElement rootElement)
		{
			foreach (TypeTrlDefinition def in types)
			{
				XmlElement elm = rootElement.OwnerDocument.CreateElement("Type");
				def.SaveDefinition(elm);
				rootElement.AppendChild(elm);
			}

			foreach (KeyValuePair<string, DataDefinition> entry in sqlDictionary)
			{
				XmlElement elm = rootElement.OwnerDocument.CreateElement("Sql");
				entry.Value.Save(elm);
				elm.SetAttribute("Name", entry.Key);
				rootElement.AppendChild(elm);
			}

			if (schemaType != null)
			{
				rootElement.SetAttribute("SchemaType", schemaType.Id);
			}
			if (minimumVersion != null)
			{
				rootElement.SetAttribute("MinimumVersion", minimumVersion.ToString());
			}
			if (maximumVersion != null)
			{
				rootElement.SetAttribute("MaximumVersion", maximumVersion.ToString());
			}
			if (schemeVersion != null)
			{
				rootElement.SetAttribute("SchemeVersion", schemeVersion.ToString());
			}
			if (author != null)
			{
				rootElement.SetAttribute("Author", author);
			}
			// These four attributes are written unconditionally, while the others are written only
			// when their field is not null.
			rootElement.SetAttribute("UserType", userType.ToString());
			rootElement.SetAttribute("Type", type);
			rootElement.SetAttribute("Locale", locale);
			rootElement.SetAttribute("ParameterMarker", parameterMarker);
			if (startQuote != null)
			{
				rootElement.SetAttribute("StartQuote", startQuote);
			}
			if (endQuote != null)
			{
				rootElement.SetAttribute("EndQuote", endQuote);
			}
			if (statementTerminator != null)
			{
				rootElement.SetAttribute("StatementTerminator", statementTerminator);
			}
			if (batchTerminator != null)
			{
				rootElement.SetAttribute("BatchTerminator", batchTerminator);
			}
			// UsesOwner is written only when true; on reload a missing attribute leaves the field
			// false.
			if (usesOwner)
			{
				rootElement.SetAttribute("UsesOwner", "Yes");
			}
		}

		/// <summary>
		/// Each read makes sure the Templates folder and its Scheme subfolder exist under the
		/// application data directory, creating them if needed, and returns the Scheme path.
		/// </summary>
		public static string DefinitionDirectory
		{
			get
			{
				string dir = Path.Combine(Global.ApplicationDataDirectory, "Templates");
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				string path = Path.Combine(dir, "Scheme");
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				return path;
			}
		}

		public void SaveDefinition()
		{
			// Uses the same type-based file name that the connection constructor loads and that
			// CheckDefinitionOnline downloads to.
			SaveDefinition(Path.Combine(DefinitionDirectory, type + ".tsd"));
		}

		public void SaveDefinition(string filename)
		{
			// The document holds a single Scheme root element; an existing file at the path is
			// overwritten.
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Scheme");
			doc.AppendChild(root);
			SaveDefinition(root);
			doc.Save(filename);
		}

		public static SchemeDefinition GetDefinition(Connection connection)
		{
			// Holding the lock, a type not yet in the map is built by the connection constructor,
			// which also adds itself to the map, so later calls for the same type return that
			// instance.
			lock (definitions)
			{
				string type = ((OdbcToadConnection)connection).OdbcDBType;
				SchemeDefinition def;
				if (definitions.ContainsKey(type))
				{
					def = definitions[type];
				}
				else
				{
					def = new SchemeDefinition(connection);
				}
				return def;
			}
		}

		public static List<SchemeDefinition> AllDefinitions()
		{
			// Each .tsd file in the definition directory is loaded afresh through the filename
			// constructor; nothing is cached or registered.
			List<SchemeDefinition> list = new List<SchemeDefinition>();
			DirectoryInfo di = new DirectoryInfo(DefinitionDirectory);
			foreach (FileInfo fi in di.GetFiles("*.tsd"))
			{
				list.Add(new SchemeDefinition(fi.FullName));
			}
			return list;
		}

		#region ICloneable Members

		public object Clone()
		{
			// The clone is not placed in the static map; a caller registers it by calling
			// AssignDefinition.
			return new SchemeDefinition(this);
		}

		#endregion		
		#endregion		

		/// <summary>
		/// Returns true false based on object value.
		/// Checks for: bool true, integer != 0, string "yes", string "true", non-empty string.
		/// Otherwise: false.
		/// </summary>
		public static bool GetBooleanValue(object val)
		{
			// Integer text is checked before the words. Examples: "0" gives false, "-3" gives
			// true, "No" gives false, "YES" gives true, "abc" gives true, and an empty string
			// gives false.
			if (val == null || val is System.DBNull)
			{ return false; }
			if (val is bool)
			{ return ((bool)val) == true; }

			string text = val.ToString();
			int iVal;
			if (int.TryParse(text, out iVal))
			{ return iVal != 0; }

			if (string.Compare(text, "true", true) == 0)
			{ return true; }
			if (string.Compare(text, "yes", true) == 0)
			{ return true; }
			if (string.Compare(text, "false", true) == 0)
			{ return false; }
			if (string.Compare(text, "no", true) == 0)
			{ return false; }
			// Any non-empty text not matched above counts as true.
			return text.Length > 0;
		}
	}
}

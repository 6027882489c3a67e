/*
 * Supplies ODBC browser pieces: a dialect that reads owners from parser extra values on
 * heterogeneous connections, a view node, a node that lists databases or schemas, text helpers,
 * and a table cache. The view node takes its owner from the first extra value and builds DROP and
 * CREATE text from its name and column list. It also builds its child tabs from the connection's
 * scheme definition. The schema list node reads rows from a native connection held at full level
 * and released in a finally block. Clearing a table's cache also clears the cache of that table's
 * column list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using Quest.Toad.Cache;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Odbc.Doe.Table;
using Quest.Toad.Odbc.Trl;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc
{
	public class HeterogeneousOdbcLanguageDialect: HeterogeneousLanguageDialect
	{
		public HeterogeneousOdbcLanguageDialect(XmlDocument doc): base(doc)
		{
		}

		protected override string UnquotedName(IConnection connection, string s)
		{
			return QuotingScheme(connection).Unquote(connection, s, true);
		}

		/// <summary>
		/// A connection counts as a hub only when its capabilities report it as heterogeneous, and
		/// that switches GetOwner and OwnerTrl away from the base behaviour.
		/// </summary>
		protected override bool IsHubConnection(IConnection connection)
		{
			return connection.Capabilities.Heterogeneous;
		}

		public override string GetOwner(ITrl trl)
		{
			// On a hub connection, the owner is the first extra value of the parser, when there is
			// one; in every other case the base dialect decides.
			if (IsHubConnection(trl.Connection) && trl.Parser.Extra != null && trl.Parser.Extra.Length >= 1)
				return trl.Parser.Extra[0];
			else
				return base.GetOwner(trl);
		}

		public override ITrl OwnerTrl(IConnection connection, string schema)
		{
			if (IsHubConnection(connection))
			{
				// Returns null when the hub cannot report owners. Otherwise it builds an owner
				// location from the connection's type prefix, "USER/", and the encoded schema name
				// with its quotes removed.
				if (!connection.Capabilities.HasOwner)
					return null;
				else
					return TrlScheme.CreateTrl(connection.TypeTrl + "USER/" + TrlParser.Encode(UnquotedName(connection, schema)), connection);
			}
			else
				return base.OwnerTrl(connection, schema);
		}
	}
}

namespace Quest.Toad.Odbc.Scheme.ViewList
{
	public sealed class ViewTrl: ObjectTrl, ITrlDrop,ITrlDropOption, ICloneable, ITrlSource, ITrlColumnList
	{
		private bool _isSystemView;
		private string _subFolder;

		public ViewTrl(string trl, string viewName, string viewOwner, IConnection conn): base(TrlStrings.CreateNewStringTrl(typeof(ViewTrl),trl, viewName, viewOwner), conn)
		{
		}

		public override string Description{
			get{ return "View " + ViewWithOwner;}
		}

		/// <summary>
		/// Joins owner and name with a dot, so owner "S" and view "V" give "S.V"; with no owner
		/// only the name is used.
		/// </summary>
		public string ViewWithOwner{
			get{
				if (string.IsNullOrEmpty(Owner))
					return Name;
				return Owner + "." + Name;
			}
		}

		public string Owner{
			get{
				// The owner comes from the first extra value in the parser, or is empty when there
				// are no extra values.
				if (Parser.Extra != null && Parser.Extra.Length > 0)
					return Parser.Extra[0];
				return string.Empty;
			}
		}
		public bool IsSystemView{
			get{ return _isSystemView;}
			set { _isSystemView = value;}
		}

		public override string Name{
			get{return Parser.DatabaseObject;}
		}


		protected override object EncapsulateData(object data)
		{
			return new Odbc.LiveCache.ViewCache(this, data);
		}
		#region Drop Context Menu Item

		/// <summary>
		/// Views reuse the table drop options, so their drop dialog shows the same constraint
		/// choices as a table's.
		/// </summary>
		public object DropOptions
		{
			get{return new TableList.TableDropOptions();}
		}

		public object GenerateSqlDropOptions
		{
			get{return DropOptions;}
		}

		public string GetDropSql(object options)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("DROP VIEW ");
			sb.Append(TrlScheme.ObjectName(this));
			TableList.TableDropOptions op = options as TableList.TableDropOptions;
			// Any constraint choice other than None is added after the name as the enum's text,
			// set off by a space.
			if (op != null && op.Constraints != TableList.TableDropConstraint.None)
				sb.Append(string.Format(" {0}", op.Constraints));
			return sb.ToString();
		}

		public ITrl[] GetDropExtraTrls(object options)
		{
			return null;
		}
		#endregion

		public object Clone()
		{
			// The clone is rebuilt from the location alone, so the name and owner come back out of
			// the parsed location. The IsSystemView flag and the subfolder value are not carried
			// over.
			return new ViewTrl(Location, null, null, Connection);
		}

		public string Source{
			get{
				return RecreateSource;
			}
		}

		/// <summary>
		/// Builds a CREATE VIEW skeleton from the view's columns. Names are quoted only when the
		/// scheme says they need it. The table name is left as a placeholder, so the text is a
		/// template and not the view's real definition.
		/// </summary>
		public string RecreateSource{
			get{
				StringBuilder sb = new StringBuilder();
				sb.Append("CREATE VIEW ");
				if (Connection.Scheme.NeedsQuoteInSql(Connection, Name))
					sb.Append(Connection.Scheme.Quote(Connection, Name, true));
				else
					sb.Append(Name);
				sb.AppendLine(" AS");

				sb.Append("  SELECT ");

				TrlCollection trls = GetColumnTrls();
				foreach(Scheme.ColumnList.ColumnTrl columnTrl in trls)
				{
					if (Connection.Scheme.NeedsQuoteInSql(Connection, columnTrl.Name))
						sb.Append(Connection.Scheme.Quote(Connection, columnTrl.Name, true));
					else
						sb.Append(columnTrl.Name);
					sb.Append(", ");
				}
				// Deletes the comma that follows the last column but keeps the space after it, so
				// FROM stays apart from the column list.
				sb.Remove(sb.Length -2, 1);
				sb.Append("FROM <table_name>;");
				return sb.ToString();
			}
		}

		public override int ImageIndex{
			get{ return (int) ImageList.View;}
		}

		public override int SelectedImageIndex{
			get{ return (int) ImageList.View;}
		}

		public override int StateImageIndex{
			get{return - 1;}
		}

		public TrlCollection GetColumnTrls()
		{
			return new Scheme.ColumnList.ColumnListTrl(Location, Connection).GetTrls();
		}

		#region ICachedTrl Members


		/// <summary>
		/// System views go under a localized "System Views" folder, which overrides any value given
		/// to the setter.
		/// </summary>
		public override string SubFolder
		{
			get 
			{
				if (_isSystemView)
					return Global.GetString(typeof(ViewTrl), "System Views");
				return _subFolder;
			}
			set{
				_subFolder = value;
			}
		}
		#endregion


		public override TrlCollection GetTrls()
		{
			TrlCollection trls = new TrlCollection();
			// Tabs come from the scheme definition for this node's parsed type, and each one is
			// kept only if it can handle this connection.
			SchemeDefinition schemaDef = ((OdbcToadConnection)Connection).SchemeDefinition;
			TypeTrlDefinition typeDef = schemaDef.GetType(Parser.Type);
			foreach (BaseTrlDefinition trlDefinition in typeDef.TabTrls)
			{
				if (trlDefinition.CanHandle(Connection))
					trls.Add(trlDefinition.BaseTrlImplementation.CreateTrl(Connection, Location, trlDefinition));
			}

			// When this node's type is the schema type, one child is added for each type marked
			// InSchema. All of them share one parser whose object is cleared and whose type is
			// changed on each pass.
			if (schemaDef.SchemaType == typeDef)
			{
				TrlParser parser = new TrlParser(this);
				parser.DatabaseObject = null;
				foreach (TypeTrlDefinition definition in schemaDef.Types)
				{
					if (!definition.InSchema)
						continue;
					parser.Type = definition.Id;
					trls.Add(definition.BaseTrlImplementation.CreateTrl(Connection, parser.Trl, definition));
				}
			}
			// The DDL script tab is added last and sits under this location plus "/SCRIPT".
			trls.Add(new Odbc.Scheme.ScriptTab.DDLScriptTrl(Location + "/SCRIPT", Connection));

			return trls;
		}

        public static void NewView(object sender, ItemClickEventArgs e)
        {
            EditorForm form = new EditorForm();
            form.ReceiveSql("CREATE VIEW \\|view_name AS\r\n  SELECT \\^column FROM \\^table;\r\n");
            // The editor is bound to a connection only if one can be resolved from the click;
            // otherwise it opens unbound.
            IConnection connection = ActionManagement.ActionsRenderer.ResolveConnection(e);
            if (connection != null)
                form.Connection = connection;
            Global.MainForm.AddDocument(form);

        }

        public static void EditView(object sender, ITrl[] trls)
        {
            foreach (ITrl trl in trls)
            {
                ViewTrl viewTrl = trl as ViewTrl;
                if (viewTrl != null)
                {
                    EditorForm form = new EditorForm();
                    string sql = viewTrl.Source;
                    // Source starts with CREATE VIEW, so this swap turns the generated template
                    // into an ALTER VIEW template for each selected view.
                    sql = sql.Replace("CREATE VIEW", "ALTER VIEW");
                    form.ReceiveSql(sql);
                    form.Connection = trl.Connection;
                    Global.MainForm.AddDocument(form);
                }
            }
        }

        #region TrlExtraColumn implementation
        public override List<TrlExtraColumnValue> ExtraColumns{
			get{
				List<TrlExtraColumnValue> extraList = new List<TrlExtraColumnValue>();
				string columnName = ((OdbcToadConnection)Connection).ExtraColumnInfoName;
				// Adds one extra column only when the owner is non-empty. Its header is the
				// connection's extra column name in display form, and its value is the owner.
				if (Parser.Extra != null && Parser.Extra.Length > 0 && !string.IsNullOrEmpty(Parser.Extra[0]))
				{
					string displayName = OdbcUtil.ToDisplayName(columnName);
					extraList.Add(new TrlExtraColumnValue(new SimpleExtraColumn(displayName, "", true), Parser.Extra[0]));
				}
				return extraList;
			}
		}

		#endregion
	}
}
namespace Quest.Toad.Odbc.Scheme.SchemaList
{
	public sealed class SchemaListTrl : OdbcCachedTrl, ITrlImages, ITrlType
	{
		public SchemaListTrl(string trl, IConnection conn): base(TrlStrings.CreateNewStringTrl(typeof(SchemaListTrl), trl, null, null), conn)
		{}

		public override TrlCollection GetTrls()
		{
			TrlCollection trls = new TrlCollection();
			FastData.FastTable data = (FastData.FastTable) Data;
			foreach (FastData.FastRow row in data)
			{
				// Get the schema name
				string schemaName = row["NAME"].ToString();
				// Rows with an empty name still produce a node, under a localized "<None>" label.
				if (String.IsNullOrEmpty(schemaName))
					schemaName = Global.GetString(typeof(SchemaListTrl), "<None>");
				
				SchemaTrl trl = new SchemaTrl(Location, schemaName, Connection);
				trls.Add(trl);
			}
			return trls;
		}

		public override string Description{
			get{ return string.Format("List of Databases or Schemas");}
		}

		public override String Name{
			get{
				// Uses the driver's catalog term first, then its schema term, both in plural
				// display form, and falls back to "Databases". The connection is released in the
				// finally block, including on the early returns.
				string ret = "Databases";
				NativeOdbc.NativeOdbcConnection conn = (NativeOdbc.NativeOdbcConnection)Connection.Db(ConnectionType.Full);
				try{
					string s = conn.DataSourceInformation.CatalogTerm;
					if (!String.IsNullOrEmpty(s))
						return OdbcUtil.ToDisplayName(s, true);
					s = conn.DataSourceInformation.SchemaTerm;
					if (!String.IsNullOrEmpty(s))
						return OdbcUtil.ToDisplayName(s, true);
				}
				finally{
					Connection.Release(conn);
				}
				return ret;
			}
		}

		public bool InSchema{
			get{return false;}
		}

		public string ParentDescription{
			get{return null;}
		}

		public string SubFolder{
			get{return null;}
		}

		public int ImageIndex{
			get{ return (int) Quest.Toad.ImageList.Database;}
		}

		public int SelectedImageIndex{
			get{ return (int) Quest.Toad.ImageList.Database;}
		}

		public int StateImageIndex{
			get{ return -1;}
		}

		#region Caching code

		protected override object GenerateData{
			get{
				NativeOdbc.NativeOdbcConnection nativeConnection = (NativeOdbc.NativeOdbcConnection)this.Connection.Db(ConnectionType.Full);
				try{
					return nativeConnection.GetSchemaList();
				}
				finally
				{
					this.Connection.Release(nativeConnection);
				}
			}
		}

		#endregion
	}
}
namespace Quest.Toad.Odbc
{
    public static class OdbcUtil
    {
		public static string ToDisplayName(string input)
		{
		    return ToDisplayName(input, false);
		}

        /// <summary>
        /// Splits on single spaces, capitalizes the first letter of each word and lowercases the
        /// rest. "TABLE OWNER" gives "Table Owner". With makePlural, an "s" is added unless one is
        /// already there, so "catalog" gives "Catalogs".
        /// </summary>
        public static string ToDisplayName(string input, bool makePlural)
		{
		    const string SPACE = " ";
		    string result = string.Empty;
		    string[] tokens = input.Split(SPACE.ToCharArray());
		    foreach (string token in tokens)
		        result += token.Substring(0, 1).ToUpper() + token.Substring(1).ToLower() + SPACE;
		    if (makePlural && !result.Trim().EndsWith("s", StringComparison.InvariantCultureIgnoreCase))
		        return result.Trim() + "s";
		    return result.Trim();
        }

		public static string GetOwner(TrlParser parser)
		{
			string owner = string.Empty;
			if (parser.Extra != null)
				owner = parser.Extra[0];
			return owner;
		}

		/// <summary>
		/// Same rule as the overload above: the first extra value, or empty when there are no extra
		/// values.
		/// </summary>
		public static string GetOwner(ITrlParser parser)
		{
			string owner = string.Empty;
			if (parser.Extra != null)
				owner = parser.Extra[0];
			return owner;
		}
    }
}


namespace Quest.Toad.Odbc.LiveCache
{
	public sealed class TableCache : SimpleObjectCache
	{
		public TableCache(ITrl trl, object data): base (trl, data)
		{}

		public override void InvalidateCache(bool update)
		{
			base.InvalidateCache (update);
			// Also clears the cached column list for the same table location and object, so stale
			// columns are not shown after the table changes.
			Quest.Toad.Cache.LiveCache.InvalidateCache(
				Quest.Toad.Odbc.Scheme.TrlStrings.CreateNewStringTrl(
				typeof(Odbc.Scheme.ColumnList.ColumnListTrl), Trl.Location, 
				Trl.Parser.DatabaseObject, null),
				update);
		}
	}
}

// Stand-in for the host program's naming scheme base (Quest.Toad.Trl.TrlScheme): only what the ODBC plug-in calls.
using System.Collections.Generic;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public abstract class TrlScheme : ITrlScheme
	{
		private static readonly Dictionary<string, ITrlScheme> handlers = new Dictionary<string, ITrlScheme>();

		public virtual bool IsHeterogeneous
		{
			get { return false; }
		}

		public virtual string SchemaLabel
		{
			get { return "Schema"; }
		}

		public abstract ITrl ImplementTrl(string trl, IConnection conn);

		public abstract ITrl ImplementTrl(string type, string dbName, string objName, string dbOwner, string objOwner, IConnection conn);

		public virtual LanguageDialect CodeInsight(IConnection conn)
		{
			return null;
		}

		public virtual string GetObjectName(ITrl trl, ITrlScheme quotingScheme)
		{
			ITrlScheme quoting = quotingScheme ?? this;
			ITrlParser parser = trl.Parser;
			string name = quoting.GetSqlName(trl.Connection, parser.DatabaseObject);
			if (!string.IsNullOrEmpty(parser.Schema))
			{
				name = quoting.GetSqlName(trl.Connection, parser.Schema) + "." + name;
			}
			return name;
		}

		public virtual string GetSqlName(IConnection conn, string name)
		{
			return NeedsQuoteInSql(conn, name) ? Quote(conn, name, true) : name;
		}

		public virtual bool NeedsQuoteInSql(IConnection conn, string name)
		{
			return false;
		}

		public virtual string Quote(IConnection conn, string name, bool objectName)
		{
			string quote = objectName ? "\"" : "'";
			return quote + (name ?? string.Empty).Replace(quote, quote + quote) + quote;
		}

		public virtual string Unquote(IConnection conn, string name, bool objectName)
		{
			string quote = objectName ? "\"" : "'";
			if (name != null && name.Length > 1 && name.StartsWith(quote) && name.EndsWith(quote))
			{
				return name.Substring(1, name.Length - 2).Replace(quote + quote, quote);
			}
			return name;
		}

		public virtual string ResolveDisplayName(IConnection conn, string type)
		{
			return type;
		}

		public virtual string ResolveTrlName(IConnection conn, ToadObjectType type)
		{
			return type.ToString().ToUpperInvariant();
		}

		public static ITrl CreateTrl(string trl, IConnection conn)
		{
			return conn.Scheme.ImplementTrl(trl, conn);
		}

		public static string ObjectName(ITrl trl)
		{
			TrlScheme scheme = trl.Connection.Scheme;
			return scheme.GetObjectName(trl, scheme);
		}

		public static TrlCollection ListColumns(ITrl trl)
		{
			ITrlColumnList list = trl as ITrlColumnList;
			return list != null ? list.GetColumnTrls() : new TrlCollection();
		}

		public static ITrlScheme SchemeHandler(string scheme)
		{
			ITrlScheme handler;
			lock (handlers)
			{
				return scheme != null && handlers.TryGetValue(scheme, out handler) ? handler : null;
			}
		}

		internal static void RegisterHandler(string scheme, ITrlScheme handler)
		{
			lock (handlers)
			{
				handlers[scheme] = handler;
			}
		}
	}
}

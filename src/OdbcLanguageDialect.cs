/*
 * Adapts the base code-insight dialect to ODBC. Names are unquoted through the connection's
 * scheme, and an object's owner is the first Extra part of its parsed path. Owner objects are
 * built as USER paths, and table includes also pull in synonyms.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Trl;
using System.Xml;

namespace Quest.Toad.Odbc
{
	public class OdbcLanguageDialect : LanguageDialect
	{
		public OdbcLanguageDialect(XmlDocument doc) 
			: base(true, doc) {
		}

		/// <summary>
		/// A read connection is held while unquoting and is released in finally, even if Unquote
		/// throws.
		/// </summary>
		protected override string UnquotedName(IConnection connection, string s)
		{
			NativeOdbcConnection conn = (NativeOdbcConnection)connection.Db(ConnectionType.Read);
			try
			{
				return connection.Scheme.Unquote(connection, s, true);
			}
			finally
			{
				connection.Release(conn);
			}
		}

		public override string GetOwner(ITrl trl)
		{
			if (trl.Parser.Extra != null && trl.Parser.Extra.Length >= 1)
			{
				return trl.Parser.Extra[0];
			}
			return null;
		}

		public override ITrl OwnerTrl(IConnection connection, string schema)
		{
			if (!connection.Capabilities.HasOwner)
				return null;

			// Returns null when the connection reports no owner support. Otherwise the schema is
			// unquoted, encoded and appended to the connection's type path after "USER/".
			return TrlScheme.CreateTrl(connection.TypeTrl + "USER/" + TrlParser.Encode(UnquotedName(connection, schema)), connection);
		}

		protected override List<IncludeInsight> ProcessInclude(IncludeInsight include)
		{
			// A TABLE type include becomes itself plus a SYNONYM copy, so synonyms are offered
			// wherever tables are.
			if (include.Type == IncludeTypeEnum.Type && include.Name == "TABLE")
			{
				return new List<IncludeInsight> { include, new IncludeInsight(include, "SYNONYM") };
			}
			else
				return base.ProcessInclude(include);
		}
	}
}

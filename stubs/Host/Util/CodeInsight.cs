// Stand-in for the host program's code insight dialects (Quest.Toad.CodeInsight): only what the ODBC plug-in calls and overrides.
using System.Collections.Generic;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.CodeInsight
{
	public enum IncludeTypeEnum
	{
		Type
	}

	public class IncludeInsight
	{
		public IncludeInsight(IncludeInsight source, string name)
		{
			Type = source.Type;
			Name = name;
		}

		public string Name { get; private set; }
		public IncludeTypeEnum Type { get; private set; }
	}

	public class LanguageDialect
	{
		private readonly bool caseInsensitive;
		private readonly XmlDocument definition;

		public LanguageDialect(bool caseInsensitive, XmlDocument definition)
		{
			this.caseInsensitive = caseInsensitive;
			this.definition = definition;
		}

		public virtual string GetOwner(ITrl trl)
		{
			return null;
		}

		public virtual ITrl OwnerTrl(IConnection connection, string schema)
		{
			return null;
		}

		protected virtual List<IncludeInsight> ProcessInclude(IncludeInsight include)
		{
			return new List<IncludeInsight> { include };
		}

		protected virtual string UnquotedName(IConnection connection, string s)
		{
			return QuotingScheme(connection).Unquote(connection, s, true);
		}

		protected ITrlScheme QuotingScheme(IConnection connection)
		{
			return connection.Scheme;
		}
	}

	public class HeterogeneousLanguageDialect : LanguageDialect
	{
		public HeterogeneousLanguageDialect(XmlDocument definition)
			: base(true, definition)
		{
		}

		protected virtual bool IsHubConnection(IConnection connection)
		{
			return false;
		}
	}
}

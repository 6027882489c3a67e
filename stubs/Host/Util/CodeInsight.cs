// Stand-in for the host program's code insight dialects (Quest.Toad.CodeInsight): only what the ODBC plug-in calls and
// overrides, and the object lists that code insight offers for a schema, from the dialect's definition
// (<Include Type="Type" Name="TABLE" /> elements).
using System;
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
		internal IncludeInsight(IncludeTypeEnum type, string name)
		{
			Type = type;
			Name = name;
		}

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

		// The names code insight offers after "<schema>." (or with no schema, where the source has none): for
		// each included object type (as the dialect processes it), the names of that type's list in the schema.
		public Dictionary<string, List<string>> ObjectLists(IConnection connection, string schema)
		{
			var lists = new Dictionary<string, List<string>>();
			string unquoted = string.IsNullOrEmpty(schema) ? schema : UnquotedName(connection, schema);
			foreach (XmlElement element in definition.SelectNodes("//Include"))
			{
				var include = new IncludeInsight((IncludeTypeEnum)Enum.Parse(typeof(IncludeTypeEnum), element.GetAttribute("Type")), element.GetAttribute("Name"));
				foreach (IncludeInsight processed in ProcessInclude(include))
				{
					string location = connection.TypeTrl.Location + processed.Name + "/" + TrlParser.Encode(unquoted);
					var names = new List<string>();
					var list = TrlScheme.CreateTrl(location, connection) as ITrlList;
					if (list != null)
						foreach (ITrl trl in list.GetTrls())
							names.Add(trl.Name);
					names.Sort(caseInsensitive ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
					lists[processed.Name] = names;
				}
			}
			return lists;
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

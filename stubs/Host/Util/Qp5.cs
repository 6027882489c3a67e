// Stand-in for the host program's SQL parser (Quest.QP5): statements split on a terminator, each typed by its first keyword;
// a SELECT's parse information lists the table references of its FROM clause.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Quest.QP5
{
	public enum Language
	{
		BASIC,
		DB2,
		NETEZZA,
		ORACLE,
		TRANSACTSQL
	}

	public enum LanguageExtensions
	{
		ACCESS,
		HETEROGENEOUSZERODOTJAZZY
	}

	public enum ParseInfoVersion
	{
		VERSION200904
	}

	public enum ChunkTypes
	{
		Other,
		SelectStatement,
		InsertStatement,
		UpdateStatement,
		DeleteStatement,
		CreateStatement,
		AlterStatement,
		DropStatement
	}

	public class Chunk : IDisposable
	{
		internal Chunk(string text, ChunkTypes type)
		{
			Text = text;
			ChunkType = type;
		}

		public string Text { get; private set; }

		public ChunkTypes ChunkType { get; private set; }

		public bool CanBeParsed
		{
			get { return ChunkType != ChunkTypes.Other; }
		}

		// /PARSEINFO/CHUNK/SELECT/EXPR/TABLE_REF_LIST/TABLE_REF/QNAME@value: each name of the FROM clause as written.
		public XmlDocument ParseInfo()
		{
			var doc = new XmlDocument();
			XmlElement chunk = Append(Append(doc, "PARSEINFO"), "CHUNK");
			if (ChunkType != ChunkTypes.SelectStatement)
				return doc;
			XmlElement list = Append(Append(Append(chunk, "SELECT"), "EXPR"), "TABLE_REF_LIST");
			foreach (string name in FromNames(Text))
				Append(Append(list, "TABLE_REF"), "QNAME").SetAttribute("value", name);
			return doc;
		}

		private static XmlElement Append(XmlNode parent, string name)
		{
			XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
			return (XmlElement)parent.AppendChild(doc.CreateElement(name));
		}

		private const string Part = @"(?:""[^""]*""|\[[^\]]*\]|`[^`]*`|[\w$#@]+)";
		private static readonly Regex Word = new Regex(@"""[^""]*""|'[^']*'|\[[^\]]*\]|`[^`]*`|[\w$#@]+|\S");
		private static readonly Regex Name = new Regex(@"\G\s*(" + Part + @"(?:\s*\.\s*" + Part + @")*)");

		// The names after the first FROM outside parentheses, each one after FROM, a comma or JOIN, up to the clause's end.
		private static List<string> FromNames(string text)
		{
			var names = new List<string>();
			int depth = 0;
			bool inFrom = false, expectName = false;
			foreach (Match m in Word.Matches(text))
			{
				string word = m.Value.ToUpperInvariant();
				if (word == "(")
					depth++;
				else if (word == ")")
					depth--;
				if (depth != 0)
					continue;
				if (!inFrom)
				{
					inFrom = expectName = word == "FROM";
					continue;
				}
				if (Array.IndexOf(new[] { "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "LIMIT", "INTERSECT", "EXCEPT" }, word) >= 0)
					break;
				if (expectName)
				{
					Match name = Name.Match(text, m.Index);
					if (name.Success)
						names.Add(name.Groups[1].Value);
					expectName = false;
				}
				else if (word == "," || word == "JOIN")
					expectName = true;
			}
			return names;
		}

		public void Dispose()
		{
		}
	}

	public class Shell
	{
		public Shell(Language language)
		{
			StatementTerminator = ";";
		}

		public static void Init(int flags)
		{
		}

		public bool MySqlAnsiQuotes { get; set; }
		public string ParameterPrefix { get; set; }
		public string UserBatchRegexp { get; set; }

		// What ends a statement outside quotes and comments; none (null or empty): the text is one statement.
		public string StatementTerminator { get; set; }

		public void SetLanguageExtensions(LanguageExtensions extensions)
		{
		}

		public void SetParseInfoVersion(ParseInfoVersion version)
		{
		}

		public IEnumerable<Chunk> Chunks(string text)
		{
			List<Chunk> result = new List<Chunk>();
			if (string.IsNullOrEmpty(text))
				return result;
			Regex batch = string.IsNullOrEmpty(UserBatchRegexp) ? null : new Regex(UserBatchRegexp);
			StringBuilder current = new StringBuilder();
			foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
			{
				if (batch != null && batch.IsMatch(line))
				{
					Add(current.ToString(), result);
					current.Length = 0;
					result.Add(new Chunk(line, ChunkTypes.Other));
					continue;
				}
				SplitLine(line, current, result);
				current.Append('\n');
			}
			Add(current.ToString(), result);
			return result;
		}

		// Appends one line to the statement being built; the terminator outside quotes and comments ends it.
		private void SplitLine(string line, StringBuilder current, List<Chunk> result)
		{
			char quote = '\0';
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quote != '\0')
				{
					current.Append(c);
					if (c == quote)
						quote = '\0';
					continue;
				}
				if (c == '-' && i + 1 < line.Length && line[i + 1] == '-')
				{
					current.Append(line.Substring(i));
					return;
				}
				if (c == '\'' || c == '"' || c == '`')
					quote = c;
				else if (c == '[')
					quote = ']';
				if (!string.IsNullOrEmpty(StatementTerminator) && string.CompareOrdinal(line, i, StatementTerminator, 0, StatementTerminator.Length) == 0)
				{
					Add(current.ToString(), result);
					current.Length = 0;
					i += StatementTerminator.Length - 1;
					continue;
				}
				current.Append(c);
			}
		}

		private static void Add(string text, List<Chunk> result)
		{
			string trimmed = text.Trim();
			if (trimmed.Length == 0)
				return;
			result.Add(new Chunk(trimmed, TypeOf(trimmed)));
		}

		private static ChunkTypes TypeOf(string text)
		{
			Match m = Regex.Match(text, @"^(\s|--[^\n]*\n|\()*([A-Za-z]+)");
			switch (m.Success ? m.Groups[2].Value.ToUpperInvariant() : "")
			{
				case "SELECT":
				case "WITH":
					return ChunkTypes.SelectStatement;
				case "INSERT":
					return ChunkTypes.InsertStatement;
				case "UPDATE":
					return ChunkTypes.UpdateStatement;
				case "DELETE":
					return ChunkTypes.DeleteStatement;
				case "CREATE":
					return ChunkTypes.CreateStatement;
				case "ALTER":
					return ChunkTypes.AlterStatement;
				case "DROP":
					return ChunkTypes.DropStatement;
				default:
					return ChunkTypes.Other;
			}
		}
	}
}

namespace Quest.Toad.Parser
{
	using Quest.QP5;

	public interface IParser
	{
	}

	public class ParserShell : IParser
	{
		public ParserShell(Shell shell)
		{
			Shell = shell;
		}

		public Shell Shell { get; private set; }

		public IEnumerable<Chunk> Chunks(string text)
		{
			return Shell.Chunks(text);
		}
	}

	public class UnchunkedParserShell : ParserShell
	{
		public UnchunkedParserShell(Shell shell)
			: base(shell)
		{
		}
	}
}

namespace Quest.Toad.Formatting
{
	using Quest.Toad.Parser;

	public static class SqlFormatter
	{
		public static string FormatText(IParser parser, string text)
		{
			return text;
		}

		public static string RemoveTagLines(string text)
		{
			return text;
		}
	}
}

// Stand-in for the host program's location parser (Quest.Toad.Trl.TrlParser): only what the ODBC plug-in calls.
// A location is <BaseTrl>/<TYPE>/<schema>/<object>/<extra0>/...; every part after BaseTrl is Encode()d.
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public class TrlParser : ITrlParser
	{
		private const char Escape = '%';

		public TrlParser(string trl)
		{
			Parse(trl);
		}

		public TrlParser(ITrl trl)
			: this(trl == null ? null : trl.Location)
		{
		}

		public string BaseTrl { get; set; }

		public string Type { get; set; }

		public string Schema { get; set; }

		public string DatabaseObject { get; set; }

		public string[] Extra { get; set; }

		public string Trl
		{
			get { return Build(this); }
		}

		public override string ToString()
		{
			return Trl;
		}

		public ITrl CreateTrl(IConnection conn)
		{
			return TrlScheme.CreateTrl(Trl, conn);
		}

		public static string Encode(string part)
		{
			if (part == null)
			{
				return string.Empty;
			}
			return part.Replace("%", "%25").Replace("/", "%2F");
		}

		internal static string Decode(string part)
		{
			if (part.IndexOf(Escape) < 0)
			{
				return part;
			}
			StringBuilder sb = new StringBuilder(part.Length);
			for (int i = 0; i < part.Length; i++)
			{
				if (part[i] == Escape && i + 2 < part.Length)
				{
					string code = part.Substring(i + 1, 2).ToUpperInvariant();
					if (code == "25")
					{
						sb.Append('%');
						i += 2;
						continue;
					}
					if (code == "2F")
					{
						sb.Append('/');
						i += 2;
						continue;
					}
				}
				sb.Append(part[i]);
			}
			return sb.ToString();
		}

		public static string GetScheme(ITrl trl)
		{
			string key = new TrlParser(trl).BaseTrl;
			if (key != null && trl.Connection != null && trl.Connection.Scheme != null)
			{
				TrlScheme.RegisterHandler(key, trl.Connection.Scheme);
			}
			return key;
		}

		internal static string Build(ITrlParser parser)
		{
			List<string> parts = new List<string>();
			parts.Add(Encode(parser.Type));
			parts.Add(Encode(parser.Schema));
			parts.Add(Encode(parser.DatabaseObject));
			int used = parser.DatabaseObject != null ? 3 : parser.Schema != null ? 2 : parser.Type != null ? 1 : 0;
			if (parser.Extra != null && parser.Extra.Length > 0)
			{
				foreach (string extra in parser.Extra)
				{
					parts.Add(Encode(extra));
				}
				used = parts.Count;
			}
			StringBuilder sb = new StringBuilder(parser.BaseTrl ?? string.Empty);
			for (int i = 0; i < used; i++)
			{
				sb.Append('/');
				sb.Append(parts[i]);
			}
			return sb.ToString();
		}

		private void Parse(string trl)
		{
			if (trl == null)
			{
				return;
			}
			string[] parts = trl.Split('/');
			int count = parts.Length;
			BaseTrl = parts[0];
			Type = Part(parts, count, 1);
			Schema = Part(parts, count, 2);
			DatabaseObject = Part(parts, count, 3);
			if (count > 4)
			{
				string[] extra = new string[count - 4];
				for (int i = 0; i < extra.Length; i++)
				{
					extra[i] = Decode(parts[i + 4]);
				}
				Extra = extra;
			}
		}

		private static string Part(string[] parts, int count, int index)
		{
			if (index >= count || parts[index].Length == 0)
			{
				return null;
			}
			return Decode(parts[index]);
		}
	}

	public class TrlReadOnlyParser : TrlParser
	{
		public TrlReadOnlyParser(string trl)
			: base(trl)
		{
		}
	}
}

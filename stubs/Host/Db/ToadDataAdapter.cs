// Stand-in for the host program's data adapter wrapper (Quest.Toad.Db.ToadDataAdapter) and database
// version (Quest.Toad.Db.DatabaseVersion): only what the ODBC plug-in calls.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;

using Quest.FastData;

namespace Quest.Toad.Db
{
	public class ToadDataAdapter
	{
		public class PrePostProcessArgs : EventArgs
		{
			public PrePostProcessArgs(object[] data, FastTable table)
			{
				Data = data;
				Table = table;
			}

			public object Data { get; set; }
			public FastTable Table { get; private set; }
		}

		public delegate void PrePostProcessHandler(object sender, PrePostProcessArgs args);

		private readonly Connection connection;

		public ToadDataAdapter(Connection connection, DbDataAdapter adapter)
		{
			this.connection = connection;
			DbDataAdapter = adapter;
		}

		public DbDataAdapter DbDataAdapter { get; private set; }
		public string OriginalSql { get; set; }
		public bool SpoolResults { get; set; }

		// Rows the statement changed (-1 for a query).
		public int RecordsAffected { get; private set; }

		// Runs the select command; columns come from the connection's CreateTableColumn, rows from its ReadRow.
		public int Fill(FastTable table)
		{
			IDbCommand command = ((IDbDataAdapter)DbDataAdapter).SelectCommand;
			var options = new FastReadOptions();
			int rows = 0;
			using (IDataReader reader = command.ExecuteReader())
			{
				DataTable schema = reader.GetSchemaTable();
				if (table.Columns.Count == 0 && schema != null)
				{
					for (int i = 0; i < schema.Rows.Count; i++)
						table.Columns.Add(connection.CallCreateTableColumn(reader, schema.Rows[i], i, options));
				}
				while (reader.Read())
				{
					connection.ReadRow(reader, table, options, null);
					rows++;
				}
				RecordsAffected = reader.RecordsAffected;
			}
			return rows;
		}
	}

	public class DatabaseVersion : IComparable
	{
		private static readonly Regex Number = new Regex(@"(\d+)(?:\.(\d+))?(?:\.(\d+))?");

		public DatabaseVersion(int major, int minor)
		{
			Major = major;
			Minor = minor;
		}

		// Reads the first dotted number in the text: "8.0", "7.3.4", "08.00.0000", "PostgreSQL 13.4"; empty text
		// (an absent bound) gives a negative major version, other text without a number does not parse.
		public DatabaseVersion(string version)
		{
			Match m = Number.Match(version ?? string.Empty);
			if (!m.Success)
			{
				if (!string.IsNullOrWhiteSpace(version))
					throw new FormatException("Not a version: " + version);
				Major = -1;
				return;
			}
			Major = Part(m.Groups[1]);
			Minor = Part(m.Groups[2]);
			Build = Part(m.Groups[3]);
		}

		private static int Part(Group g)
		{
			int value;
			return g.Success && int.TryParse(g.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public int Major { get; private set; }
		public int Minor { get; private set; }
		public int Build { get; private set; }

		public int CompareTo(object obj)
		{
			var other = obj as DatabaseVersion;
			if (other == null)
				return 1;
			int c = Major.CompareTo(other.Major);
			if (c == 0)
				c = Minor.CompareTo(other.Minor);
			if (c == 0)
				c = Build.CompareTo(other.Build);
			return c;
		}

		private static int Compare(DatabaseVersion a, DatabaseVersion b)
		{
			if (ReferenceEquals(a, null))
				return ReferenceEquals(b, null) ? 0 : -1;
			return a.CompareTo(b);
		}

		public static bool operator >=(DatabaseVersion a, DatabaseVersion b)
		{
			return Compare(a, b) >= 0;
		}

		public static bool operator <=(DatabaseVersion a, DatabaseVersion b)
		{
			return Compare(a, b) <= 0;
		}

		public static bool operator <(DatabaseVersion a, DatabaseVersion b)
		{
			return Compare(a, b) < 0;
		}

		public static bool operator >(DatabaseVersion a, DatabaseVersion b)
		{
			return Compare(a, b) > 0;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Build);
		}
	}
}

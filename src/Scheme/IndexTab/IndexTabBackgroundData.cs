/*
 * Loads the index list for one database object in the ODBC schema browser and tidies it before
 * display. The BackgroundData getter fetches indexes over a read connection and drops rows without
 * an index name. It then collapses rows that repeat the same index-name and column-name pair, and
 * blanks the captions of configured hidden columns. RemoveDuplicates, FindDups and IsDup carry out
 * the pairwise duplicate scan.
 */
using System.Collections;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Odbc.Scheme.IndexTab
{
	internal sealed class IndexTabBackgroundData : BasicTabBackgroundData
	{
		public IndexTabBackgroundData(BasicTabDefinition definition, string location, IConnection connection)
			: base(definition, TrlStrings.CreateNewStringTrl(typeof(IndexTabBackgroundData), location), connection) { }

		public IndexTabBackgroundData(BasicTabDefinition definition, string location, IConnection connection, Quest.Toad.Trl.CreateTrlCallback createtrlCallback)
			: base(definition, TrlStrings.CreateNewStringTrl(typeof(IndexTabBackgroundData), location), connection, createtrlCallback) { }

		/// <summary>
		/// Returns null when the connection is not an OdbcToadConnection.
		/// </summary>
		protected override object BackgroundData
		{
			get
			{
				// Load the data from the database.
				FastTable data = null;
				if (Connection is OdbcToadConnection)
				{
					NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Read);
					try
					{
						var owner = Parser.Schema;
						// File-based databases are queried with a null owner instead of the parsed
						// schema.
						if (((OdbcToadConnection)Connection).IsFileBasedDatabase)
						{
							owner = null;
						}
						data = conn.GetIndexes(owner, Parser.DatabaseObject);
					}
					finally
					{
						Connection.Release(conn);
					}

					// Make sure the index name and column name columns are unique.
					IndexTabDefinition definition = (IndexTabDefinition)_definition;
					// Rows with a null index name are removed before the duplicate scan, which
					// compares index-name values with Equals.
					foreach (FastRow row in new IterIsolate(data.Rows))
						if (row[definition.IndexNameColumn] == null)
							data.Rows.Remove(row);
					RemoveDuplicates(data, new FastColumn[] { data.Columns[definition.IndexNameColumn], data.Columns[definition.ColumnNameColumn] });

					// Hide the columns that are specified to be hiden.
					foreach (string columnName in _definition.HiddenColumns)
					{
						if (data.Columns.Contains(columnName))
						{
							data.Columns[columnName].Caption = null;
						}
					}
				}

				return data;
			}
		}

		/// <summary>
		/// Keeps the first occurrence of each key and removes later ones, comparing every pair of
		/// rows. Example: rows (IX1,A),(IX1,B),(IX1,A). At i=0 row 2 is removed, and the rescan at
		/// i=0 finds nothing. i then moves on, leaving (IX1,A),(IX1,B).
		/// </summary>
		private static void RemoveDuplicates(FastTable tbl, FastColumn[] keyColumns)
		{
			int i = 0;
			while (i < tbl.Rows.Count - 1)
			{
				FastRow[] dups = FindDups(tbl, i, keyColumns);

				if (dups.Length > 0)
				{
					foreach (FastRow dup in dups)
					{
						tbl.Rows.Remove(dup);
					}
				}
				else
				{
					// i advances only after a scan finds no duplicates, because removals shift the
					// later rows.
					i++;
				}
			}
		}

		private static FastRow[] FindDups(FastTable tbl, int sourceNdx, FastColumn[] keyColumns)
		{
			ArrayList dups = new ArrayList();

			FastRow source = tbl.Rows[sourceNdx];
			for (int i = sourceNdx + 1; i < tbl.Rows.Count; i++)
			{
				FastRow target = tbl.Rows[i];
				if (IsDup(source, target, keyColumns))
				{
					dups.Add(target);
				}
			}

			return (FastRow[])dups.ToArray(typeof(FastRow));
		}

		/// <summary>
		/// True only when every key column compares equal with Equals. With no key columns it
		/// returns true.
		/// </summary>
		private static bool IsDup(FastRow sourceRow, FastRow targetRow, FastColumn[] keyColumns)
		{
			bool result = true;
			foreach (FastColumn column in keyColumns)
			{
				result = sourceRow[column].Equals(targetRow[column]);
				if (!result)
					break;
			}

			return result;
		}
	}
}

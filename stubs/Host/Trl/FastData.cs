// Stand-in for the host program's row/column tables (Quest.FastData): only what the ODBC plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Quest.FastData
{
	public interface IFastConversion
	{
	}

	public class DefaultFastConversion : IFastConversion
	{
	}

	public interface IFastRow
	{
		object this[string column] { get; }
	}

	public class FastReadOptions
	{
		public bool ReadLobs { get; set; }
	}

	public class FastColumn
	{
		public FastColumn(string columnName, Type dataType)
		{
			ColumnName = columnName;
			Caption = columnName;
			DataType = dataType ?? typeof(object);
		}

		public FastColumn(DataColumn column)
			: this(column.ColumnName, column.DataType)
		{
			Caption = column.Caption;
			foreach (DictionaryEntry entry in column.ExtendedProperties)
			{
				ExtendedProperties[entry.Key.ToString()] = entry.Value;
			}
		}

		public string ColumnName { get; set; }

		public string Caption { get; set; }

		public Type DataType { get; set; }

		public Dictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();
	}

	public class FastColumnCollection : IEnumerable<FastColumn>
	{
		private readonly List<FastColumn> columns = new List<FastColumn>();

		public int Count
		{
			get { return columns.Count; }
		}

		public FastColumn this[int index]
		{
			get { return columns[index]; }
		}

		public FastColumn this[string name]
		{
			get
			{
				int index = IndexOf(name);
				return index < 0 ? null : columns[index];
			}
		}

		public void Add(FastColumn column)
		{
			columns.Add(column);
		}

		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		public int IndexOf(string name)
		{
			for (int i = 0; i < columns.Count; i++)
			{
				if (string.Equals(columns[i].ColumnName, name, StringComparison.Ordinal))
				{
					return i;
				}
			}
			for (int i = 0; i < columns.Count; i++)
			{
				if (string.Equals(columns[i].ColumnName, name, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		public int IndexOf(FastColumn column)
		{
			int index = columns.IndexOf(column);
			return index >= 0 || column == null ? index : IndexOf(column.ColumnName);
		}

		public IEnumerator<FastColumn> GetEnumerator()
		{
			return columns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}

	public class FastRow : IFastRow
	{
		private object[] values;

		public FastRow(FastTable table, object[] values)
		{
			Table = table;
			this.values = values ?? new object[0];
		}

		public FastTable Table { get; }

		public object[] ItemArray
		{
			get
			{
				Fit();
				return (object[])values.Clone();
			}
			set { values = value ?? new object[0]; }
		}

		public object this[int index]
		{
			get
			{
				Fit();
				return values[index];
			}
			set
			{
				Fit();
				values[index] = value;
			}
		}

		public object this[string column]
		{
			get { return this[ColumnIndex(Table.Columns.IndexOf(column), column)]; }
			set { this[ColumnIndex(Table.Columns.IndexOf(column), column)] = value; }
		}

		public object this[FastColumn column]
		{
			get { return this[ColumnIndex(Table.Columns.IndexOf(column), column == null ? null : column.ColumnName)]; }
			set { this[ColumnIndex(Table.Columns.IndexOf(column), column == null ? null : column.ColumnName)] = value; }
		}

		private static int ColumnIndex(int index, string name)
		{
			if (index < 0)
			{
				throw new ArgumentException("Column '" + name + "' does not belong to the table.");
			}
			return index;
		}

		private void Fit()
		{
			if (values.Length < Table.Columns.Count)
			{
				Array.Resize(ref values, Table.Columns.Count);
			}
		}
	}

	public class FastRowCollection : IEnumerable<FastRow>
	{
		private readonly List<FastRow> rows = new List<FastRow>();

		public int Count
		{
			get { return rows.Count; }
		}

		public FastRow this[int index]
		{
			get { return rows[index]; }
		}

		internal void Add(FastRow row)
		{
			rows.Add(row);
		}

		public void Remove(FastRow row)
		{
			rows.Remove(row);
		}

		public IEnumerator<FastRow> GetEnumerator()
		{
			return rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return rows.GetEnumerator();
		}
	}

	public class FastTable : IEnumerable<FastRow>
	{
		public FastTable()
		{
		}

		public FastTable(DataTable table)
		{
			TableName = table.TableName;
			foreach (DataColumn column in table.Columns)
			{
				Columns.Add(new FastColumn(column));
			}
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState != DataRowState.Deleted)
				{
					AddRow(row.ItemArray);
				}
			}
		}

		public string TableName { get; set; }

		public FastColumnCollection Columns { get; } = new FastColumnCollection();

		public FastRowCollection Rows { get; } = new FastRowCollection();

		public int Count
		{
			get { return Rows.Count; }
		}

		public void AddRow(object[] values)
		{
			Rows.Add(new FastRow(this, values == null ? null : (object[])values.Clone()));
		}

		public void AddRowAccepted(params object[] values)
		{
			AddRow(values);
		}

		public void AcceptChanges()
		{
		}

		public DataTable GetDataTable(IFastConversion conversion)
		{
			DataTable table = new DataTable(TableName ?? string.Empty);
			foreach (FastColumn column in Columns)
			{
				DataColumn dataColumn = table.Columns.Add(column.ColumnName, column.DataType);
				dataColumn.Caption = column.Caption;
				foreach (KeyValuePair<string, object> entry in column.ExtendedProperties)
				{
					dataColumn.ExtendedProperties[entry.Key] = entry.Value;
				}
			}
			foreach (FastRow row in Rows)
			{
				object[] values = row.ItemArray;
				for (int i = 0; i < values.Length; i++)
				{
					if (values[i] == null)
					{
						values[i] = DBNull.Value;
					}
				}
				table.Rows.Add(values);
			}
			table.AcceptChanges();
			return table;
		}

		public IEnumerator<FastRow> GetEnumerator()
		{
			return Rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Rows.GetEnumerator();
		}
	}
}

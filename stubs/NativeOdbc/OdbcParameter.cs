// Stand-in for the host program's native ODBC parameters (Quest.Toad.NativeOdbc: OdbcParameter,
// OdbcParameterCollection): only what the ODBC plug-in calls. A command hands each parameter to the driver as a
// System.Data.Odbc parameter of the same type (OdbcType by name, or DbType when that was set last; an OdbcDate value as a date).

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Quest.Toad.NativeOdbc.OdbcTypes;
using OdbcType = Quest.Toad.Db.OdbcAPI.OdbcType;
using ProviderType = System.Data.Odbc.OdbcType;

namespace Quest.Toad.NativeOdbc
{
	public class OdbcParameter : DbParameter
	{
		public OdbcParameter()
		{
			Direction = ParameterDirection.Input;
			SourceVersion = DataRowVersion.Current;
		}

		public OdbcParameter(string parameterName, OdbcType odbcType, int size, ParameterDirection parameterDirection,
			bool isNullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
		{
			ParameterName = parameterName;
			OdbcType = odbcType;
			Size = size;
			Direction = parameterDirection;
			IsNullable = isNullable;
			Precision = precision;
			Scale = scale;
			SourceColumn = sourceColumn;
			SourceVersion = sourceVersion;
			Value = value;
		}

		private OdbcType _odbcType;
		private DbType _dbType;
		private bool _dbTypeLast;

		public OdbcType OdbcType
		{
			get { return _odbcType; }
			set
			{
				_odbcType = value;
				_dbTypeLast = false;
			}
		}

		public override DbType DbType
		{
			get { return _dbType; }
			set
			{
				_dbType = value;
				_dbTypeLast = true;
			}
		}

		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override byte Precision { get; set; }
		public override byte Scale { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value { get; set; }

		public override void ResetDbType()
		{
			_dbType = default(DbType);
			_dbTypeLast = false;
		}

		// The type of the same name; their Image is LongVarBinary, SmallDateTime DateTime, Timestamp (a row version) Binary.
		internal static OdbcType FromProvider(ProviderType type)
		{
			switch (type)
			{
				case ProviderType.Image:
					return OdbcType.LongVarBinary;
				case ProviderType.SmallDateTime:
					return OdbcType.DateTime;
				case ProviderType.Timestamp:
					return OdbcType.Binary;
			}
			return (OdbcType)Enum.Parse(typeof(OdbcType), type.ToString());
		}

		// The provider has no mapping of the unsigned types; the framework's binds them as these wider ones.
		private static readonly Dictionary<DbType, ProviderType> Unsigned = new Dictionary<DbType, ProviderType>
		{
			{ DbType.UInt16, ProviderType.Int }, { DbType.UInt32, ProviderType.BigInt }, { DbType.UInt64, ProviderType.Numeric }
		};

		internal System.Data.Odbc.OdbcParameter ToProvider()
		{
			var p = new System.Data.Odbc.OdbcParameter
			{
				ParameterName = ParameterName,
				Direction = Direction,
				IsNullable = IsNullable,
				Size = Size,
				Precision = Precision,
				Scale = Scale,
				Value = Value ?? DBNull.Value
			};
			ProviderType wider;
			var date = Value as OdbcDate;
			if (date != null)
			{
				p.OdbcType = ProviderType.Date;
				p.Value = date.Value;
			}
			else if (_dbTypeLast && Unsigned.TryGetValue(_dbType, out wider))
				p.OdbcType = wider;
			else if (_dbTypeLast)
				p.DbType = _dbType;
			else if (Enum.IsDefined(typeof(OdbcType), _odbcType))
				p.OdbcType = _odbcType == OdbcType.LongVarBinary ? ProviderType.Image : (ProviderType)Enum.Parse(typeof(ProviderType), _odbcType.ToString());
			return p;
		}
	}

	public class OdbcParameterCollection : DbParameterCollection
	{
		private readonly List<OdbcParameter> _items = new List<OdbcParameter>();
		private readonly object _syncRoot = new object();

		public OdbcParameter Add(OdbcParameter value)
		{
			_items.Add(value);
			return value;
		}

		public override int Add(object value)
		{
			_items.Add((OdbcParameter)value);
			return _items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override void Clear()
		{
			_items.Clear();
		}

		public override bool Contains(object value)
		{
			return IndexOf(value) >= 0;
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)_items).CopyTo(array, index);
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		protected override DbParameter GetParameter(int index)
		{
			return _items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			int index = IndexOf(parameterName);
			if (index < 0)
				throw new IndexOutOfRangeException(parameterName);
			return _items[index];
		}

		public override int IndexOf(object value)
		{
			return _items.IndexOf(value as OdbcParameter);
		}

		public override int IndexOf(string parameterName)
		{
			return _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		}

		public override void Insert(int index, object value)
		{
			_items.Insert(index, (OdbcParameter)value);
		}

		public override void Remove(object value)
		{
			_items.Remove((OdbcParameter)value);
		}

		public override void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			RemoveAt(IndexOf(parameterName));
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			_items[index] = (OdbcParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			SetParameter(IndexOf(parameterName), value);
		}

		public override object SyncRoot
		{
			get { return _syncRoot; }
		}
	}
}

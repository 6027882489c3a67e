/*
 * Fetches the column table of a projection for a basic tab. A ProjectionTrl built from the
 * location supplies the schema and object name, and a system connection runs the lookup and is
 * released even if it throws. Columns the definition marks hidden then get their captions cleared.
 */
using System;

namespace Quest.Toad.Odbc.Scheme.ProjectionList
{
	using Quest.FastData;
	using Quest.Toad.Db;
	using Quest.Toad.Odbc.Scheme.BasicTab;
	using Quest.Toad.Trl;
	using Quest.Toad.NativeOdbc;

	internal sealed class ProjectionColumnsTrl : BasicTabBackgroundData
	{
		private readonly ProjectionTrl _projection;

		public ProjectionColumnsTrl(BasicTabDefinition definition, string location, IConnection connection, CreateTrlCallback createtrlCallback)
			: base(definition, location, connection, createtrlCallback)
		{
			// The two empty strings fill constructor arguments this class never reads; only the
			// parser of this object is used.
			_projection = new ProjectionTrl(location, "", "", connection);
		}

		protected override object BackgroundData
		{
			get
			{
				NativeOdbcConnection conn = (NativeOdbcConnection) Connection.Db(ConnectionType.System);
				FastTable list;
				try
				{
					list = conn.GetProjectionColumns(_projection.Parser.Schema, _projection.Parser.DatabaseObject);
				}
				finally
				{
					Connection.Release(conn);
				}

				foreach (string col in _definition.HiddenColumns)
				{
					if (list.Columns.Contains(col))
					{
						list.Columns[col].Caption = null;
					}
				}

				return list;
			}
		}
	}
}

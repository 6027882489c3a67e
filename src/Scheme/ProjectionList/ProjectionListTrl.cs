/*
 * Lists the projections of a schema as ProjectionTrl children. GenerateData asks the native
 * connection for the projection list of the parsed schema, converts driver errors to
 * DatabaseException and releases the connection in finally; GetTrls and GetTrlCount then read the
 * resulting table, one child per row, both treating missing data as empty.
 */
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using NativeOdbcConnection = Quest.Toad.NativeOdbc.NativeOdbcConnection;
using System.Collections;
using Quest.Toad.Odbc.Trl;
using Quest.FastData;
using System.Collections.Generic;
using Quest.Toad.Trl;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.ProjectionList
{
	internal sealed class ProjectionListTrl : OdbcCachedTrl, ITrlImages
	{
		public ProjectionListTrl(string trl, IConnection conn)
			: base(TrlStrings.CreateNewStringTrl(typeof(ProjectionListTrl),trl, null, null), conn)
		{
		}

		public override string Description
		{
			get
			{
				return "List of Projections";
			}
		}

		public override TrlCollection GetTrls()
		{
			TrlCollection trls = new TrlCollection();

			FastTable table = (FastTable)Data;
			if (table != null)
			{
				// An empty or missing projection_schema gives the child an empty schema;
				// projection_name is read without a null check.
				foreach (FastRow row in table)
				{
					string schema = string.Empty;
					if ((row["projection_schema"] != null) && ! string.IsNullOrEmpty(row["projection_schema"].ToString()))
					{
						schema = row["projection_schema"].ToString();
					}
					ProjectionTrl projTrl = new ProjectionTrl(Location, row["projection_name"].ToString(), schema, Connection);
               trls.Add(projTrl);
				}
			}

			return trls;
		}

		/// <summary>
		/// One per projection row; 0 when no data has been loaded.
		/// </summary>
		public override int GetTrlCount()
		{
			FastTable table = Data as FastTable;
			return (table == null) ? 0 : table.Rows.Count;
		}

		public override string Name
		{
			get
			{
				return "Projections";
			}
		}

		protected override object GenerateData
		{
			get
			{
				NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Opened);
				try
				{
					return conn.GetProjectionList(Parser.Schema);
				}
				catch(NativeOdbcException exp)
				{
					// Driver errors are rethrown as DatabaseException tied to this connection,
					// keeping the original as inner exception.
					throw new DatabaseException(exp.Message, Connection, exp);
				}
				finally
				{
					Connection.Release(conn);
				}
			}
		}

		#region ITrlImages Members
		
		/// <summary>
		/// Selected and unselected states share the same image.
		/// </summary>
		int ITrlImages.ImageIndex
		{
			get { return 277;}
		}
		
		int ITrlImages.SelectedImageIndex
		{
			get { return 277;}
		}

		int ITrlImages.StateImageIndex
		{
			get { return -1;}
		}
		
		#endregion
	}
}

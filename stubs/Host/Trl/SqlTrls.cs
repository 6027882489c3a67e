// Stand-in for the host program's SQL-backed browser nodes (Quest.Toad.Trl): only what the ODBC plug-in calls.
// The query runs once, on first use of FastTable, through the connection's Adapter.
using System;
using System.Data;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
	public class BaseSqlTrl : BaseTrl
	{
		private readonly object sync = new object();
		private FastTable fastTable;

		public BaseSqlTrl(string trl)
			: this(trl, null)
		{
		}

		public BaseSqlTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
		}

		public event EventHandler Updated;

		public string Statement { get; set; }

		public Sql Sql { get; set; }

		public virtual object[] Parameters { get; set; }

		public FastTable FastTable
		{
			get
			{
				lock (sync)
				{
					if (fastTable == null)
					{
						fastTable = Execute();
						OnQueryDone();
						Updated?.Invoke(this, EventArgs.Empty);
					}
					return fastTable;
				}
			}
		}

		protected virtual void PreExecuteCommand(IDbConnection dbconnection)
		{
		}

		protected virtual ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
		{
			object[] parameters = Parameters ?? new object[0];
			if (Sql != null)
			{
				return Connection.Adapter(connection, Sql, parameters);
			}
			if (!string.IsNullOrEmpty(Statement))
			{
				return Connection.Adapter(connection, Statement, parameters);
			}
			return null;
		}

		protected virtual void OnQueryDone()
		{
		}

		private FastTable Execute()
		{
			FastTable table = new FastTable();
			if (Connection == null)
			{
				return table;
			}
			IDbConnection db = Connection.Db(ConnectionType.Query);
			try
			{
				PreExecuteCommand(db);
				ToadDataAdapter adapter = CreateAdapter(db, null, false);
				if (adapter != null)
				{
					adapter.Fill(table);
				}
			}
			finally
			{
				Connection.Release(db);
			}
			return table;
		}
	}

	public class ShowTrl : BaseSqlTrl, ITrlShowExtended
	{
		public ShowTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
		}

		public ShowTrl(string trl, IConnection conn, CreateShowControlCallback showCallback)
			: base(trl, conn)
		{
			ShowCallback += showCallback;
		}

		public event EventHandler QueryDone;

		public event CreateShowControlCallback ShowCallback;

		public string HelpFile { get; set; }

		public string HelpTopic { get; set; }

		public object Tag { get; set; }

		// The browser shows the node in the control its show callback gives.
		public System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
		{
			return ShowCallback == null ? null : ShowCallback(this, previous);
		}

		protected override void OnQueryDone()
		{
			QueryDone?.Invoke(this, EventArgs.Empty);
		}
	}

	public class ShowListTrl : ShowTrl
	{
		public ShowListTrl(string trl, IConnection conn, CreateShowControlCallback showCallback, CreateTrlCallback createTrlCallback)
			: base(trl, conn, showCallback)
		{
			CreateTrlCallback = createTrlCallback;
		}

		public CreateTrlCallback CreateTrlCallback { get; set; }
	}

	public abstract class FilteredSqlTrl : ShowListTrl, ITrlList
	{
		protected FilteredSqlTrl(string trl, IConnection conn)
			: base(trl, conn, null, null)
		{
		}

		protected abstract ITrl CreateTrl(FastRow row);

		public TrlCollection GetTrls()
		{
			TrlCollection trls = new TrlCollection();
			foreach (FastRow row in FastTable.Rows)
			{
				ITrl trl = CreateTrl(row);
				if (trl != null)
				{
					trls.Add(trl);
				}
			}
			return trls;
		}
	}

	public class DataTabShowTrl : ShowTrl
	{
		public DataTabShowTrl(string trl, IConnection conn, string helpFile, string helpTopic)
			: base(trl, conn)
		{
			HelpFile = helpFile;
			HelpTopic = helpTopic;
			Name = "Data";
		}

		public int ReadRows { get; set; }
	}
}

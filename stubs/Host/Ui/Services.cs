// Stand-in for the host program's action wiring and query builder engine (Quest.Toad.ActionManagement, .QueryBuilder): only what the ODBC plug-in uses.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.ActionManagement
{
	public interface IActionConnection
	{
		IConnection Connection { get; }
	}

	public interface ISimpleExtensible
	{
	}

	public interface IExtendedSimpleExtensible
	{
		Bar Toolbar { get; }
		PopupMenu PopupMenu { get; }
		BarManager BarManager { get; }
	}

	public class SimpleExtensible
	{
		public SimpleExtensible(Control control, IConnection connection)
		{
			Control = control;
			Connection = connection;
		}

		public Control Control { get; private set; }
		public IConnection Connection { get; private set; }
	}

	// Where an action was invoked: the connection and the nodes selected there.
	public class UIInvocationPoint : IActionConnection
	{
		private readonly ITrl[] trls;

		public UIInvocationPoint(IConnection connection, ITrl[] trls)
		{
			Connection = connection;
			this.trls = trls;
		}

		public IConnection Connection { get; private set; }

		public virtual IActionConnection GetConnection()
		{
			return this;
		}

		public virtual ITrl[] GetDataTrls()
		{
			return trls;
		}
	}

	// An action's entry behind a menu or toolbar item; the host keeps one for each item.
	public class UIActionEntry
	{
		private static readonly ConditionalWeakTable<BarItem, UIActionEntry> entries = new ConditionalWeakTable<BarItem, UIActionEntry>();

		public UIActionEntry(BarItem item, UIInvocationPoint invocationPoint)
		{
			UIInvocationPoint = invocationPoint;
			entries.Add(item, this);
		}

		public UIInvocationPoint UIInvocationPoint { get; set; }

		public static UIActionEntry GetUIActionEntry(BarItem item)
		{
			UIActionEntry entry;
			return entries.TryGetValue(item, out entry) ? entry : null;
		}
	}

	public static class ActionsRenderer
	{
		public static IConnection ResolveConnection(ItemClickEventArgs e)
		{
			return Quest.Toad.Util.Global.MainForm.Connection;
		}
	}
}

namespace Quest.Toad.QueryBuilder
{
	public class TableObject
	{
		public string Name { get; set; }
		public object Tag { get; set; }
	}

	public class ToadViewTrl
	{
		public string QuotedName { get; set; }
	}

	[Serializable]
	public class SqlEngine
	{
		public virtual string FormatDateTime(IConnection connection, DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
		}

		public virtual ArrayList AggregateFunctions(IConnection connection, bool stringFunctions)
		{
			return new ArrayList();
		}

		public virtual string AggregateFunctionDisplayToSql(IConnection connection, string function)
		{
			return function;
		}

		public virtual ArrayList ScalarFunctions(IConnection connection)
		{
			return new ArrayList();
		}

		public virtual string BuildTableName(TableObject tableObject, ITrlScheme quotingScheme)
		{
			ITrl trl = tableObject.Tag as ITrl;
			if (quotingScheme != null && trl != null)
			{
				return quotingScheme.GetSqlName(trl.Connection, tableObject.Name);
			}
			return tableObject.Name;
		}

		public bool IncludeSchema(ITrlScheme quotingScheme)
		{
			return true;
		}

		public static string SchemaName(ITrl trl)
		{
			return trl == null || trl.Parser == null ? null : trl.Parser.Schema;
		}
	}
}

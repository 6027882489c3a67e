// Stand-in for the host program's action wiring and query builder engine (Quest.Toad.ActionManagement, .QueryBuilder): only what the ODBC plug-in uses.
using System;
using System.Collections;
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

	public class UIInvocationPoint
	{
		public virtual IActionConnection GetConnection()
		{
			return null;
		}

		public virtual ITrl[] GetDataTrls()
		{
			return new ITrl[0];
		}
	}

	public class UIActionEntry
	{
		public UIInvocationPoint UIInvocationPoint { get; set; }

		public static UIActionEntry GetUIActionEntry(BarItem item)
		{
			return null;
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

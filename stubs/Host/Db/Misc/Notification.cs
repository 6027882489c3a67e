// Stand-in for the host program's notification hub and notification window (Quest.Toad.Notification,
// Quest.Toad.Notification.Form): only what the ODBC plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Notification
{
	public enum ObjectActivity
	{
		None,
		Create,
		Modify,
		Drop,
		Clear
	}

	public class DocumentGroupChangedEventArgs : EventArgs
	{
		public DocumentGroupChangedEventArgs(DocumentGroup.DocumentGroupEnum group)
		{
			Group = group;
		}

		public DocumentGroup.DocumentGroupEnum Group { get; private set; }
	}

	public interface IDocumentGroupEventSink
	{
		void GroupChanged(object sender, DocumentGroupChangedEventArgs args);
	}

	public static class NotificationManager
	{
		private static readonly List<object> subscribers = new List<object>();

		public static void AddSubscriber(object subscriber)
		{
			lock (subscribers)
				subscribers.Add(subscriber);
		}

		public static void RemoveSubscriber(object subscriber)
		{
			lock (subscribers)
				subscribers.Remove(subscriber);
		}

		// Offers the exception to each exception sink, which may replace it; returns what is left.
		public static Exception Exception(object sender, Exception exception)
		{
			var args = new ExceptionEventArgs(exception);
			foreach (object s in Subscribers())
			{
				var sink = s as IExceptionEventSink;
				if (sink != null)
					sink.HandleException(sender, args);
			}
			return args.Exception;
		}

		public static void ADOCommandCancelled(object sender, Connection connection, IDbCommand command)
		{
		}

		public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, string sql)
		{
			DBObjectAlert(sender, trl, activity, sql, null, null, null);
		}

		// Tells the browser's cached nodes of the object, and of the list it is in, that the
		// object was created, dropped or changed.
		public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, string sql, string oldName, string newName, object data)
		{
			if (trl == null)
				return;
			var args = new DBObjectEventArgs();
			foreach (SimpleObjectCache cache in LiveCache.Entries())
			{
				if (cache.Trl == null || !(SameNode(cache.Trl, trl) || ListOf(cache.Trl, trl)))
					continue;
				if (activity == ObjectActivity.Create)
					cache.DBObjectCreateNotification(sender, args);
				else if (activity == ObjectActivity.Drop)
					cache.DBObjectDropNotification(sender, args);
				else
					cache.DBObjectAlterNotification(sender, args);
			}
		}

		private static bool SameNode(ITrl a, ITrl b)
		{
			return a.Location.TrimEnd('/') == b.Location.TrimEnd('/');
		}

		private static bool ListOf(ITrl list, ITrl trl)
		{
			return list.Parser.DatabaseObject == null && list.Parser.Type == trl.Parser.Type
				&& trl.Location.StartsWith(list.Location.TrimEnd('/') + "/", StringComparison.Ordinal);
		}

		private static object[] Subscribers()
		{
			lock (subscribers)
				return subscribers.ToArray();
		}
	}
}

namespace Quest.Toad.Notification.Form
{
	public class NotifyForm : System.Windows.Forms.Form
	{
		public static NotifyForm CreateNotification(object option, ConfirmationButtons buttons)
		{
			return new NotifyForm();
		}

		public bool DontShowAgainEnabled { get; set; }
		public Icon NotificationIcon { get; set; }

		public string Message
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}

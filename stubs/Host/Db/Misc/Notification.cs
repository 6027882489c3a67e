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

		// The main window switched to another document group: every document-group sink is told.
		public static void DocumentGroupChanged(object sender, DocumentGroup.DocumentGroupEnum group)
		{
			var args = new DocumentGroupChangedEventArgs(group);
			foreach (object s in Subscribers())
			{
				var sink = s as IDocumentGroupEventSink;
				if (sink != null)
					sink.GroupChanged(sender, args);
			}
		}

		public static void ADOCommandCancelled(object sender, Connection connection, IDbCommand command)
		{
		}

		// A database object was created, changed or dropped: the live cache lets the caches that hold it go.
		public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, string sql)
		{
			Quest.Toad.Cache.LiveCache.ObjectAlert(sender, trl, activity);
		}

		public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, string sql, string oldName, string newName, object data)
		{
			Quest.Toad.Cache.LiveCache.ObjectAlert(sender, trl, activity);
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

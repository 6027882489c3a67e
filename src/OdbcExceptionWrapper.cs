/*
 * Subscribes to the notification manager on construction and rewrites reported ODBC exceptions as
 * DatabaseException tied to the main form's connection. Init creates an instance that stays
 * subscribed until it is disposed or finalized.
 */
using System;
using System.Reflection;
using System.Data.Odbc;
using System.Data.OleDb;
using Quest.Toad.Notification;
using Quest.Toad.Exceptions;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc {
	public class OdbcExceptionWrapper : IExceptionEventSink, IDisposable {
		public OdbcExceptionWrapper() {
			NotificationManager.AddSubscriber(this);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~OdbcExceptionWrapper() {
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing) {
			NotificationManager.RemoveSubscriber(this);
		}

		public static void Init() {
			new OdbcExceptionWrapper();
		}

		public void HandleException(object sender, ExceptionEventArgs args) {
			OdbcToadConnection conn = global::Quest.Toad.Util.Global.MainForm.Connection as OdbcToadConnection;
			Exception ex = args.Exception;

			// Reflection-invoked calls wrap the real error, so the loop unwraps down to the first
			// non-invocation exception.
			while( ex is TargetInvocationException && null != ex.InnerException ) {
				ex = ex.InnerException;
			}

			OdbcException odbcException = ex as OdbcException;
			if( odbcException != null ) {
				// conn is null when the main form's connection is not ODBC.
				args.Exception = new DatabaseException(odbcException.Message, odbcException.ErrorCode, conn);
			}
		}

		public Type HandledType {
			get { return null; }
		}
	}
}

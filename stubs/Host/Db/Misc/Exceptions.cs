// Stand-in for the host program's exception types and exception sink (Quest.Toad.Exceptions): only
// what the ODBC plug-in uses.
using System;
using System.Drawing;

using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.Exceptions
{
	public class BaseException : Exception
	{
		public BaseException(string message)
			: base(message)
		{
		}

		public BaseException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}

	public class InformationException : BaseException
	{
		public InformationException(Confirmations confirmation, Icon icon, string message)
			: base(message)
		{
			Confirmation = confirmation;
			Icon = icon;
		}

		public InformationException(Icon icon, string message)
			: base(message)
		{
			Icon = icon;
		}

		public InformationException(Icon icon, string message, Exception inner)
			: base(message, inner)
		{
			Icon = icon;
		}

		public Confirmations Confirmation { get; private set; }
		public Icon Icon { get; private set; }
	}

	public class ExceptionEventArgs : EventArgs
	{
		public ExceptionEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; set; }
	}

	public interface IExceptionEventSink
	{
		void HandleException(object sender, ExceptionEventArgs args);
		Type HandledType { get; }
	}
}

// Stand-in for the host program's small utility types (Quest.Toad.Util): only what the ODBC plug-in calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Db;

namespace Quest.Toad.Util
{
	public static class Lock
	{
		public static void Acquire(object sync)
		{
			Monitor.Enter(sync);
		}

		public static void Release(object sync)
		{
			Monitor.Exit(sync);
		}
	}

	public static class DebugLogging
	{
		public static void Debug(string category, string format, params object[] args)
		{
			System.Diagnostics.Debug.WriteLine(category + ": " + string.Format(format, args));
		}

		public static void Error(string category, string format, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(category + " error: " + string.Format(format, args));
		}
	}

	public static class Encryption
	{
		// No encryption scheme is known here: the value is handed back as stored.
		public static string Decrypt(string value)
		{
			return value;
		}
	}

	public static class TextManager
	{
		public static string GetString(Type type, string key, string text)
		{
			return text;
		}
	}

	public class DocumentGroup
	{
		public enum DocumentGroupEnum
		{
			Automate,
			Overview,
			Query,
			Reports,
			Schema,
			Tools
		}
	}

	public enum ImageIndexes
	{
		OraSchema
	}

	public class MainFormApi
	{
		public IConnection Connection { get; set; }

		// The documents open in the main window, each shown as a window of its own until it is closed.
		public List<Control> Documents { get; } = new List<Control>();

		public void AddDocument(Control document)
		{
			Documents.Add(document);
			document.Disposed += delegate { Documents.Remove(document); };
			document.Show();
		}
	}

	// The values last given to bind variables, by name: a statement's variables start with them.
	public class BindVariableStore
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public object Filtered(IDataParameter[] parameters)
		{
			foreach (IDataParameter parameter in parameters)
			{
				object value;
				if (values.TryGetValue(parameter.ParameterName, out value))
					parameter.Value = value;
			}
			return parameters;
		}

		public void Update(object variables)
		{
			foreach (IDataParameter parameter in (IDataParameter[])variables)
				values[parameter.ParameterName] = parameter.Value;
		}
	}
}

namespace Quest.Toad
{
	public enum ImageList
	{
		Database,
		View
	}
}

// Stand-in for the host program's application statics (Quest.Toad.Util.Global): only what the ODBC plug-in calls.
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Quest.Toad.Db;

namespace Quest.Toad.Util
{
	public static class Global
	{
		// The user's folders of the host: the setting ODBC_PLUGIN_HOME, else odbc-plugin under the user's local data.
		private static readonly string root = Environment.GetEnvironmentVariable("ODBC_PLUGIN_HOME")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "odbc-plugin");
		private static System.Windows.Forms.ImageList imageList;

		public static string ApplicationDataDirectory { get; set; } = Path.Combine(root, "data");
		// Where the host and its plug-ins are installed.
		public static string ApplicationDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
		public static string ApplicationLocalData { get; set; } = Path.Combine(root, "local");
		public static string ApplicationTitle { get; set; } = "ODBC plug-in host";
		public static BindVariableStore BindVariables { get; } = new BindVariableStore();
		public static Connection CurrentConnection { get; set; }
		public static MainFormApi MainForm { get; set; } = new MainFormApi();

		public static bool InvokeRequired
		{
			get { return false; }
		}

		public static System.Windows.Forms.ImageList ImageList
		{
			get
			{
				if (imageList == null)
					imageList = new System.Windows.Forms.ImageList();
				return imageList;
			}
		}

		public static string GetString(Type type, string key, params object[] args)
		{
			if (args != null && args.Length > 0)
				return string.Format(key, args);
			return key;
		}

		public static object Invoke(Delegate method, params object[] args)
		{
			return method.DynamicInvoke(args);
		}

		public static bool IsDbTypeStringType(DbType type)
		{
			switch (type)
			{
				case DbType.AnsiString:
				case DbType.AnsiStringFixedLength:
				case DbType.String:
				case DbType.StringFixedLength:
				case DbType.Xml:
					return true;
				default:
					return false;
			}
		}

		public static string EncodedHash(string value)
		{
			using (SHA1 sha = SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? ""));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
					sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}
}

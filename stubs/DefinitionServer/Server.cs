// Stand-in for the definitions server behind the host's links toad://toadodbcclient/ (the list of browser
// definitions on offer) and toad://toadodbcdownload/<id> (one definition): serves the .tsd files of a folder
// over HTTP at the address the host's link resolver maps those links to (WebBrowser.ToadResolver, whose
// setting TOAD_LINK_BASE points it at this machine).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Quest.Toad.WebBrowser;

namespace DefinitionServer
{
	public sealed class Server : IDisposable
	{
		public const string DefinitionContentType = "x-application/toad-scheme-definition";

		private static readonly string[] Attributes = { "Type", "SchemeVersion", "UserType", "Author", "MinimumVersion", "MaximumVersion" };

		private readonly HttpListener listener = new HttpListener();
		private readonly string folder;
		private readonly string contentType;
		private readonly string listPath = new Uri(ToadResolver.ResolveLink("toad://toadodbcclient/")).AbsolutePath;
		private readonly string downloadPath = new Uri(ToadResolver.ResolveLink("toad://toadodbcdownload/")).AbsolutePath;

		public Server(string folder)
			: this(folder, DefinitionContentType)
		{
		}

		/// <summary>
		/// Serves the folder's definitions, a download with the given content type.
		/// </summary>
		public Server(string folder, string contentType)
		{
			this.folder = folder;
			this.contentType = contentType;
			listener.Prefixes.Add(ToadResolver.ResolveLink("toad://"));
			listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				using (HttpListenerResponse response = context.Response)
				{
					string path = context.Request.RawUrl;
					if (path == listPath)
						Send(response, "text/xml", List());
					else if (path.StartsWith(downloadPath) && File.Exists(Definition(path.Substring(downloadPath.Length))))
						Send(response, contentType, File.ReadAllBytes(Definition(path.Substring(downloadPath.Length))));
					else
						response.StatusCode = 404;
				}
			}
		}

		/// <summary>
		/// The file of a definition id: the name of a .tsd file of the folder, without the extension.
		/// </summary>
		private string Definition(string id)
		{
			return Path.Combine(folder, Path.GetFileName(WebUtility.UrlDecode(id)) + ".tsd");
		}

		/// <summary>
		/// /Schemes/Scheme elements: the id and the root attributes of each definition that tell what it is for.
		/// </summary>
		private byte[] List()
		{
			var list = new XmlDocument();
			list.AppendChild(list.CreateElement("Schemes"));
			foreach (string file in Directory.GetFiles(folder, "*.tsd"))
			{
				var definition = new XmlDocument { XmlResolver = null };
				definition.Load(file);
				XmlElement scheme = list.CreateElement("Scheme");
				scheme.SetAttribute("Id", Path.GetFileNameWithoutExtension(file));
				foreach (string name in Attributes)
				{
					if (definition.DocumentElement.HasAttribute(name))
						scheme.SetAttribute(name, definition.DocumentElement.GetAttribute(name));
				}
				list.DocumentElement.AppendChild(scheme);
			}
			return Encoding.UTF8.GetBytes(list.OuterXml);
		}

		private static void Send(HttpListenerResponse response, string type, byte[] body)
		{
			response.ContentType = type;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// DefinitionServer.exe &lt;folder&gt;: serves the folder until it is ended.
		/// </summary>
		private static void Main(string[] args)
		{
			using (new Server(args[0]))
			{
				Console.WriteLine("Serving the browser definitions of " + args[0] + " at " + ToadResolver.ResolveLink("toad://"));
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}

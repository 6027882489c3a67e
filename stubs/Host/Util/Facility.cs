// Stand-in for the host program's facility registry (Quest.Toad.Util.Facility, FacilityFactory): reads the
// registration data that a loaded plug-in ships (an embedded "<assembly>.Facilities.xml") and hands out each
// registered class's static Instance.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace Quest.Toad.Util
{
	public class Facility
	{
		public string Path { get; set; }
		public string Description { get; set; }
		public object Instance { get; set; }
	}

	public static class FacilityFactory
	{
		private static readonly Dictionary<string, Facility> facilities = new Dictionary<string, Facility>();
		private static readonly HashSet<Assembly> registered = new HashSet<Assembly>();

		public static Facility GetFacility(string path)
		{
			Facility facility;
			lock (facilities)
			{
				Register();
				facilities.TryGetValue(path, out facility);
			}
			return facility;
		}

		/// <summary>
		/// The facilities of a group: those whose path without its ":name" qualifiers is the group,
		/// in registration order.
		/// </summary>
		public static Facility[] GetFacilities(string group)
		{
			var result = new List<Facility>();
			lock (facilities)
			{
				Register();
				foreach (Facility facility in facilities.Values)
				{
					if (Regex.Replace(facility.Path, ":[^/]*", "") == group)
						result.Add(facility);
				}
			}
			return result.ToArray();
		}

		private static void Register()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic || !registered.Add(assembly))
					continue;
				string name = assembly.GetName().Name + ".Facilities.xml";
				using (var stream = assembly.GetManifestResourceStream(name))
				{
					if (stream == null)
						continue;
					var doc = new XmlDocument();
					doc.Load(stream);
					foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("Facility"))
					{
						Type type = assembly.GetType(element.GetAttribute("Class"), true);
						// The instance is a static Instance property or field of the class.
						PropertyInfo property = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
						facilities[element.GetAttribute("Path")] = new Facility
						{
							Path = element.GetAttribute("Path"),
							Description = element.GetAttribute("Description"),
							Instance = property != null ? property.GetValue(null, null) : type.GetField("Instance").GetValue(null)
						};
					}
				}
			}
		}
	}
}

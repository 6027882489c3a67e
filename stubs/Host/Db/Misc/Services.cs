// Stand-in for small host services (Quest.Toad.Loading, Security, Processing, Map, SupportBundle,
// VersionControl, StatusTab): only what the ODBC plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Microsoft.Win32;

using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Loading
{
	public interface IAssemblyInit
	{
		InitSteps GetInitializationSteps { get; }
	}

	// The host's plug-in loading: loads the assembly and runs the init steps of every IAssemblyInit class
	// in it (public or not), higher priority first.
	public static class PluginLoader
	{
		private static readonly HashSet<System.Reflection.Assembly> loaded = new HashSet<System.Reflection.Assembly>();

		public static System.Reflection.Assembly Load(string assemblyName)
		{
			var assembly = System.Reflection.Assembly.Load(assemblyName);
			lock (loaded)
			{
				if (!loaded.Add(assembly))
					return assembly;
				var steps = new List<InitStep>();
				foreach (Type type in assembly.GetTypes())
				{
					if (typeof(IAssemblyInit).IsAssignableFrom(type) && !type.IsAbstract)
						steps.AddRange(((IAssemblyInit)Activator.CreateInstance(type, true)).GetInitializationSteps);
				}
				new InitSteps(steps.ToArray()).Run();
			}
			return assembly;
		}
	}

	public enum InitPriority
	{
		HIGH,
		NORMAL,
		LOW
	}

	public class InitStep
	{
		public InitStep(InitPriority priority, Action action)
		{
			Priority = priority;
			Action = action;
		}

		public InitPriority Priority { get; private set; }
		public Action Action { get; private set; }
	}

	public class InitSteps : IEnumerable<InitStep>
	{
		private readonly List<InitStep> steps;

		public InitSteps(params InitStep[] steps)
		{
			this.steps = new List<InitStep>(steps);
		}

		// Runs the steps as the host does at load: higher priority first, in order within a priority.
		public void Run()
		{
			foreach (InitPriority priority in new[] { InitPriority.HIGH, InitPriority.NORMAL, InitPriority.LOW })
				foreach (InitStep step in steps)
					if (step.Priority == priority)
						step.Action();
		}

		public IEnumerator<InitStep> GetEnumerator()
		{
			return steps.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

namespace Quest.Toad.Security
{
	public interface ISecurityProvider
	{
		SecurityClassCollection GetSecurityClasses(string facilityType, IConnection connection);
	}

	public class SecurityClass
	{
		public SecurityClass(string facilityType, string id, string description, string name)
		{
			FacilityType = facilityType;
			Id = id;
			Description = description;
			Name = name;
		}

		public string FacilityType { get; private set; }
		public string Id { get; private set; }
		public string Description { get; private set; }
		public string Name { get; private set; }
	}

	public class SecurityClassCollection : List<SecurityClass>
	{
	}
}

namespace Quest.Toad.Processing
{
	public class Busy : IDisposable
	{
		public void Dispose()
		{
		}
	}
}

namespace Quest.Toad.Map
{
	public static class MapValidation
	{
		static MapValidation()
		{
			ValidFreeware = true;
		}

		// The free edition: what it gates is not offered. Only a test may set otherwise.
		public static bool ValidFreeware { get; set; }

		public static bool IsValidFreeware(IConnection connection)
		{
			return ValidFreeware;
		}
	}
}

namespace Quest.Toad.SupportBundle
{
	public static class SupportBundle
	{
		// Lists the values of the key and of its sub-keys, one "name = value" a line.
		public static string GetRegistryInfo(RegistryKey key)
		{
			var sb = new StringBuilder();
			Append(sb, key);
			return sb.ToString();
		}

		private static void Append(StringBuilder sb, RegistryKey key)
		{
			if (key == null)
				return;
			using (key)
			{
				sb.AppendLine("[" + key.Name + "]");
				foreach (string name in key.GetValueNames())
					sb.AppendLine(name + " = " + key.GetValue(name));
				foreach (string sub in key.GetSubKeyNames())
					Append(sb, key.OpenSubKey(sub));
			}
		}
	}
}

namespace Quest.Toad.VersionControl
{
	public class RepositoryManager
	{
		public static RepositoryManager GetManager(ITrl trl, bool create)
		{
			return null;
		}

		public static bool IsControlled(ITrl trl)
		{
			return false;
		}

		public bool HaveLatestRevision(ITrl trl, string sql)
		{
			return true;
		}
	}
}

namespace Quest.Toad.StatusTab
{
	public class StatusProperty
	{
	}
}

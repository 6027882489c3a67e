// Stand-in for the host program's object cache (Quest.Toad.Cache): only what the ODBC plug-in calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
	public class DBObjectEventArgs : EventArgs
	{
	}

	[Serializable]
	public class SimpleObjectCache
	{
		public class RelationEntry
		{
			public string Name { get; set; }

			public string ReferedFrom { get; set; }

			public StringCollection ReferedFromItems { get; set; } = new StringCollection();

			public string ReferedTo { get; set; }

			public StringCollection ReferedToItems { get; set; } = new StringCollection();
		}

		public SimpleObjectCache(ITrl trl, object data)
		{
			Trl = trl;
			Data = data;
		}

		public ITrl Trl { get; }

		public object Data { get; }

		public bool Invalid { get; private set; }

		public virtual bool InvalidateChilds
		{
			get { return true; }
		}

		public virtual void InvalidateCache(bool update)
		{
			Invalid = true;
			LiveCache.Remove(this);
			if (InvalidateChilds && Trl != null)
			{
				LiveCache.InvalidateUnder(Trl.Location, update);
			}
		}

		public virtual void DropNotification(DBObjectEventArgs args)
		{
			InvalidateCache(true);
		}

		public virtual void DBObjectDropNotification(object sender, DBObjectEventArgs args)
		{
			InvalidateCache(true);
		}

		public virtual void DBObjectCreateNotification(object sender, DBObjectEventArgs args)
		{
			InvalidateCache(true);
		}

		public virtual void DBObjectAlterNotification(object sender, DBObjectEventArgs args)
		{
			InvalidateCache(true);
		}
	}

	public static class LiveCache
	{
		private static readonly List<SimpleObjectCache> entries = new List<SimpleObjectCache>();

		internal static void Register(SimpleObjectCache cache)
		{
			lock (entries)
			{
				entries.Add(cache);
			}
		}

		internal static void Remove(SimpleObjectCache cache)
		{
			lock (entries)
			{
				entries.Remove(cache);
			}
		}

		public static void InvalidateCache(string location, bool update)
		{
			Invalidate(location, update, false);
		}

		internal static void InvalidateUnder(string location, bool update)
		{
			Invalidate(location, update, true);
		}

		// On the object's connection, the object's own cache hears of its drop or change; the lists of its type that
		// hold it (same type, their schema unset or the object's) hear of every activity.
		internal static void ObjectAlert(object sender, ITrl trl, ObjectActivity activity)
		{
			if (trl == null || activity == ObjectActivity.Clear)
			{
				return;
			}
			ITrlParser changed = trl.Parser;
			DBObjectEventArgs args = new DBObjectEventArgs();
			List<SimpleObjectCache> caches;
			lock (entries)
			{
				caches = new List<SimpleObjectCache>(entries);
			}
			foreach (SimpleObjectCache cache in caches)
			{
				ITrlParser held = cache.Trl == null || cache.Trl.Connection != trl.Connection ? null : cache.Trl.Parser;
				if (held == null)
				{
					continue;
				}
				bool own = cache.Trl.Location.TrimEnd('/') == trl.Location.TrimEnd('/');
				bool list = held.DatabaseObject == null && held.BaseTrl == changed.BaseTrl && held.Type == changed.Type
					&& (held.Schema == null || held.Schema == changed.Schema);
				if (own && activity == ObjectActivity.Drop)
				{
					cache.DropNotification(args);
				}
				else if (own && activity == ObjectActivity.Modify)
				{
					cache.DBObjectAlterNotification(sender, args);
				}
				else if (list && activity == ObjectActivity.Create)
				{
					cache.DBObjectCreateNotification(sender, args);
				}
				else if (list && activity == ObjectActivity.Drop)
				{
					cache.DBObjectDropNotification(sender, args);
				}
				else if (list)
				{
					cache.DBObjectAlterNotification(sender, args);
				}
			}
		}

		private static void Invalidate(string location, bool update, bool under)
		{
			if (location == null)
			{
				return;
			}
			string key = location.TrimEnd('/');
			List<SimpleObjectCache> hit = new List<SimpleObjectCache>();
			lock (entries)
			{
				foreach (SimpleObjectCache cache in entries)
				{
					string trl = cache.Trl == null || cache.Trl.Location == null ? null : cache.Trl.Location.TrimEnd('/');
					if (trl != null && (under ? trl.StartsWith(key + "/", StringComparison.Ordinal) : trl == key))
					{
						hit.Add(cache);
					}
				}
				foreach (SimpleObjectCache cache in hit)
				{
					entries.Remove(cache);
				}
			}
			foreach (SimpleObjectCache cache in hit)
			{
				cache.InvalidateCache(update);
			}
		}
	}
}

// Stand-in for the host program's iteration helpers (Quest.Toad.Util.Iterators): only what the ODBC plug-in calls.
using System.Collections;
using System.Collections.Generic;

namespace Quest.Toad.Util.Iterators
{
	public class IterIsolate : IEnumerable
	{
		private readonly ArrayList items = new ArrayList();

		public IterIsolate(IEnumerable source)
		{
			foreach (object item in source)
				items.Add(item);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class IterIsolate<T> : IEnumerable<T>
	{
		private readonly List<T> items;

		public IterIsolate(IEnumerable<T> source)
		{
			items = new List<T>(source);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class IterReverse : IEnumerable
	{
		private readonly ArrayList items = new ArrayList();

		public IterReverse(IEnumerable source)
		{
			foreach (object item in source)
				items.Add(item);
			items.Reverse();
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}

// ObjectListOdbcTrl writes `Iterators.IterIsolate` from inside Quest.Toad.Odbc.*, which binds here.
namespace Quest.Toad.Iterators
{
	public class IterIsolate : Quest.Toad.Util.Iterators.IterIsolate
	{
		public IterIsolate(System.Collections.IEnumerable source)
			: base(source)
		{
		}
	}
}

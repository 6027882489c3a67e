// Stand-in for the host program's browser-tree interfaces (Quest.Toad.Trl): only what the ODBC plug-in calls.
using System.Collections.Generic;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public delegate ITrl CreateTrlCallback(ITrl parent, FastRow row);

	public delegate System.Windows.Forms.Control CreateShowControlCallback(ShowTrl trl, System.Windows.Forms.Control oldControl);

	public interface ITrl
	{
		IConnection Connection { get; }

		string Description { get; }

		string Location { get; }

		string Name { get; }

		ITrl Parent { get; }

		ITrlParser Parser { get; }
	}

	public interface ITrlParser
	{
		string BaseTrl { get; }

		string Type { get; }

		string Schema { get; }

		string DatabaseObject { get; }

		string[] Extra { get; }
	}

	public interface ITrlScheme
	{
		string GetObjectName(ITrl trl, ITrlScheme quotingScheme);

		string GetSqlName(IConnection conn, string name);

		bool NeedsQuoteInSql(IConnection conn, string name);

		string Quote(IConnection conn, string name, bool objectName);

		string Unquote(IConnection conn, string name, bool objectName);
	}

	public interface ITrlList
	{
		TrlCollection GetTrls();
	}

	public interface ITrlListExtended : ITrlList
	{
	}

	public interface ITrlListSource
	{
	}

	public interface ITrlFilter
	{
	}

	public interface ITrlColumn
	{
	}

	public interface ITrlColumnList
	{
		TrlCollection GetColumnTrls();
	}

	public interface ITrlComment
	{
		string Comment { get; }
	}

	public interface ITrlDatatype
	{
		string Datatype { get; }
	}

	public interface ITrlDrop
	{
		string GetDropSql(object options);
		ITrl[] GetDropExtraTrls(object options);
	}

	public interface ITrlDropOption
	{
		object DropOptions { get; }
	}

	public interface ITrlExtraColumnsAvailable
	{
	}

	public interface ITrlHasColumnList
	{
	}

	public interface ITrlImages
	{
		int ImageIndex { get; }

		int SelectedImageIndex { get; }

		int StateImageIndex { get; }
	}

	public interface ITrlRelation
	{
		TrlRelation[] GetReferedBy();

		TrlRelation[] GetReferedTo();
	}

	// A node the browser shows in a control of its own (the previous one may be reused).
	public interface ITrlShowExtended
	{
		System.Windows.Forms.Control Show(System.Windows.Forms.Control previous);
	}

	public interface ITrlSource
	{
		string Source { get; }

		string RecreateSource { get; }
	}

	public interface ITrlType
	{
		bool InSchema { get; }

		string ParentDescription { get; }

		string SubFolder { get; }
	}

	public class TrlCollection : List<ITrl>
	{
	}

	public enum TrlDisplayType
	{
		List,
		ShortNameWithHint
	}

	public abstract class TrlExtraColumn
	{
		protected TrlExtraColumn(string title, string key)
		{
			Title = title;
			Key = key;
		}

		public string Title { get; }

		public string Key { get; }
	}

	public class SimpleExtraColumn : TrlExtraColumn
	{
		public SimpleExtraColumn(string title, string key)
			: this(title, key, false)
		{
		}

		public SimpleExtraColumn(string title, string key, bool hidden)
			: base(title, key)
		{
			Hidden = hidden;
		}

		public bool Hidden { get; }
	}

	public class TrlExtraColumnValue
	{
		public TrlExtraColumnValue(TrlExtraColumn column, object value)
		{
			Column = column;
			Value = value;
		}

		public TrlExtraColumn Column { get; }

		public object Value { get; }
	}

	public class TrlRelation
	{
		public TrlRelation(string name, ITrl referedObject, ITrl[] referedTrls, ITrl referingObject, ITrl[] referingTrls)
		{
			Name = name;
			ReferedObject = referedObject;
			ReferedTrls = referedTrls;
			ReferingObject = referingObject;
			ReferingTrls = referingTrls;
		}

		public string Name { get; }

		public ITrl ReferedObject { get; }

		public ITrl[] ReferedTrls { get; }

		public ITrl ReferingObject { get; }

		public ITrl[] ReferingTrls { get; }
	}
}

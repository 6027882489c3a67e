// Stand-in for the host program's browser-tree node bases (Quest.Toad.Trl): only what the ODBC plug-in calls.
using System.Collections.Generic;
using Quest.Toad.Cache;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public class BaseTrl : ITrl
	{
		private string name;
		private string description;
		private ITrlParser parser;

		public BaseTrl(string trl, IConnection conn)
		{
			Location = trl;
			Connection = conn;
		}

		public BaseTrl(ITrlParser parser, IConnection conn)
			: this(TrlParser.Build(parser), conn)
		{
		}

		public IConnection Connection { get; }

		public string Location { get; }

		public ITrl Parent { get; set; }

		public ITrlParser Parser
		{
			get
			{
				if (parser == null)
				{
					parser = new TrlReadOnlyParser(Location);
				}
				return parser;
			}
		}

		// The last part of the location (an index under its table: the index).
		public virtual string Name
		{
			// The last part of the location that names a node: a part below the owner, else the object, schema or type.
			get { return name ?? (Parser.Extra != null && Parser.Extra.Length > 1 ? Parser.Extra[Parser.Extra.Length - 1] : Parser.DatabaseObject ?? Parser.Schema ?? Parser.Type); }
			set { name = value; }
		}

		public virtual string Description
		{
			get { return description ?? Name; }
			set { description = value; }
		}

		// A node's string form is its location (the plug-in builds child locations from it).
		public override string ToString()
		{
			return Location;
		}
	}

	public abstract class CachedTrl : BaseTrl
	{
		private readonly object sync = new object();
		private SimpleObjectCache cache;
		private object data;
		private bool generated;

		protected CachedTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
		}

		protected CachedTrl(ITrlParser parser, IConnection conn)
			: base(parser, conn)
		{
		}

		public object Data
		{
			get
			{
				lock (sync)
				{
					if (!generated || (cache != null && cache.Invalid))
					{
						data = GenerateData;
						generated = true;
						cache = EncapsulateData(data) as SimpleObjectCache;
						if (cache != null)
						{
							LiveCache.Register(cache);
						}
						OnDataGenerated();
					}
					return data;
				}
			}
		}

		public bool Disposed { get; protected set; }

		protected virtual object GenerateData
		{
			get { return null; }
		}

		protected virtual object EncapsulateData(object data)
		{
			return new SimpleObjectCache(this, data);
		}

		// Called once new data is kept, so that Data gives it.
		protected virtual void OnDataGenerated()
		{
		}
	}

	public abstract class BackgroundCachedTrl : CachedTrl
	{
		protected BackgroundCachedTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
		}

		public event System.EventHandler Updated;

		public bool BackgroundProcessing { get; set; }

		public virtual bool Processing
		{
			get { return false; }
		}

		public virtual bool CanCancel
		{
			get { return false; }
		}

		public virtual int TotalSteps
		{
			get { return -1; }
		}

		public virtual int FinishedSteps
		{
			get { return 0; }
		}

		public virtual void Cancel()
		{
		}

		protected virtual object BackgroundData
		{
			get { return null; }
		}

		protected override object GenerateData
		{
			get { return BackgroundData; }
		}

		// Listeners hear of the data once Data gives it.
		protected override void OnDataGenerated()
		{
			Updated?.Invoke(this, System.EventArgs.Empty);
		}
	}

	public class ObjectTrl : CachedTrl, ITrlList
	{
		private int imageIndex = -1;

		public ObjectTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
		}

		public string CachedComment { get; set; }

		public bool SystemObject { get; set; }

		public virtual int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		public virtual int SelectedImageIndex
		{
			get { return ImageIndex; }
		}

		public virtual int StateImageIndex
		{
			get { return -1; }
		}

		public virtual string SubFolder { get; set; }

		public virtual List<TrlExtraColumnValue> ExtraColumns
		{
			get { return new List<TrlExtraColumnValue>(); }
		}

		public virtual TrlCollection GetTrls()
		{
			return new TrlCollection();
		}
	}
}

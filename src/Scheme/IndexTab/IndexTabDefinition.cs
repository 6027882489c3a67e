/*
 * Definition of the ODBC indexes tab, adding three optional column names (index name, column name
 * and non-unique flag) to the basic tab settings. They are read from same-named XML attributes,
 * written back by SaveDefinition and carried over by the copy constructor that Clone uses.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Odbc.Scheme.BasicTab;

namespace Quest.Toad.Odbc.Scheme.IndexTab {
	internal sealed class IndexTabDefinition : BasicTabDefinition {
		private const string IndexNameColTitle = "IndexNameColumn";
		private const string ColumnNameColTitle = "ColumnNameColumn";
		private const string NonUniqueColTitle = "NonUniqueColumn";

		/// <summary>
		/// Null means the attribute was absent; SaveDefinition skips null values, so a load and
		/// save round trip leaves missing attributes missing.
		/// </summary>
		private string _indexNameColumn = null;
		private string _columnNameColumn = null;
		private string _nonUniqueColumn = null;

		public IndexTabDefinition(IndexTabDefinition copy)
			: base(copy) {
			_indexNameColumn = copy._indexNameColumn;
			_nonUniqueColumn = copy._nonUniqueColumn;
			_columnNameColumn = copy._columnNameColumn;
		}

		public IndexTabDefinition(Facility facility)
			: base(facility) {
		}

		public IndexTabDefinition(Facility facility, XmlElement root)
			: base(facility, root) {
			// A null root leaves all three column names null.
			if (root != null) {
				if (root.HasAttribute(IndexNameColTitle))
					_indexNameColumn = root.GetAttribute(IndexNameColTitle);

				if (root.HasAttribute(NonUniqueColTitle))
					_nonUniqueColumn = root.GetAttribute(NonUniqueColTitle);

				if (root.HasAttribute(ColumnNameColTitle))
					_columnNameColumn = root.GetAttribute(ColumnNameColTitle);
			}
		}

		public string IndexNameColumn {
			get { return _indexNameColumn; }
			set { _indexNameColumn = value; }
		}

		public string ColumnNameColumn {
			get { return _columnNameColumn; }
			set { _columnNameColumn = value; }
		}

		/// <summary>
		/// The connection must be an OdbcToadConnection, or the cast throws. The match is
		/// case-sensitive, so a driver type spelled "vertica" in lower case still gets the tab.
		/// </summary>
		public override bool CanHandle(IConnection connection) {
			// ODBC Indexes not supported by Vertica
			if (((OdbcToadConnection)connection).OdbcDBType.IndexOf("Vertica") >= 0) {
				return false;
			}
			return true;
		}

		public string NonUniqueColumn {
			get { return _nonUniqueColumn; }
			set { _nonUniqueColumn = value; }
		}

		public override void SaveDefinition(XmlElement rootElement) {
			base.SaveDefinition(rootElement);
			if (_indexNameColumn != null)
				rootElement.SetAttribute(IndexNameColTitle, _indexNameColumn);

			if (_nonUniqueColumn != null)
				rootElement.SetAttribute(NonUniqueColTitle, _nonUniqueColumn);

			if (_columnNameColumn != null)
				rootElement.SetAttribute(ColumnNameColTitle, _columnNameColumn);
		}

		public override object Clone() {
			return new IndexTabDefinition(this);
		}
	}
}

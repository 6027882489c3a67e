using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	/// <summary>
	/// The browser-definition editor: edits a connection's SchemeDefinition with its object types,
	/// tabs and SQL overrides.
	/// </summary>
	public sealed class SchemeEditorForm : Form
	{
		/// <summary>
		/// The connection the configuration panels preview on.
		/// </summary>
		public IConnection ValidConnection { get; set; }

		/// <summary>
		/// The object and schema whose names fill the previews' parameters.
		/// </summary>
		public ITrl ExampleObjectTrl { get; set; }

		public string ExampleSchema { get; set; }
	}
}

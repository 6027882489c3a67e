/*
 * Shows a procedure as a browser node whose name comes from the parsed location. Its children are
 * built from the configured tabs of the procedure's type, followed by a source node. The source
 * text comes from a new ProcedureSourceTrl each time Source is read.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme.ProcedureList {
	public sealed class ProcedureTrl : ObjectTrl, ITrlSource, ITrlImages {
		public ProcedureTrl(string trl, string procedureName, string owner, IConnection conn)
			: base(TrlStrings.CreateNewStringTrl(typeof(ProcedureTrl), trl, procedureName, owner), conn) {
		}

		/// <summary>
		/// Children are the supported tabs of the procedure type (its parameters), then the source
		/// node.
		/// </summary>
		public override TrlCollection GetTrls() {
			TrlCollection ret = new TrlCollection();
			TypeTrlDefinition type = ((OdbcToadConnection)Connection).SchemeDefinition.GetType(Parser.Type);

			// A type missing from the scheme definition yields only the source node, and tabs
			// whose CanHandle rejects this connection are skipped.
			if (type != null) {
				foreach (BaseTrlDefinition definition in type.TabTrls) {
					if (definition.CanHandle(Connection)) {
						ret.Add(definition.BaseTrlImplementation.CreateTrl(Connection, Location, definition));
					}
				}
			}
			ret.Add(new ProcedureSourceTrl(this));

			return ret;
		}

		public override string Description {
			get { return "Procedure " + Name; }
		}

		public override string Name {
			get { return Parser.DatabaseObject; }
		}

		public string Source {
			get { return RecreateSource; }
		}

		public string RecreateSource {
			get { return new ProcedureSourceTrl(this).Source; }
		}

		#region Images
		int ITrlImages.ImageIndex {
			get { return 96; }
		}
		int ITrlImages.SelectedImageIndex {
			get { return 96; }
		}
		int ITrlImages.StateImageIndex {
			get { return -1; }
		}
		#endregion
	}
}

/*
 * Tree node for a database projection whose name, type and owner come from its parsed path.
 * Expanding it yields the tab nodes its type allows on this connection, then schema-level type
 * nodes when its type is the schema type, and last a source node. Both source properties build a
 * fresh source node on each read.
 */
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ProjectionList {
	sealed class ProjectionTrl : ObjectTrl, ITrlSource, ITrlImages {
		public ProjectionTrl(string trl, string projectionName, string owner, IConnection conn)
			: base(TrlStrings.CreateNewStringTrl(typeof(ProjectionTrl), trl, projectionName, owner), conn) {
		}

		public override TrlCollection GetTrls() {
			TrlCollection ret = new TrlCollection();
			SchemeDefinition schemeDefinition = ((OdbcToadConnection)Connection).SchemeDefinition;
			TypeTrlDefinition type = schemeDefinition.GetType(Parser.Type);

			foreach (BaseTrlDefinition definition in type.TabTrls) {
				if (definition.CanHandle(Connection)) {
					ret.Add(definition.BaseTrlImplementation.CreateTrl(Connection, Location, definition));
				}
			}
			if (schemeDefinition.SchemaType == type) {
				// The parser starts from this node's path; clearing the object and setting each
				// in-schema type id gives every child a path for that type at this level.
				TrlParser parser = new TrlParser(this);
				parser.DatabaseObject = null;

				foreach (TypeTrlDefinition childDef in schemeDefinition.Types) {
					if (childDef.InSchema) {
						parser.Type = childDef.Id;
						ret.Add(childDef.BaseTrlImplementation.CreateTrl(Connection, parser.Trl, childDef));
					}
				}
			}

			ret.Add(new ProjectionSourceTrl(this));

			return ret;
		}

		public override string Description {
			get { return "Projection " + Name; }
		}

		#region ITrlSchemeDefinition

		public string Owner {
			get {
				// Owner is the first Extra value of the parsed path, or empty when there is none.
				if (Parser.Extra != null && Parser.Extra.Length > 0) {
					return Parser.Extra[0];
				} else {
					return string.Empty;
				}
			}
		}

		public override string Name {
			get { return Parser.DatabaseObject; }
		}

		#endregion

		public string Source {
			get { return RecreateSource; }
		}

		public string RecreateSource {
			get {
				return new ProjectionSourceTrl(this).Source;
			}
		}


		#region Images
		int ITrlImages.ImageIndex {
			get { return 277; }
		}
		int ITrlImages.SelectedImageIndex {
			get { return 277; }
		}
		int ITrlImages.StateImageIndex {
			get { return -1; }
		}
		#endregion

	}
}

/*
 * Represents one object of a type described by an ObjectListDefinition from the connection's
 * scheme, and builds its child nodes from that definition. The constructor sets Name and
 * Description from the parsed location and the definition's InSchema flag. Source, RecreateSource,
 * GetColumnTrls and the relation getters each create a child TRL at Location plus "/" plus the
 * matching tab's Id. They forward the call to that child, and return null or an empty result when
 * the tab is missing or the child is of another kind. GetTrls adds the tab children and, for the
 * schema type, a list node for each in-schema type.
 */
using System;
using System.Text;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using statPro = Quest.Toad.StatusTab.StatusProperty;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.ObjectList {
	public class ObjectOdbcTrl : ObjectTrl, ITrlComment, ICloneable, ITrlColumnList, ITrlSource, ITrlRelation, ITrlSchemeDefinition {
		private readonly ObjectListDefinition definition;
		public BaseTrlDefinition Definition { get { return definition; } }

		public ObjectOdbcTrl(ObjectListDefinition definition, string trl, IConnection conn)
			: base(trl, conn) {
			this.definition = definition;

			ImageIndex = definition.ImageIndex;

			// With the default formats, schema S, owner O and object T give Name "O.T" and a
			// Description ending "S.O.T". Without an owner, Name is just the object.
			if (definition.InSchema) {
				if (Parser.Extra != null && Parser.Extra.Length > 0 && !string.IsNullOrEmpty(Parser.Extra[0])) {
					Description = Global.GetString(typeof(ObjectOdbcTrl), "{0} {1}.{3}.{2}", definition.ObjectDescription, Parser.Schema, Parser.DatabaseObject, Parser.Extra[0]);
					Name = Global.GetString(typeof(ObjectOdbcTrl), "{1}.{0}", Parser.DatabaseObject, Parser.Extra[0]);
				} else {
					Name = Parser.DatabaseObject;
					Description = Global.GetString(typeof(ObjectOdbcTrl), "{0} {1}.{2}", definition.ObjectDescription, Parser.Schema, Parser.DatabaseObject);
				}
			} else {
				// Objects outside a schema are named schema first, so S and T give "S.T". With no
				// object, the schema alone is the name.
				if (!string.IsNullOrEmpty(Parser.DatabaseObject)) {
					Description = Global.GetString(typeof(ObjectOdbcTrl), "{0} {2}.{1}", definition.ObjectDescription, Parser.DatabaseObject, Parser.Schema);
					Name = Global.GetString(typeof(ObjectOdbcTrl), "{1}.{0}", Parser.Schema, Parser.DatabaseObject);
				} else {
					Name = Parser.Schema;
					Description = Global.GetString(typeof(ObjectOdbcTrl), "{0} {1}", definition.ObjectDescription, Parser.Schema);
				}
			}
		}

		public string Comment {
			get {
				return CachedComment;
			}
		}

		public virtual string Source {
			get {
				if (definition.SourceTab != null) {
					ITrlSource trl = definition.SourceTab.BaseTrlImplementation.CreateTrl(Connection, Location + '/' + definition.SourceTab.Id, definition.SourceTab) as ITrlSource;
					if (trl != null) {
						return trl.Source;
					}
				}
				return null;
			}
		}

		public virtual string RecreateSource {
			get {
				if (definition.SourceTab != null) {
					ITrlSource trl = definition.SourceTab.BaseTrlImplementation.CreateTrl(Connection, Location + '/' + definition.SourceTab.Id, definition.SourceTab) as ITrlSource;
					if (trl != null) {
						return trl.RecreateSource;
					}
				}
				return null;
			}
		}

		public override TrlCollection GetTrls() {
			TrlCollection trls = new TrlCollection();
			foreach (BaseTrlDefinition def in definition.TabTrls) {
				// Only tab definitions whose CanHandle accepts this connection become children.
				if (def.CanHandle(Connection)) {
					trls.Add(def.BaseTrlImplementation.CreateTrl(Connection, Location + '/' + def.Id, def));
				}
			}

			{
			 SchemeDefinition scheme = ((OdbcToadConnection)Connection).SchemeDefinition;
			 // When this object is the scheme's schema type, its location is reused with the
			 // object cleared and the type swapped, to add a list child for every in-schema type.
			 if (scheme.SchemaType == definition) {
			  TrlParser parser = new TrlParser(this);
			  parser.DatabaseObject = null;
			  foreach (TypeTrlDefinition def in scheme.Types) {
			   if (def.InSchema) {
			    parser.Type = def.Id;
			    trls.Add(def.BaseTrlImplementation.CreateTrl(Connection, parser.Trl, def));
			   }
			  }
			 }
			 return trls;
			}
		}

		public virtual object Clone() {
			// Rebuilds from the same definition, location and connection, so the copy re-parses
			// Location.
			return new ObjectOdbcTrl(definition, Location, Connection);
		}

		public TrlCollection GetColumnTrls() {
			if (definition.ColumnTab != null) {
				ITrlList trl = definition.ColumnTab.BaseTrlImplementation.CreateTrl(Connection, Location + '/' + definition.ColumnTab.Id, definition.ColumnTab) as ITrlList;
				if (trl != null) {
					return trl.GetTrls();
				}
			}
			return new TrlCollection();
		}

		public TrlRelation[] GetReferedTo() {
			if (definition.RelationTab != null) {
				ITrlRelation trl = definition.RelationTab.BaseTrlImplementation.CreateTrl(Connection, Location + '/' + definition.RelationTab.Id, definition.RelationTab) as ITrlRelation;
				if (trl != null) {
					return trl.GetReferedTo();
				}
			}
			return new TrlRelation[0];
		}

		public TrlRelation[] GetReferedBy() {
			if (definition.RelationTab != null) {
				ITrlRelation trl = definition.RelationTab.BaseTrlImplementation.CreateTrl(Connection, Location + '/' + definition.RelationTab.Id, definition.RelationTab) as ITrlRelation;
				if (trl != null) {
					return trl.GetReferedBy();
				}
			}
			return new TrlRelation[0];
		}
	}
}

/*
 * Holds the settings of a script tab: a DataDefinition, the source column and whether new lines
 * are added. Settings are read from an XML element, written back by SaveDefinition and duplicated
 * by the copy constructor used by Clone. CanHandle accepts a connection only when the
 * DataDefinition has a version for it.
 */
using System.Xml;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme.ScriptTab {
	public sealed class ScriptTabDefinition : BaseTrlDefinition {

		public DataDefinition Definition {
			get {
				return definition;
			}
			set {
				definition = value;
			}
		}
		private DataDefinition definition;

		public string SourceColumn {
			get {
				return sourceColumn;
			}
			set {
				sourceColumn = value;
			}
		}
		private string sourceColumn;

		public bool AddNewLines {
			get {
				return addNewLines;
			}
			set {
				addNewLines = value;
			}
		}
		/// <summary>
		/// Defaults to true; only false is saved, so a missing attribute on load means true.
		/// </summary>
		private bool addNewLines = true;

		public ScriptTabDefinition(Facility facility) 
			: base(facility) {
			definition = new DataDefinition();
		}

		public ScriptTabDefinition(Facility facility, XmlElement root) 
			: base(facility, root) {
			// The DataDefinition is built from the same root element before this class reads its
			// own attributes.
			definition = new DataDefinition(root);

			if (root != null) {
				if (root.HasAttribute("SourceColumn")) {
					sourceColumn = root.GetAttribute("SourceColumn");
				}

				if (root.HasAttribute("AddNewLine")) {
					// The attribute's text is turned into a bool through
					// SchemeDefinition.GetBooleanValue.
					addNewLines = SchemeDefinition.GetBooleanValue(root.GetAttribute("AddNewLine"));
				}
			}
		}

		public ScriptTabDefinition(ScriptTabDefinition copy)
			: base(copy) {
			// A new DataDefinition is built from the copy's, rather than the same reference being
			// assigned.
			definition = new DataDefinition(copy.definition);
			sourceColumn = copy.sourceColumn;
			addNewLines = copy.addNewLines;
		}

		public override void SaveDefinition(XmlElement rootElement) {
			base.SaveDefinition(rootElement);
			definition.Save(rootElement);

			if (sourceColumn != null) {
				rootElement.SetAttribute("SourceColumn", sourceColumn);
			}

			// Written as "No" only when false, matching the default of true used when the
			// attribute is absent.
			if (!addNewLines) {
				rootElement.SetAttribute("AddNewLine", "No");
			}
		}
		
		public override bool CanHandle(IConnection connection) {
			// False when no version of the data definition applies to this connection.
			return definition.GetVersion(connection) != null;
		}

		public override object Clone() {
			return new ScriptTabDefinition(this);
		}
	}
}

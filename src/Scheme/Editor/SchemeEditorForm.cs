/*
 * Edits are made on a clone of the connection's definition; the connection's own applied
 * definition is only read, for the example objects, until OK assigns the clone. Every tree node
 * carries its definition in Tag: the first node holds the SchemeDefinition and is edited through
 * the data control that ShowScheme fills and SaveScheme reads back, while type and tab nodes get
 * their implementation's configuration control. Moving to another node first calls CommitControl,
 * so the edits in the control that is leaving are read into the clone before it is disposed. The
 * example schema list is filled once, and the example object list is refilled whenever the shown
 * node or the schema changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Odbc.Scheme.ObjectList;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	/// <summary>
	/// The browser-definition editor: edits a copy of a connection's SchemeDefinition with its object
	/// types, tabs and SQL overrides. The tree on the left lists the definition's own settings and the
	/// types with their tabs; the selected one is edited on the right by its implementation's
	/// configuration control. OK saves the copy as the type's .tsd file and applies it.
	/// </summary>
	public sealed class SchemeEditorForm : Form
	{
		/// <summary>
		/// The clone that every add, remove and SaveScheme writes into.
		/// </summary>
		private readonly SchemeDefinition definition;
		private readonly LeftListControl leftList = new LeftListControl();
		private readonly Panel configPanel = new Panel();
		private readonly SchemeDataControl dataControl = new SchemeDataControl();
		/// <summary>
		/// The definition's own node, compared by reference in ShowNode and
		/// removeTypeItem_ItemClick because its Tag is not a BaseTrlDefinition.
		/// </summary>
		private readonly TreeListNode schemeNode;
		/// <summary>
		/// The control now in configPanel for a type or tab node; null while the definition's node
		/// is shown or when the implementation gives none.
		/// </summary>
		private SchemeConfigControl configControl;
		/// <summary>
		/// The node whose editor is shown: CommitControl writes its name back into it, and
		/// FillObjects takes its type from it.
		/// </summary>
		private TreeListNode shownNode;

		public SchemeEditorForm(IConnection connection)
		{
			ValidConnection = connection;
			// The cast throws for an IConnection that is not an OdbcToadConnection.
			definition = (SchemeDefinition)((OdbcToadConnection)connection).SchemeDefinition.Clone();

			Text = Global.GetString(typeof(SchemeEditorForm), "Browser definition for {0}", definition.Type);
			ClientSize = new Size(1000, 700);
			StartPosition = FormStartPosition.CenterScreen;

			FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = 36;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			SimpleButton cancelButton = new SimpleButton();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = Global.GetString(typeof(SchemeEditorForm), "Cancel");
			cancelButton.DialogResult = DialogResult.Cancel;
			SimpleButton okButton = new SimpleButton();
			okButton.Name = "okButton";
			okButton.Text = Global.GetString(typeof(SchemeEditorForm), "OK");
			okButton.Click += okButton_Click;
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);
			CancelButton = cancelButton;

			leftList.Dock = DockStyle.Left;
			Splitter splitter = new Splitter();
			splitter.Dock = DockStyle.Left;
			configPanel.Name = "configPanel";
			configPanel.Dock = DockStyle.Fill;
			dataControl.Dock = DockStyle.Fill;
			// WinForms docks the last added control first, so the button panel takes the bottom,
			// the list and splitter take the left, and configPanel fills what is left.
			Controls.Add(configPanel);
			Controls.Add(splitter);
			Controls.Add(leftList);
			Controls.Add(buttonPanel);

			// The event handlers are attached only after FillSchemas has set the schema, so that
			// assignment does not run FillObjects before any node is shown.
			ShowScheme();
			schemeNode = FillTree();
			FillSchemas();

			leftList.TreeList.FocusedNodeChanged += delegate(object sender, FocusedNodeChangedEventArgs e) { ShowNode(e.Node); };
			leftList.SchemaItem.EditValueChanged += delegate { FillObjects(); };
			leftList.AddTypeItem.ItemClick += addTypeItem_ItemClick;
			leftList.RemoveTypeItem.ItemClick += removeTypeItem_ItemClick;
			leftList.AddTabItem.ItemClick += addTabItem_ItemClick;
			leftList.RemoveTabItem.ItemClick += removeTabItem_ItemClick;
			leftList.TreeList.FocusedNode = schemeNode;
		}

		/// <summary>
		/// The connection the configuration panels preview on.
		/// </summary>
		public IConnection ValidConnection { get; private set; }

		/// <summary>
		/// The object and schema whose names fill the previews' parameters: those picked on the
		/// example bar.
		/// </summary>
		public ITrl ExampleObjectTrl
		{
			// Null when nothing is picked or when the value is not an ITrl.
			get { return leftList.ObjectItem.EditValue as ITrl; }
		}

		public string ExampleSchema
		{
			get { return leftList.SchemaItem.EditValue as string; }
		}

		#region Tree

		/// <summary>
		/// Lists the definition's own node, then each type with its tabs; returns the first.
		/// </summary>
		private TreeListNode FillTree()
		{
			TreeListNode definitionNode = leftList.TreeList.AppendNode(new object[] { Global.GetString(typeof(SchemeEditorForm), "Definition") }, null);
			definitionNode.Tag = definition;
			foreach (TypeTrlDefinition type in definition.Types)
			{
				TreeListNode typeNode = AddNode(type, null);
				foreach (BaseTrlDefinition tab in type.TabTrls)
					AddNode(tab, typeNode);
			}
			leftList.TreeList.ExpandAll();
			return definitionNode;
		}

		private TreeListNode AddNode(BaseTrlDefinition trlDefinition, TreeListNode parent)
		{
			TreeListNode node = leftList.TreeList.AppendNode(new object[] { trlDefinition.Name }, parent);
			node.Tag = trlDefinition;
			return node;
		}

		/// <summary>
		/// The type of a type's or a tab's node; null for the definition's own node.
		/// </summary>
		private static TypeTrlDefinition NodeType(TreeListNode node)
		{
			if (node == null)
				return null;
			// A tab's node is a child of its type's node, so its parent's Tag is the type. For
			// example, a tab node under a type node yields that type, and the type node yields its
			// own Tag.
			return (node.ParentNode != null ? node.ParentNode.Tag : node.Tag) as TypeTrlDefinition;
		}

		/// <summary>
		/// Shows the node's editor: the definition's settings and SQL overrides, or the configuration
		/// control of the type's or tab's implementation, bound to its definition.
		/// </summary>
		private void ShowNode(TreeListNode node)
		{
			// This must run before the control is disposed below, or the edits made in it are
			// lost.
			CommitControl();
			configPanel.Controls.Clear();
			if (configControl != null)
			{
				configControl.Dispose();
				configControl = null;
			}
			// Set before FillObjects so that the example list follows the newly shown node.
			shownNode = node;
			FillObjects();
			if (node == null)
				return;
			if (node == schemeNode)
			{
				configPanel.Controls.Add(dataControl);
				return;
			}
			BaseTrlDefinition trlDefinition = (BaseTrlDefinition)node.Tag;
			configControl = trlDefinition.BaseTrlImplementation.ConfigurationControl();
			// Some implementations have no settings to edit.
			if (configControl == null)
				return;
			configControl.Dock = DockStyle.Fill;
			// The control finds this form through its parents when the definition is set.
			configPanel.Controls.Add(configControl);
			configControl.Definition = trlDefinition;
		}

		/// <summary>
		/// Reading the control's definition writes its edits into the definition.
		/// </summary>
		private void CommitControl()
		{
			// A node that was deleted from the tree has no TreeView, so no name is written back
			// into it.
			if (configControl == null || shownNode == null || shownNode.TreeView == null)
				return;
			BaseTrlDefinition trlDefinition = configControl.Definition;
			// Column 0 shows the name, so a rename made in the control appears in the tree.
			shownNode[0] = trlDefinition.Name;
		}

		#endregion

		#region Types and tabs

		/// <summary>
		/// Asks which of the facilities to use; null when the question is not confirmed.
		/// </summary>
		private static Facility PickFacility(Facility[] facilities, string question)
		{
			// Items are added in the array's order, so SelectedIndex indexes straight back into
			// facilities.
			ComboBoxEdit comboBox = new ComboBoxEdit();
			comboBox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			foreach (Facility facility in facilities)
				comboBox.Properties.Items.Add(facility.Description);
			// With no facilities, nothing is asked, and a SelectedIndex of 0 would have nothing to
			// select.
			if (facilities.Length == 0)
				return null;
			comboBox.SelectedIndex = 0;
			if (ConfirmationForm.Show(Confirmations.Question, ConfirmationButtons.OkCancel, SystemIcons.Question, Global.ApplicationTitle,
				Global.GetString(typeof(SchemeEditorForm), question), null, comboBox) != DialogResult.OK)
				return null;
			return facilities[comboBox.SelectedIndex];
		}

		private static BaseTrlDefinition NewDefinition(Facility facility)
		{
			// A new type or tab takes the facility's description as both its name and its
			// description.
			BaseTrlDefinition trlDefinition = ((BaseTrlImplementation)facility.Instance).CreateDefinition(facility, null);
			trlDefinition.Name = facility.Description;
			trlDefinition.Description = facility.Description;
			return trlDefinition;
		}

		private void addTypeItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			Facility facility = PickFacility(BaseTrlImplementation.ObjectListFacilities(), "Select the kind of object type to add:");
			if (facility == null)
				return;
			TypeTrlDefinition type = (TypeTrlDefinition)NewDefinition(facility);
			definition.Types.Add(type);
			// The same update OK runs before saving; it runs here too so the new type is current
			// while it is being edited.
			definition.UpdateTypes();
			// The node goes at the end of the root level, matching Types.Add, and focusing it
			// shows its editor.
			leftList.TreeList.FocusedNode = AddNode(type, null);
		}

		private void removeTypeItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			TreeListNode node = leftList.TreeList.FocusedNode;
			// Only a type's node qualifies: the definition's node and tab nodes, which have a
			// parent, are ignored.
			if (node == null || node == schemeNode || node.ParentNode != null)
				return;
			definition.Types.Remove((TypeTrlDefinition)node.Tag);
			definition.UpdateTypes();
			leftList.TreeList.DeleteNode(node);
		}

		private void addTabItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			TreeListNode node = leftList.TreeList.FocusedNode;
			TypeTrlDefinition type = NodeType(node);
			if (type == null)
				return;
			Facility facility = PickFacility(BaseTrlImplementation.TabTypeFacilities(), "Select the kind of tab to add:");
			if (facility == null)
				return;
			BaseTrlDefinition tab = NewDefinition(facility);
			type.TabTrls.Add(tab);
			type.UpdateTypes();
			// From a tab's node the new tab goes under that tab's type. For example, with tab T
			// focused under type A, the new node is appended under A.
			leftList.TreeList.FocusedNode = AddNode(tab, node.ParentNode ?? node);
		}

		private void removeTabItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			TreeListNode node = leftList.TreeList.FocusedNode;
			TypeTrlDefinition type = NodeType(node);
			// Only a tab's node, one with a parent, can be removed here.
			if (type == null || node.ParentNode == null)
				return;
			BaseTrlDefinition tab = (BaseTrlDefinition)node.Tag;
			type.TabTrls.Remove(tab);
			type.UpdateTypes();
			// A list's tab settings name tabs by id, which a removed tab no longer has.
			ObjectListDefinition list = type as ObjectListDefinition;
			if (list != null)
			{
				if (list.ColumnTab == tab)
					list.ColumnTab = null;
				if (list.RelationTab == tab)
					list.RelationTab = null;
				if (list.SourceTab == tab)
					list.SourceTab = null;
			}
			leftList.TreeList.DeleteNode(node);
		}

		#endregion

		#region Example data

		private void FillSchemas()
		{
			leftList.RepositoryDatabase.Items.Clear();
			// The connection's SchemaTrl is cast to ITrlList to list the schema names.
			foreach (ITrl schema in ((ITrlList)ValidConnection.SchemaTrl).GetTrls())
				leftList.RepositoryDatabase.Items.Add(schema.Name);
			string defaultSchema = ((OdbcToadConnection)ValidConnection).DefaultSchema;
			// The default schema is picked if it is listed, otherwise the first one, and otherwise
			// nothing is picked and ExampleSchema stays null.
			if (leftList.RepositoryDatabase.Items.Contains(defaultSchema))
				leftList.SchemaItem.EditValue = defaultSchema;
			else if (leftList.RepositoryDatabase.Items.Count > 0)
				leftList.SchemaItem.EditValue = leftList.RepositoryDatabase.Items[0];
		}

		/// <summary>
		/// The example objects are those of the shown node's type in the example schema, listed
		/// through the type as the connection has it applied.
		/// </summary>
		private void FillObjects()
		{
			leftList.RepositoryObject.Items.Clear();
			object example = null;
			TypeTrlDefinition type = NodeType(shownNode);
			// The type is looked up by Id in the connection's applied definition, not in the
			// clone, so a type without an Id, or one the applied definition lacks, gets no example
			// objects.
			TypeTrlDefinition applied = type == null || type.Id == null ? null : ((OdbcToadConnection)ValidConnection).SchemeDefinition.GetType(type.Id);
			if (applied != null && applied.CanHandle(ValidConnection))
			{
				// The list path is the connection's TypeTrlPath followed by the type's Id and, for
				// a type in a schema, "/" and the encoded schema name.
				string path = ValidConnection.TypeTrlPath + applied.Id;
				if (applied.InSchema && ExampleSchema != null)
					path += "/" + TrlParser.Encode(ExampleSchema);
				ITrlList list = applied.BaseTrlImplementation.CreateTrl(ValidConnection, path, applied) as ITrlList;
				if (list != null)
				{
					foreach (ITrl trl in list.GetTrls())
					{
						leftList.RepositoryObject.Items.Add(trl);
						// The first listed object becomes the example; with no objects listed,
						// ObjectItem is set to null.
						if (example == null)
							example = trl;
					}
				}
			}
			leftList.ObjectItem.EditValue = example;
		}

		#endregion

		#region The definition's own settings

		private static string VersionText(DatabaseVersion version)
		{
			return version != null ? version.ToString() : string.Empty;
		}

		private static DatabaseVersion TextVersion(string text)
		{
			// Blank or whitespace-only text means no version. Otherwise the text is trimmed, so "
			// 3.1 " becomes the DatabaseVersion of "3.1".
			return string.IsNullOrEmpty(text) || text.Trim().Length == 0 ? null : new DatabaseVersion(text.Trim());
		}

		private void ShowScheme()
		{
			dataControl.TypeEdit.Text = definition.Type;
			dataControl.VersionEdit.Text = VersionText(definition.SchemeVersion);
			dataControl.MinimumVersionEdit.Text = VersionText(definition.MinimumVersion);
			dataControl.MaximumVersionEdit.Text = VersionText(definition.MaximumVersion);
			dataControl.AuthorEdit.Text = definition.Author;
			dataControl.LocaleEdit.Text = definition.Locale;
			// The combo's index is the enum's value; SaveScheme casts it back and skips the -1 of
			// no selection.
			dataControl.UserTypeEdit.SelectedIndex = (int)definition.UserType;
			dataControl.StartQuoteEdit.Text = definition.StartQuote;
			dataControl.EndQuoteEdit.Text = definition.EndQuote;
			dataControl.ParameterMarkerEdit.Text = definition.ParameterMarker;
			dataControl.StatementTerminatorEdit.Text = definition.StatementTerminator;
			dataControl.BatchTerminatorEdit.Text = definition.BatchTerminator;
			dataControl.UsesOwnerEdit.Checked = definition.UsesOwner;

			List<DataDefinitionItem> items = new List<DataDefinitionItem>();
			foreach (KeyValuePair<string, DataDefinition> entry in definition.SqlDictionary)
			{
				Sql sql = Sql.Get(entry.Key);
				// When Sql.Get finds no description, the key itself is shown.
				items.Add(new DataDefinitionItem(entry.Value, entry.Key, sql != null ? sql.Description : entry.Key));
			}
			dataControl.DefinitionControl.Connection = ValidConnection;
			dataControl.DefinitionControl.DataDefinitions = items;
		}

		private void SaveScheme()
		{
			definition.Type = dataControl.TypeEdit.Text;
			definition.SchemeVersion = TextVersion(dataControl.VersionEdit.Text);
			definition.MinimumVersion = TextVersion(dataControl.MinimumVersionEdit.Text);
			definition.MaximumVersion = TextVersion(dataControl.MaximumVersionEdit.Text);
			// An empty author is stored as null, while the other texts are stored as typed, empty
			// ones included.
			definition.Author = dataControl.AuthorEdit.Text.Length == 0 ? null : dataControl.AuthorEdit.Text;
			definition.Locale = dataControl.LocaleEdit.Text;
			if (dataControl.UserTypeEdit.SelectedIndex >= 0)
				definition.UserType = (SchemeUserType)dataControl.UserTypeEdit.SelectedIndex;
			definition.StartQuote = dataControl.StartQuoteEdit.Text;
			definition.EndQuote = dataControl.EndQuoteEdit.Text;
			definition.ParameterMarker = dataControl.ParameterMarkerEdit.Text;
			definition.StatementTerminator = dataControl.StatementTerminatorEdit.Text;
			definition.BatchTerminator = dataControl.BatchTerminatorEdit.Text;
			definition.UsesOwner = dataControl.UsesOwnerEdit.Checked;

			// The dictionary is rebuilt from the control's list, so entries that were removed in
			// the control are dropped.
			definition.SqlDictionary.Clear();
			foreach (DataDefinitionItem item in dataControl.DefinitionControl.DataDefinitions)
				definition.SqlDictionary[item.Id] = item.Definition;
		}

		#endregion

		/// <summary>
		/// Takes the edits, renews the ids that follow the names, saves the definition as the type's
		/// .tsd file and applies it.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			// Order matters: the open control's edits and then the definition's own settings go
			// into the clone before the types are updated, saved to the file and assigned to the
			// connection.
			CommitControl();
			SaveScheme();
			foreach (TypeTrlDefinition type in definition.Types)
				type.UpdateTypes();
			definition.UpdateTypes();
			definition.SaveDefinition();
			definition.AssignDefinition();
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}

/*
 * Describes how an object-list node gets and reads its rows. It records which data definition runs
 * the query, which result columns hold name, owner, comment and system flag, and which of its tabs
 * show columns, relations and source. Values come from XML attributes, from a copy, or stay null.
 * SaveDefinition writes back only the set ones, so saving and reloading keeps them. Tab references
 * are resolved by id through GetTab of the base TypeTrlDefinition. CanHandle asks the data
 * definition for a version matching the connection. SetSystemObject turns a raw column value into
 * ObjectTrl.SystemObject.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Odbc;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ObjectList {
    public sealed class ObjectListDefinition : TypeTrlDefinition {
        /// <summary>
        /// Every constructor sets this, so it is never null unless Definition is later set to null.
        /// </summary>
        private DataDefinition definition;
        /// <summary>
        /// Yields null when the implementation is not an ObjectListImplementation.
        /// </summary>
        public ObjectListImplementation ListImplementation {
            get {
                return BaseTrlImplementation as ObjectListImplementation;
            }
        }
        string objectDescription;
        /// <summary>
        /// Falls back to Description while no explicit value is stored; setting null restores the
        /// fallback.
        /// </summary>
        public string ObjectDescription {
            get {
                if (objectDescription != null)
                    return objectDescription;
                else
                    return Description;
            }
            set {
                objectDescription = value;
            }
        }
        public DataDefinition Definition {
            get {
                return definition;
            }
            set {
                definition = value;
            }
        }

        /// <summary>
        /// The tab references stay null when the XML or the copied definition names none, and then
        /// they are left out on save.
        /// </summary>
        private BaseTrlDefinition sourceTab;

        public BaseTrlDefinition SourceTab {
            get {
                return sourceTab;
            }
            set {
                sourceTab = value;
            }
        }


        private BaseTrlDefinition columnTab;

        public BaseTrlDefinition ColumnTab {
            get {
                return columnTab;
            }
            set {
                columnTab = value;
            }
        }
        private BaseTrlDefinition relationTab;

        public BaseTrlDefinition RelationTab {
            get {
                return relationTab;
            }
            set {
                relationTab = value;
            }
        }
        /// <summary>
        /// Column names of the list's result set; null when not configured.
        /// </summary>
        string commentColumn;

        public string CommentColumn {
            get {
                return commentColumn;
            }
            set {
                commentColumn = value;
            }
        }
        string systemObjectColumn;

        public string SystemObjectColumn {
            get {
                return systemObjectColumn;
            }
            set {
                systemObjectColumn = value;
            }
        }
        string nameColumn;

        public string NameColumn {
            get {
                return nameColumn;
            }
            set {
                nameColumn = value;
            }
        }
        string ownerColumn;

        public string OwnerColumn {
            get {
                return ownerColumn;
            }
            set {
                ownerColumn = value;
            }
        }

        public ObjectListDefinition(Facility facility) : base(facility) {
            definition = new DataDefinition();
        }

        /// <summary>
        /// The base constructor has already loaded the Tab children and built the id map, so GetTab
        /// can resolve the ids named by these attributes. An id with no matching tab throws
        /// KeyNotFoundException.
        /// </summary>
        public ObjectListDefinition(Facility facility, XmlElement root) : base(facility, root) {
            definition = new DataDefinition(root);
            if (root != null) {
                if (root.HasAttribute("ColumnTab")) {
                    columnTab = GetTab(root.GetAttribute("ColumnTab"));
                }
                if (root.HasAttribute("RelationTab")) {
                    relationTab = GetTab(root.GetAttribute("RelationTab"));
                }
                if (root.HasAttribute("SourceTab")) {
                    sourceTab = GetTab(root.GetAttribute("SourceTab"));
                }
                if (root.HasAttribute("NameColumn")) {
                    nameColumn = root.GetAttribute("NameColumn");
                }
                if (root.HasAttribute("OwnerColumn")) {
                    ownerColumn = root.GetAttribute("OwnerColumn");
                }
                if (root.HasAttribute("SystemObjectColumn")) {
                    systemObjectColumn = root.GetAttribute("SystemObjectColumn");
                }
                if (root.HasAttribute("CommentColumn")) {
                    commentColumn = root.GetAttribute("CommentColumn");
                }
                if (root.HasAttribute("ObjectDescription")) {
                    objectDescription = root.GetAttribute("ObjectDescription");
                }
            }
        }

        /// <summary>
        /// The base copy constructor clones the tabs and rebuilds the id map. Looking tabs up by
        /// the source's ids therefore points the copy at tabs in its own list, not at the source's
        /// objects.
        /// </summary>
        public ObjectListDefinition(ObjectListDefinition copy)
            : base(copy) {
            definition = new DataDefinition(copy.definition);
            if (copy.columnTab != null) {
                columnTab = GetTab(copy.columnTab.Id);
            }
            if (copy.relationTab != null) {
                relationTab = GetTab(copy.relationTab.Id);
            }
            if (copy.sourceTab != null) {
                sourceTab = GetTab(copy.sourceTab.Id);
            }
            nameColumn = copy.nameColumn;
            ownerColumn = copy.ownerColumn;
            systemObjectColumn = copy.systemObjectColumn;
            commentColumn = copy.commentColumn;
            objectDescription = copy.objectDescription;

        }

        /// <summary>
        /// Checks for null, not for empty text, so an empty column name is still written. The raw
        /// objectDescription is saved, not the Description fallback.
        /// </summary>
        public override void SaveDefinition(XmlElement rootElement) {
            base.SaveDefinition(rootElement);
            definition.Save(rootElement);
            if (columnTab != null) {
                rootElement.SetAttribute("ColumnTab", columnTab.Id);
            }
            if (relationTab != null) {
                rootElement.SetAttribute("RelationTab", relationTab.Id);
            }
            if (sourceTab != null) {
                rootElement.SetAttribute("SourceTab", sourceTab.Id);
            }
            if (nameColumn != null) {
                rootElement.SetAttribute("NameColumn", nameColumn);
            }
            if (ownerColumn != null) {
                rootElement.SetAttribute("OwnerColumn", ownerColumn);
            }
            if (commentColumn != null) {
                rootElement.SetAttribute("CommentColumn", commentColumn);
            }
            if (systemObjectColumn != null) {
                rootElement.SetAttribute("SystemObjectColumn", systemObjectColumn);
            }
            if (objectDescription != null) {
                rootElement.SetAttribute("ObjectDescription", objectDescription);
            }
        }

        /// <summary>
        /// True only when the data definition has a version for this connection.
        /// </summary>
        public override bool CanHandle(IConnection connection) {
            return definition.GetVersion(connection) != null;
        }

        /// <summary>
        /// Goes through the copy constructor, so the data definition and the tabs are copied as
        /// well.
        /// </summary>
        public override object Clone() {
            return new ObjectListDefinition(this);
        }

        /// <summary>
        /// Checks run in order: null or DBNull gives false, and a bool is used as is. Other values
        /// are compared as text. Numbers are checked first, so "2" and "-1" give true and "0" gives
        /// false. Otherwise "true", "yes" or "SYSTEM TABLE", in any case, give true, while "TABLE"
        /// gives false.
        /// </summary>
        public static void SetSystemObject(ObjectTrl trl, object system)
        {
            if (system is DBNull || system == null)
                trl.SystemObject = false;
            else if (system is bool)
                trl.SystemObject = (bool)system;
            else
            {
                string text = system.ToString();
                int i;
                // A numeric text outside the int range, such as "5000000000", fails to parse and
                // falls through to the word checks, ending as false.
                if (int.TryParse(text, out i))
                    trl.SystemObject = (i != 0);
                else if (string.Compare(text, "true", true) == 0)
                    trl.SystemObject = true;
                else if (string.Compare(text, "yes", true) == 0)
                    trl.SystemObject = true;
                else if (string.Compare(text, "SYSTEM TABLE", true) == 0)
                    trl.SystemObject = true;
                else
                    trl.SystemObject = false;
            }
        }
    }
}

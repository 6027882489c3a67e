/*
 * A read-only editor control shows the "Text" column of the first row of a data source's table.
 * The source is either a BaseSqlTrl set through Trl or a BackgroundCachedTrl set through
 * ScriptTrl. Each setter moves the Updated subscription to the new source and refills the editor
 * at once, so later updates reload the text. CreateControl reuses an existing control only when
 * its parser type still matches. On load the document is locked, and a popup hook that runs once
 * may add an "Open in Editor" item that copies the text into a new editor form on the main window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Controls;
using Quest.Toad.Map;
using DevExpress.XtraBars;

namespace Quest.Toad.Odbc.Dov
{
    /// <summary>
    /// Two sources can be held, and wherever both are checked, m_trl is preferred over scriptTrl.
    /// </summary>
    public class BaseScriptControl : BaseUserControl, IExtendedSimpleExtensible, ISimpleExtensible
    {
        private System.ComponentModel.IContainer components;
        private EditorControl editorControl;
        /// <summary>
        /// Holds the parser type of the trl passed to CreateControl, which compares it to decide
        /// whether the control can be reused.
        /// </summary>
        private string type;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows.Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseScriptControl));
            this.editorControl = new EditorControl();
            this.SuspendLayout();
            // 
            // editorControl
            // 
            this.editorControl.AllowDrop = true;
            this.editorControl.AutoList = true;
            resources.ApplyResources(this.editorControl, "editorControl");
            this.editorControl.EditorForm = null;
            this.editorControl.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl, "");
            this.helpTopicProvider.SetHelpTopic(this.editorControl, "");
            this.editorControl.HighPerformanceMode = false;
            this.editorControl.Name = "editorControl";
            this.editorControl.ReadOnly = true;
            this.editorControl.Load += new System.EventHandler(this.editorControl_Load);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.editorControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "BaseScriptControl";
            this.ResumeLayout(false);

        }
        #endregion

        #region Creation
        public BaseScriptControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Derived from the parser type of the active source, m_trl first; for example, a type T
        /// gives "ODBC.SCRIPT.T". Returns null when neither source is set.
        /// </summary>
        public string InvocationPoint
        {
            get
            {
                TrlParser parser;
                if (this.m_trl != null)
                {
                    parser = new TrlParser(this.m_trl);
                }
                else if (this.scriptTrl != null)
                {
                    parser = new TrlParser(this.scriptTrl);
                }
                else
                {
                    return null;
                }

                return "ODBC.SCRIPT." + parser.Type;
            }
        }

        public String ModuleName
        {
            get
            {
                return "DatabaseBrowser";
            }
        }

        /// <summary>
        /// Counts selected characters, not lines or statements, and gives 0 when nothing is
        /// selected.
        /// </summary>
        public int GetSelCount()
        {
            return editorControl.SelectedText.Length;
        }

        /// <summary>
        /// When m_trl is null, the one-element array holds scriptTrl as it stands.
        /// </summary>
        public ITrl[] GetDataTrls()
        {
            if (this.m_trl != null)
            {
                return new ITrl[] { this.m_trl };
            }
            else
            {
                return new ITrl[] { this.scriptTrl };
            }
        }

        public System.Windows.Forms.Control MainControl
        {
            get
            {
                return this.editorControl;
            }
        }

        BaseSqlTrl m_trl;
        /// <summary>
        /// The handler is unhooked before the field is replaced, so the old source no longer
        /// refills this editor. A null value only detaches and leaves the editor text and
        /// connection as they were.
        /// </summary>
        public BaseSqlTrl Trl
        {
            set
            {
                if (m_trl != null)
                    m_trl.Updated -= new EventHandler(TrlUpdated);

                m_trl = value;

                if (m_trl != null)
                {
                    editorControl.Connection = m_trl.Connection;

                    m_trl.Updated += new EventHandler(TrlUpdated);
                    // Calls the handler directly so the current data appears without waiting for
                    // the next Updated event.
                    TrlUpdated(this, null);
                }
            }
        }

        BackgroundCachedTrl scriptTrl;
        public BackgroundCachedTrl ScriptTrl
        {
            set
            {
                if (this.scriptTrl != null)
                    this.scriptTrl.Updated -= new EventHandler(TrlUpdated);

                this.scriptTrl = value;

                if (this.scriptTrl != null)
                {
                    editorControl.Connection = this.scriptTrl.Connection;
                    // Unlike Trl, this setter also sets the editor's selected database from the
                    // parser schema.
                    editorControl.SelectedDatabase = this.scriptTrl.Parser.Schema;

                    this.scriptTrl.Updated += new EventHandler(TrlUpdated);
                    TrlUpdated(this, null);
                }
            }
        }

        /// <summary>
        /// A missing control, one of another class, or one built for a different parser type is
        /// replaced by a new instance. The trl's Tag then points back to the control, and assigning
        /// Trl loads its text.
        /// </summary>
        public static Control CreateControl(ShowTrl trl, Control oldControl)
        {
            BaseScriptControl ctrl = oldControl as BaseScriptControl;

            TrlParser parser = new TrlParser(trl);
            if (ctrl == null || ctrl.type != parser.Type)
            {
                ctrl = new BaseScriptControl();
            }

            ctrl.type = parser.Type;

            trl.Tag = ctrl;

            ctrl.Trl = trl;
            return ctrl;
        }

        /// <summary>
        /// Serves both sources, with m_trl taking priority. scriptTrl is read only once its Data is
        /// non-null; Data of a type other than FastTable casts to null, which clears the editor.
        /// </summary>
        private void TrlUpdated(object sender, EventArgs e)
        {
            if (m_trl != null)
            {
                FillEditor(m_trl.FastTable);
            }
            else if (this.scriptTrl != null && this.scriptTrl.Data != null)
            {
                FillEditor(this.scriptTrl.Data as FastTable);
            }
        }

        /// <summary>
        /// Only the "Text" column of the first row is shown. An empty table, or none yet, clears the
        /// editor to an empty string.
        /// </summary>
        private void FillEditor(FastTable table)
        {
            StringBuilder sb = new StringBuilder();
            if (table != null && table.Count > 0)
            {
                if (table.Rows[0] != null)
                {
                    sb.Append(table.Rows[0]["Text"]);
                }
            }
            // A NullReferenceException while setting the text is swallowed, leaving the editor
            // content unchanged.
            try
            {
                editorControl.Editor.Text = sb.ToString();
            }
            catch (NullReferenceException)
            {
                //not much to do
            }

        }
        #endregion

        #region Recreation
        /// <summary>
        /// Uses the same first-row rule as FillEditor, but returns null rather than an empty string
        /// when the trl or its table is null. An empty table gives an empty string.
        /// </summary>
        internal static string GetTextFromTrl(BaseSqlTrl trl)
        {
            if (trl == null || trl.FastTable == null)
                return null;

            StringBuilder sb = new StringBuilder();
            if (trl.FastTable.Count > 0)
            {
                if (trl.FastTable.Rows[0] != null)
                {
                    sb.Append(trl.FastTable.Rows[0]["Text"]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only the first entry is used, and only when it implements ITrlSource. Its Source,
        /// connection and parser schema seed a new editor form added to the main window.
        /// </summary>
        public static void SendScriptToEditor(object sender, ITrl[] trls)
        {
            ITrl trl = trls[0];

            if (trl == null)
                return;

            // Pass the trl's source value to the editor Form.
            if (trl is ITrlSource)
            {
                EditorForm form = new EditorForm();
                form.ReceiveSql(((ITrlSource)trl).Source);
                form.Connection = trl.Connection;

                TrlParser parser = new TrlParser(trl);
                form.SelectedDatabase = parser.Schema;

                Quest.Toad.Util.Global.MainForm.AddDocument(form);
            }
        }
        #endregion

        #region IExtendedSimpleExtensible Members

        /// <summary>
        /// The toolbar, popup menu and bar manager exposed through this interface all return null,
        /// so this control contributes no bars or menus there.
        /// </summary>
        public DevExpress.XtraBars.Bar Toolbar
        {
            get { return null; }
        }

        public DevExpress.XtraBars.PopupMenu PopupMenu
        {
            get { return null; }
        }

        public DevExpress.XtraBars.BarManager BarManager
        {
            get { return null; }
        }
        #endregion


        /// <summary>
        /// Removes itself at the end whatever the freeware check returns, so the menu item is added
        /// at most once per hook. The connection comes from m_trl first, otherwise from scriptTrl.
        /// </summary>
        private void barManager_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            IConnection connection = m_trl != null ? m_trl.Connection : scriptTrl.Connection;
            if (!MapValidation.IsValidFreeware(connection))
            {
                BarItem openInEditor;
                openInEditor = new BarButtonItem(editorControl.BarManager, Global.GetString(typeof(BaseScriptControl), "Open in Editor"), 278);
                openInEditor.ItemClick += new ItemClickEventHandler(item_ItemClick);
                openInEditor.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                openInEditor.Category = editorControl.BarManager.Categories["Edit"];
                openInEditor.Visibility = BarItemVisibility.OnlyInRuntime;
                BarItemLink link = editorControl.PopupMenu.AddItem(openInEditor);
                // Starting a new group sets the item apart from the editor's own popup entries.
                link.BeginGroup = true;
            }
            editorControl.BarManager.QueryShowPopupMenu -= new QueryShowPopupMenuEventHandler(barManager_QueryShowPopupMenu);
        }

        /// <summary>
        /// Copies the editor's SQL into a new editor form. The connection comes from m_trl first,
        /// otherwise from scriptTrl, and stays unset if neither is present.
        /// </summary>
        private void item_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditorForm form = new EditorForm();
            form.ReceiveSql(editorControl.SendSql());
            if (m_trl != null)
            {
                form.Connection = m_trl.Connection;
            }
            else if (this.scriptTrl != null)
            {
                form.Connection = this.scriptTrl.Connection;
            }

            Quest.Toad.Util.Global.MainForm.AddDocument(form);
        }

        /// <summary>
        /// Locks the document itself in addition to the ReadOnly set in InitializeComponent, then
        /// registers the popup hook that removes itself after its first run.
        /// </summary>
        private void editorControl_Load(object sender, EventArgs e)
        {
            editorControl.Editor.Document.ReadOnly = true;
            editorControl.BarManager.QueryShowPopupMenu += new QueryShowPopupMenuEventHandler(barManager_QueryShowPopupMenu);
        }
    }
}

/*
 * Hosts the form for creating a synonym: a single page holding a synonym picker, from which the
 * create script is built. Initialize hands the form's Trl and Trls to the picker and subscribes to
 * its name changes, so the form's DatabaseObject follows the name the user types. The Load handler
 * refreshes the picker's UI. GetScript reads the picker's synonym name, target schema and target
 * object when IsCreate is set and emits a CREATE SYNONYM statement; otherwise it emits a Clear
 * notification for the form's own Trl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Doe.Synonym
{
    /// <summary>
    /// Form for creating a synonym.
    /// </summary>
    public class CreateSynonymForm : BaseDoeForm
    {
        private System.ComponentModel.IContainer components;
        private Quest.Toad.Doe.Base.DoePageControl synonymPage;
        private Quest.Toad.Odbc.Doe.Synonym.SynonymObjectPicker synonymPicker;

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and 
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to releases only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer code shown never assigns components, so it may still be null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateSynonymForm));
            this.synonymPage = new Quest.Toad.Doe.Base.DoePageControl();
            this.synonymPicker = new Quest.Toad.Odbc.Doe.Synonym.SynonymObjectPicker();
            this.synonymPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // synonymPage
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            this.synonymPage.Controls.Add(this.synonymPicker);
            this.synonymPage.Description = null;
            this.helpTopicProvider.SetHelpFile(this.synonymPage, "");
            this.helpTopicProvider.SetHelpTopic(this.synonymPage, "");
            this.synonymPage.ImageIndex = 109;
            resources.ApplyResources(this.synonymPage, "synonymPage");
            this.synonymPage.Name = "synonymPage";
            this.synonymPage.ShowLabel = false;
            this.synonymPage.ShowPage = true;
            this.toolTip.SetSuperTip(this.synonymPage, null);
            // 
            // synonymPicker
            // 
            resources.ApplyResources(this.synonymPicker, "synonymPicker");
            this.helpTopicProvider.SetHelpFile(this.synonymPicker, "");
            this.helpTopicProvider.SetHelpTopic(this.synonymPicker, "");
            this.synonymPicker.Name = "synonymPicker";
            this.toolTip.SetSuperTip(this.synonymPicker, null);
            this.synonymPicker.Trl = null;
            // 
            // CreateSynonymForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.synonymPage);
            this.helpTopicProvider.SetHelpFile(this, "toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Navigate_Object_Editors.htm");
            this.Name = "CreateSynonymForm";
            this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.synonymPage});
            this.ShowRefresh = false;
            this.ShowSqlPage = true;
            this.toolTip.SetSuperTip(this, null);
            this.Load += new System.EventHandler(this.CreateSynonymForm_Load);
            this.Controls.SetChildIndex(this.synonymPage, 0);
            this.synonymPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        public CreateSynonymForm()
        {
            InitializeComponent();
        }

        protected override void Initialize()
        {
            // The picker gets the same Trl and data Trls as the form, so it works against the same
            // connection objects.
            synonymPicker.Trl = Trl;
            synonymPicker.DataTrls = Trls;
            synonymPicker.ObjectNameChange +=
                new EventHandler(synonymPicker_ObjectNameChange);
        }

	    /// <summary>
	    /// Creates the DOE script.
	    /// </summary>
	    /// <returns>Returns a ScriptInfo object.</returns>
	    public override ScriptInfo GetScript()
	    {
		    ScriptInfo scriptInfo = new ScriptInfo();

		    NotificationInfo info;
            // In create mode, both the notification's Trl and the statement text are built from
            // what the picker currently holds.
            if (this.IsCreate)
		    {
                ITrlScheme scheme = Connection.Scheme;

                TrlParser parser = new TrlParser(this.Connection.TypeTrl);  
                
                parser.Type = "SYNONYM";
                parser.Schema = this.synonymPicker.TargetSchemaName;
                // The object part of the new Trl uses the unquoted synonym name, while the
                // statement text below uses the name exactly as the picker returns it.
                parser.DatabaseObject = scheme.Unquote(this.Connection, this.synonymPicker.SynonymName, true);              
                ITrl trl = TrlScheme.CreateTrl(parser.Trl, this.Connection);

                info = new NotificationInfo(Quest.Toad.Notification.ObjectActivity.Create, trl);

                // The statement is joined from the picker's raw values; for example, synonym S,
                // schema HR and object EMP give "CREATE SYNONYM S FOR HR.EMP".
                info.Append("CREATE SYNONYM ");
                info.Append(this.synonymPicker.SynonymName);
                info.Append(" FOR ");
                info.Append(this.synonymPicker.TargetSchemaName);
                info.Append(".");
                info.Append(this.synonymPicker.TargetDatabaseObjectName);
		    }
		    else // Clear Script
		    {
                // With no creation, a Clear activity on the form's existing Trl is all the script
                // carries.
                info = new NotificationInfo(ObjectActivity.Clear, this.Trl);				
			}

		    scriptInfo.NotificationInfo.Add(info);

		    return scriptInfo;
	    }

        private void synonymPicker_ObjectNameChange(object sender, EventArgs e)
        {
            // The sender is cast directly to a TextEdit, so a sender of any other type throws
            // here; a null sender stays null and falls to the else branch.
            DevExpress.XtraEditors.TextEdit synonymName = (DevExpress.XtraEditors.TextEdit)sender;
            if (synonymName != null && !string.IsNullOrEmpty(synonymName.Text))
            {
                this.DatabaseObject = synonymName.Text;
            }
            else
            {
                // An empty or missing name falls back to the localized "<Untitled>" string, so the
                // object name is never left blank.
                this.DatabaseObject = Toad.Util.Global.GetString(typeof(CreateSynonymForm), "<Untitled>");
            }
        }

        private void CreateSynonymForm_Load(object sender, EventArgs e)
        {
            this.synonymPicker.RefreshUI();
        }
    }
}

using Quest.Toad.Gui;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	partial class SchemeDataControl
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用するリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemeDataControl));
			this.topPanel = new DevExpress.XtraEditors.PanelControl();
			this.authorEdit = new DevExpress.XtraEditors.TextEdit();
			this.dialectGroup = new DevExpress.XtraEditors.GroupControl();
			this.batchTerminatorEdit = new DevExpress.XtraEditors.TextEdit();
			this.batchTerminatorLabel = new DevExpress.XtraEditors.LabelControl();
			this.statementTerminatorEdit = new DevExpress.XtraEditors.TextEdit();
			this.statementTerminatorLabel = new DevExpress.XtraEditors.LabelControl();
			this.parameterMarkerEdit = new DevExpress.XtraEditors.TextEdit();
			this.parameterMarkerLabel = new DevExpress.XtraEditors.LabelControl();
			this.usesOwnerEdit = new DevExpress.XtraEditors.CheckEdit();
			this.identMiddleLabel = new DevExpress.XtraEditors.LabelControl();
			this.endQuoteEdit = new DevExpress.XtraEditors.TextEdit();
			this.startQuoteEdit = new DevExpress.XtraEditors.TextEdit();
			this.quoteLabel = new DevExpress.XtraEditors.LabelControl();
			this.definitionLabel = new DevExpress.XtraEditors.LabelControl();
			this.localeEdit = new DevExpress.XtraEditors.TextEdit();
			this.localeLabel = new DevExpress.XtraEditors.LabelControl();
			this.userTypeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.userTypeLabel = new DevExpress.XtraEditors.LabelControl();
			this.databaseGroup = new DevExpress.XtraEditors.GroupControl();
			this.maximumVersionEdit = new DevExpress.XtraEditors.TextEdit();
			this.maximumVersionLabel = new DevExpress.XtraEditors.LabelControl();
			this.minimumVersionEdit = new DevExpress.XtraEditors.TextEdit();
			this.typeEdit = new DevExpress.XtraEditors.TextEdit();
			this.minimumVersionLabel = new DevExpress.XtraEditors.LabelControl();
			this.typeLabel = new DevExpress.XtraEditors.LabelControl();
			this.versionEdit = new DevExpress.XtraEditors.TextEdit();
			this.schemeVersionLabel = new DevExpress.XtraEditors.LabelControl();
			this.authorLabel = new DevExpress.XtraEditors.LabelControl();
			this.definitionControl = new DataDefinitionControl();
			((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.authorEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dialectGroup)).BeginInit();
			this.dialectGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.batchTerminatorEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statementTerminatorEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.parameterMarkerEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.usesOwnerEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.endQuoteEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startQuoteEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.localeEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.userTypeEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.databaseGroup)).BeginInit();
			this.databaseGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.maximumVersionEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minimumVersionEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.typeEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.versionEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.topPanel.Controls.Add(this.authorEdit);
			this.topPanel.Controls.Add(this.dialectGroup);
			this.topPanel.Controls.Add(this.definitionLabel);
			this.topPanel.Controls.Add(this.localeEdit);
			this.topPanel.Controls.Add(this.localeLabel);
			this.topPanel.Controls.Add(this.userTypeEdit);
			this.topPanel.Controls.Add(this.userTypeLabel);
			this.topPanel.Controls.Add(this.databaseGroup);
			this.topPanel.Controls.Add(this.versionEdit);
			this.topPanel.Controls.Add(this.schemeVersionLabel);
			this.topPanel.Controls.Add(this.authorLabel);
			resources.ApplyResources(this.topPanel, "topPanel");
			this.helpTopicProvider.SetHelpFile(this.topPanel, resources.GetString("topPanel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.topPanel, resources.GetString("topPanel.HelpTopic"));
			this.topPanel.Name = "topPanel";
			this.topPanel.Resize += new System.EventHandler(this.topPanel_Resize);
			// 
			// authorEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.authorEdit, resources.GetString("authorEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.authorEdit, resources.GetString("authorEdit.HelpTopic"));
			resources.ApplyResources(this.authorEdit, "authorEdit");
			this.authorEdit.Name = "authorEdit";
			// 
			// dialectGroup
			// 
			resources.ApplyResources(this.dialectGroup, "dialectGroup");
			this.dialectGroup.Controls.Add(this.batchTerminatorEdit);
			this.dialectGroup.Controls.Add(this.batchTerminatorLabel);
			this.dialectGroup.Controls.Add(this.statementTerminatorEdit);
			this.dialectGroup.Controls.Add(this.statementTerminatorLabel);
			this.dialectGroup.Controls.Add(this.parameterMarkerEdit);
			this.dialectGroup.Controls.Add(this.parameterMarkerLabel);
			this.dialectGroup.Controls.Add(this.usesOwnerEdit);
			this.dialectGroup.Controls.Add(this.identMiddleLabel);
			this.dialectGroup.Controls.Add(this.endQuoteEdit);
			this.dialectGroup.Controls.Add(this.startQuoteEdit);
			this.dialectGroup.Controls.Add(this.quoteLabel);
			this.helpTopicProvider.SetHelpFile(this.dialectGroup, resources.GetString("dialectGroup.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.dialectGroup, resources.GetString("dialectGroup.HelpTopic"));
			this.dialectGroup.Name = "dialectGroup";
			// 
			// batchTerminatorEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.batchTerminatorEdit, resources.GetString("batchTerminatorEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.batchTerminatorEdit, resources.GetString("batchTerminatorEdit.HelpTopic"));
			resources.ApplyResources(this.batchTerminatorEdit, "batchTerminatorEdit");
			this.batchTerminatorEdit.Name = "batchTerminatorEdit";
			// 
			// batchTerminatorLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.batchTerminatorLabel, resources.GetString("batchTerminatorLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.batchTerminatorLabel, resources.GetString("batchTerminatorLabel.HelpTopic"));
			resources.ApplyResources(this.batchTerminatorLabel, "batchTerminatorLabel");
			this.batchTerminatorLabel.Name = "batchTerminatorLabel";
			// 
			// statementTerminatorEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.statementTerminatorEdit, resources.GetString("statementTerminatorEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.statementTerminatorEdit, resources.GetString("statementTerminatorEdit.HelpTopic"));
			resources.ApplyResources(this.statementTerminatorEdit, "statementTerminatorEdit");
			this.statementTerminatorEdit.Name = "statementTerminatorEdit";
			// 
			// statementTerminatorLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.statementTerminatorLabel, resources.GetString("statementTerminatorLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.statementTerminatorLabel, resources.GetString("statementTerminatorLabel.HelpTopic"));
			resources.ApplyResources(this.statementTerminatorLabel, "statementTerminatorLabel");
			this.statementTerminatorLabel.Name = "statementTerminatorLabel";
			// 
			// parameterMarkerEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.parameterMarkerEdit, resources.GetString("parameterMarkerEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.parameterMarkerEdit, resources.GetString("parameterMarkerEdit.HelpTopic"));
			resources.ApplyResources(this.parameterMarkerEdit, "parameterMarkerEdit");
			this.parameterMarkerEdit.Name = "parameterMarkerEdit";
			// 
			// parameterMarkerLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.parameterMarkerLabel, resources.GetString("parameterMarkerLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.parameterMarkerLabel, resources.GetString("parameterMarkerLabel.HelpTopic"));
			resources.ApplyResources(this.parameterMarkerLabel, "parameterMarkerLabel");
			this.parameterMarkerLabel.Name = "parameterMarkerLabel";
			// 
			// usesOwnerEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.usesOwnerEdit, resources.GetString("usesOwnerEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.usesOwnerEdit, resources.GetString("usesOwnerEdit.HelpTopic"));
			resources.ApplyResources(this.usesOwnerEdit, "usesOwnerEdit");
			this.usesOwnerEdit.Name = "usesOwnerEdit";
			this.usesOwnerEdit.Properties.Caption = resources.GetString("usesOwnerEdit.Properties.Caption");
			// 
			// identMiddleLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.identMiddleLabel, resources.GetString("identMiddleLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.identMiddleLabel, resources.GetString("identMiddleLabel.HelpTopic"));
			resources.ApplyResources(this.identMiddleLabel, "identMiddleLabel");
			this.identMiddleLabel.Name = "identMiddleLabel";
			// 
			// endQuoteEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.endQuoteEdit, resources.GetString("endQuoteEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.endQuoteEdit, resources.GetString("endQuoteEdit.HelpTopic"));
			resources.ApplyResources(this.endQuoteEdit, "endQuoteEdit");
			this.endQuoteEdit.Name = "endQuoteEdit";
			// 
			// startQuoteEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.startQuoteEdit, resources.GetString("startQuoteEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.startQuoteEdit, resources.GetString("startQuoteEdit.HelpTopic"));
			resources.ApplyResources(this.startQuoteEdit, "startQuoteEdit");
			this.startQuoteEdit.Name = "startQuoteEdit";
			// 
			// quoteLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.quoteLabel, resources.GetString("quoteLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.quoteLabel, resources.GetString("quoteLabel.HelpTopic"));
			resources.ApplyResources(this.quoteLabel, "quoteLabel");
			this.quoteLabel.Name = "quoteLabel";
			// 
			// definitionLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.definitionLabel, resources.GetString("definitionLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.definitionLabel, resources.GetString("definitionLabel.HelpTopic"));
			resources.ApplyResources(this.definitionLabel, "definitionLabel");
			this.definitionLabel.Name = "definitionLabel";
			// 
			// localeEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.localeEdit, resources.GetString("localeEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.localeEdit, resources.GetString("localeEdit.HelpTopic"));
			resources.ApplyResources(this.localeEdit, "localeEdit");
			this.localeEdit.Name = "localeEdit";
			// 
			// localeLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.localeLabel, resources.GetString("localeLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.localeLabel, resources.GetString("localeLabel.HelpTopic"));
			resources.ApplyResources(this.localeLabel, "localeLabel");
			this.localeLabel.Name = "localeLabel";
			// 
			// userTypeEdit
			// 
			resources.ApplyResources(this.userTypeEdit, "userTypeEdit");
			this.helpTopicProvider.SetHelpFile(this.userTypeEdit, resources.GetString("userTypeEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.userTypeEdit, resources.GetString("userTypeEdit.HelpTopic"));
			this.userTypeEdit.Name = "userTypeEdit";
			this.userTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.userTypeEdit.Properties.Items.AddRange(new object[] {
            resources.GetString("userTypeEdit.Properties.Items"),
            resources.GetString("userTypeEdit.Properties.Items1"),
            resources.GetString("userTypeEdit.Properties.Items2")});
			// 
			// userTypeLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.userTypeLabel, resources.GetString("userTypeLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.userTypeLabel, resources.GetString("userTypeLabel.HelpTopic"));
			resources.ApplyResources(this.userTypeLabel, "userTypeLabel");
			this.userTypeLabel.Name = "userTypeLabel";
			// 
			// databaseGroup
			// 
			resources.ApplyResources(this.databaseGroup, "databaseGroup");
			this.databaseGroup.Controls.Add(this.maximumVersionEdit);
			this.databaseGroup.Controls.Add(this.maximumVersionLabel);
			this.databaseGroup.Controls.Add(this.minimumVersionEdit);
			this.databaseGroup.Controls.Add(this.typeEdit);
			this.databaseGroup.Controls.Add(this.minimumVersionLabel);
			this.databaseGroup.Controls.Add(this.typeLabel);
			this.helpTopicProvider.SetHelpFile(this.databaseGroup, resources.GetString("databaseGroup.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.databaseGroup, resources.GetString("databaseGroup.HelpTopic"));
			this.databaseGroup.Name = "databaseGroup";
			// 
			// maximumVersionEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.maximumVersionEdit, resources.GetString("maximumVersionEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.maximumVersionEdit, resources.GetString("maximumVersionEdit.HelpTopic"));
			resources.ApplyResources(this.maximumVersionEdit, "maximumVersionEdit");
			this.maximumVersionEdit.Name = "maximumVersionEdit";
			this.maximumVersionEdit.Validating += new System.ComponentModel.CancelEventHandler(versionEdit_Validating);
			// 
			// maximumVersionLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.maximumVersionLabel, resources.GetString("maximumVersionLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.maximumVersionLabel, resources.GetString("maximumVersionLabel.HelpTopic"));
			resources.ApplyResources(this.maximumVersionLabel, "maximumVersionLabel");
			this.maximumVersionLabel.Name = "maximumVersionLabel";
			// 
			// minimumVersionEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.minimumVersionEdit, resources.GetString("minimumVersionEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.minimumVersionEdit, resources.GetString("minimumVersionEdit.HelpTopic"));
			resources.ApplyResources(this.minimumVersionEdit, "minimumVersionEdit");
			this.minimumVersionEdit.Name = "minimumVersionEdit";
			this.minimumVersionEdit.Validating += new System.ComponentModel.CancelEventHandler(versionEdit_Validating);
			// 
			// typeEdit
			// 
			resources.ApplyResources(this.typeEdit, "typeEdit");
			this.helpTopicProvider.SetHelpFile(this.typeEdit, resources.GetString("typeEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.typeEdit, resources.GetString("typeEdit.HelpTopic"));
			this.typeEdit.Name = "typeEdit";
			// 
			// minimumVersionLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.minimumVersionLabel, resources.GetString("minimumVersionLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.minimumVersionLabel, resources.GetString("minimumVersionLabel.HelpTopic"));
			resources.ApplyResources(this.minimumVersionLabel, "minimumVersionLabel");
			this.minimumVersionLabel.Name = "minimumVersionLabel";
			// 
			// typeLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.typeLabel, resources.GetString("typeLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.typeLabel, resources.GetString("typeLabel.HelpTopic"));
			resources.ApplyResources(this.typeLabel, "typeLabel");
			this.typeLabel.Name = "typeLabel";
			// 
			// versionEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.versionEdit, resources.GetString("versionEdit.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.versionEdit, resources.GetString("versionEdit.HelpTopic"));
			resources.ApplyResources(this.versionEdit, "versionEdit");
			this.versionEdit.Name = "versionEdit";
			this.versionEdit.Validating += new System.ComponentModel.CancelEventHandler(versionEdit_Validating);
			// 
			// schemeVersionLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.schemeVersionLabel, resources.GetString("schemeVersionLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.schemeVersionLabel, resources.GetString("schemeVersionLabel.HelpTopic"));
			resources.ApplyResources(this.schemeVersionLabel, "schemeVersionLabel");
			this.schemeVersionLabel.Name = "schemeVersionLabel";
			// 
			// authorLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.authorLabel, resources.GetString("authorLabel.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.authorLabel, resources.GetString("authorLabel.HelpTopic"));
			resources.ApplyResources(this.authorLabel, "authorLabel");
			this.authorLabel.Name = "authorLabel";
			// 
			// definitionControl
			// 
			this.definitionControl.AllowAdd = true;
			this.definitionControl.AllowOdbc = false;
			this.definitionControl.AllowParameters = false;
			this.definitionControl.AllowRemove = true;
			this.definitionControl.Connection = null;
			resources.ApplyResources(this.definitionControl, "definitionControl");
			this.helpTopicProvider.SetHelpFile(this.definitionControl, resources.GetString("definitionControl.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this.definitionControl, resources.GetString("definitionControl.HelpTopic"));
			this.definitionControl.Name = "definitionControl";
			// 
			// SchemeDataControl
			// 
			this.Controls.Add(this.definitionControl);
			this.Controls.Add(this.topPanel);
			this.helpTopicProvider.SetHelpFile(this, resources.GetString("$this.HelpFile"));
			this.helpTopicProvider.SetHelpTopic(this, resources.GetString("$this.HelpTopic"));
			this.Name = "SchemeDataControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.authorEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dialectGroup)).EndInit();
			this.dialectGroup.ResumeLayout(false);
			this.dialectGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.batchTerminatorEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statementTerminatorEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.parameterMarkerEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.usesOwnerEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.endQuoteEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startQuoteEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.localeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.userTypeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.databaseGroup)).EndInit();
			this.databaseGroup.ResumeLayout(false);
			this.databaseGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.maximumVersionEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minimumVersionEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.typeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.versionEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DataDefinitionControl definitionControl;
		private DevExpress.XtraEditors.PanelControl topPanel;
		private DevExpress.XtraEditors.GroupControl dialectGroup;
		private DevExpress.XtraEditors.TextEdit batchTerminatorEdit;
		private DevExpress.XtraEditors.LabelControl batchTerminatorLabel;
		private DevExpress.XtraEditors.TextEdit statementTerminatorEdit;
		private DevExpress.XtraEditors.LabelControl statementTerminatorLabel;
		private DevExpress.XtraEditors.TextEdit parameterMarkerEdit;
		private DevExpress.XtraEditors.LabelControl parameterMarkerLabel;
		private DevExpress.XtraEditors.CheckEdit usesOwnerEdit;
		private DevExpress.XtraEditors.LabelControl identMiddleLabel;
		private DevExpress.XtraEditors.TextEdit endQuoteEdit;
		private DevExpress.XtraEditors.TextEdit startQuoteEdit;
		private DevExpress.XtraEditors.LabelControl quoteLabel;
		private DevExpress.XtraEditors.LabelControl definitionLabel;
		private DevExpress.XtraEditors.TextEdit localeEdit;
		private DevExpress.XtraEditors.LabelControl localeLabel;
		private DevExpress.XtraEditors.ComboBoxEdit userTypeEdit;
		private DevExpress.XtraEditors.LabelControl userTypeLabel;
		private DevExpress.XtraEditors.GroupControl databaseGroup;
		private DevExpress.XtraEditors.TextEdit maximumVersionEdit;
		private DevExpress.XtraEditors.LabelControl maximumVersionLabel;
		private DevExpress.XtraEditors.TextEdit minimumVersionEdit;
		private DevExpress.XtraEditors.TextEdit typeEdit;
		private DevExpress.XtraEditors.LabelControl minimumVersionLabel;
		private DevExpress.XtraEditors.LabelControl typeLabel;
		private DevExpress.XtraEditors.TextEdit versionEdit;
		private DevExpress.XtraEditors.LabelControl schemeVersionLabel;
		private DevExpress.XtraEditors.LabelControl authorLabel;
		private DevExpress.XtraEditors.TextEdit authorEdit;
	}
}

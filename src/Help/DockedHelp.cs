/*
 * Shows help link pages in a docked tool window through an embedded browser control. On load it
 * opens the navigation links page, preferring a copy in the application data folder over the one
 * in the install folder. Afterwards, as a notification subscriber, it switches to a group-specific
 * links page whenever the active document group changes. The subscription is made in the
 * constructor and removed in Dispose.
 */
using System;
using System.IO;

using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Cache;

namespace Quest.Toad.Odbc.Help {
	public sealed class DockedHelp : ToolWinControl, Quest.Toad.Notification.IDocumentGroupEventSink {
		private System.ComponentModel.IContainer components;
		private Quest.Toad.WebBrowser.BrowserControl HelpBrowserControl;

		public DockedHelp() {
			InitializeComponent();
			Quest.Toad.Notification.NotificationManager.AddSubscriber(this);
			this.ParentChanged += new EventHandler(DockedHelp_ParentChanged);
		}

		/// <summary>
		/// Any exception while checking the file or navigating is swallowed here, so a failure
		/// never escapes the load handler.
		/// </summary>
		private void DockedHelp_Load(object sender, EventArgs e) {
			try {
				if (File.Exists(Global.ApplicationDataDirectory + "\\Help\\helpnavlinks.htm")) {
					HelpBrowserControl.LocationURL = Global.ApplicationDataDirectory + "\\Help\\helpnavlinks.htm";
				} else {
					HelpBrowserControl.LocationURL = Global.ApplicationDirectory + "\\Help\\helpnavlinks.htm";
				}
			} catch {
			}
		}

		/// <summary>
		/// Closing is enabled only when the new parent is a tool window and this control is
		/// visible; any other parent is left unchanged.
		/// </summary>
		private void DockedHelp_ParentChanged(object sender, EventArgs e) {
			ActiproSoftware.UIStudio.Dock.ToolWindow window = this.Parent as ActiproSoftware.UIStudio.Dock.ToolWindow;
			if (window != null && this.Visible)
				window.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
		}
		#region IDocumentGroupEventSink Members

		/// <summary>
		/// Group pages always come from the install folder, never the data folder. A group without
		/// a case here leaves the current page as it is.
		/// </summary>
		public void GroupChanged(object sender, Quest.Toad.Notification.DocumentGroupChangedEventArgs args) {
			switch (args.Group) {
			case DocumentGroup.DocumentGroupEnum.Automate:
				HelpBrowserControl.LocationURL = Global.ApplicationDirectory +
					"\\Help\\AutomateLinks.htm";
				break;
			case DocumentGroup.DocumentGroupEnum.Tools:
				HelpBrowserControl.LocationURL = Global.ApplicationDirectory +
					"\\Help\\ToolsLinks.htm";
				break;
			case DocumentGroup.DocumentGroupEnum.Overview:
				HelpBrowserControl.LocationURL = Global.ApplicationDirectory +
					"\\Help\\OverviewLinks.htm";
				break;
			case DocumentGroup.DocumentGroupEnum.Query:
				HelpBrowserControl.LocationURL = Global.ApplicationDirectory +
					"\\Help\\QueryLinks.htm";
				break;
			case DocumentGroup.DocumentGroupEnum.Reports:
				HelpBrowserControl.LocationURL = Global.ApplicationDirectory +
					"\\Help\\ReportLinks.htm";
				break;
			case DocumentGroup.DocumentGroupEnum.Schema:
				HelpBrowserControl.LocationURL = Global.ApplicationDirectory +
					"\\Help\\UnderstandLinks.htm";
				break;
			}
		}

		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			// Unsubscribing runs whether or not disposing is true, pairing with the subscription
			// made in the constructor.
			Quest.Toad.Notification.NotificationManager.RemoveSubscriber(this);
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.Odbc.Help.DockedHelp));
			this.HelpBrowserControl = new Quest.Toad.WebBrowser.BrowserControl();
			this.SuspendLayout();
			resources.ApplyResources(this.HelpBrowserControl, "HelpBrowserControl");
			this.helpTopicProvider.SetHelpFile(this.HelpBrowserControl, "");
			this.helpTopicProvider.SetHelpTopic(this.HelpBrowserControl, "");
			this.HelpBrowserControl.LocationURL = null;
			this.HelpBrowserControl.Name = "HelpBrowserControl";
			this.toolTip.SetSuperTip(this.HelpBrowserControl, null);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.HelpBrowserControl);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "DockedHelp";
			this.toolTip.SetSuperTip(this, null);
			this.Load += new System.EventHandler(this.DockedHelp_Load);
			this.ResumeLayout(false);
		}
	}
}

/*
 * Runs the drop script for an ODBC connection one statement at a time, walking the list items from
 * last to first and pairing each with the NotificationInfo at the same index. When the form is
 * checked out and the object is under version control, each drop first compares the fetched
 * original SQL with the repository's latest revision, and the item is skipped with a warning if
 * they differ. A successful statement removes its item from the list and raises object alerts.
 * Failures are gathered and shown together in one warning.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Notification.Form;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl;
using Quest.Toad.Util;
using Quest.Toad.NativeOdbc;
using System.Text;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Odbc.Doe
{
	public sealed class OdbcDropEditForm : DropEditForm
	{
		public OdbcDropEditForm()
			: base()
		{
			InitializeComponent();
		}

		protected override ScriptEngine CreateScriptEngine()
		{
			// Cancels work on the connection before building a new engine on its default database
			// connection; Execute calls this once for every non-empty statement.
			Connection.Cancel();

			return new ScriptEngine(Connection, Connection.Db(ConnectionType.Default));
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OdbcDropEditForm));
			this.doePageControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControlExtra)).BeginInit();
			this.tabControlExtra.SuspendLayout();
			this.tabOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// doePageControl
			// 
			this.helpTopicProvider.SetHelpFile(this.doePageControl, "");
			this.helpTopicProvider.SetHelpTopic(this.doePageControl, "");
			resources.ApplyResources(this.doePageControl, "doePageControl");
			this.toolTip.SetSuperTip(this.doePageControl, null);
			//
			// imageListBoxControl
			// 
			this.globalImageListManager.SetGlobalImages(this.imageListBoxControl, null);
			this.helpTopicProvider.SetHelpFile(this.imageListBoxControl, "");
			this.helpTopicProvider.SetHelpTopic(this.imageListBoxControl, "");
			resources.ApplyResources(this.imageListBoxControl, "imageListBoxControl");
			// 
			// pageLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.pageLabel, null);
			this.helpTopicProvider.SetHelpFile(this.pageLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.pageLabel, "");
			resources.ApplyResources(this.pageLabel, "pageLabel");
			this.toolTip.SetSuperTip(this.pageLabel, null);
			// 
			// collapsibleSplitter
			// 
			this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter, "");
			this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter, "");
			resources.ApplyResources(this.collapsibleSplitter, "collapsibleSplitter");
			this.toolTip.SetSuperTip(this.collapsibleSplitter, null);
			// 
			// tabControlExtra
			//
#pragma warning disable 612, 618
			this.tabControlExtra.AppearancePage.Header.BorderColor = System.Drawing.Color.Transparent;
			this.tabControlExtra.AppearancePage.Header.Options.UseBorderColor = true;
#pragma warning restore 612, 618
			this.globalImageListManager.SetGlobalImages(this.tabControlExtra, null);
			this.helpTopicProvider.SetHelpFile(this.tabControlExtra, "");
			this.helpTopicProvider.SetHelpTopic(this.tabControlExtra, "");
			resources.ApplyResources(this.tabControlExtra, "tabControlExtra");
			this.tabControlExtra.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.tabControlExtra.LookAndFeel.UseDefaultLookAndFeel = false;
			this.tabControlExtra.SelectedTabPage = this.tabOptions;
			// 
			// tabOptions
			// 
			this.helpTopicProvider.SetHelpFile(this.tabOptions, "");
			this.helpTopicProvider.SetHelpTopic(this.tabOptions, "");
			resources.ApplyResources(this.tabOptions, "tabOptions");
			// 
			// propertyGrid
			// 
			this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.toolTip.SetSuperTip(this.propertyGrid, null);
			// 
			// tabImpact
			//
			this.helpTopicProvider.SetHelpFile(this.tabImpact, "");
			this.helpTopicProvider.SetHelpTopic(this.tabImpact, "");
			// 
			// toolTip
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// OdbcDropEditForm
			// 
			resources.ApplyResources(this, "$this");
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "OdbcDropEditForm";
			this.toolTip.SetSuperTip(this, null);
			this.doePageControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControlExtra)).EndInit();
			this.tabControlExtra.ResumeLayout(false);
			this.tabOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		public override bool Execute()
		{
			using(new Busy())
			{
				ScriptInfo scriptInfo = GetScript();
				StringCollection errors = new StringCollection();
				if(scriptInfo != null && CheckErrors(scriptInfo))
				{
					bool success = false;

					// i starts at the last index and drops by one per item, so it stays paired
					// with the reverse walk: with 3 items the indices are 2, 1, 0.
					int i = this.imageListBoxControl.ItemCount - 1;
					foreach(DropListItem item in new IterReverse(imageListBoxControl.Items))
					{
						NotificationInfo notifInfo = scriptInfo.NotificationInfo[i];

						string statement = notifInfo.Statement.ToString();

						// An empty statement runs nothing, but still reaches the decrement below.
						if(!DropEditForm.CheckScriptEmpty(statement))
						{
							string originalSql = null;
							if (CheckedOut && RepositoryManager.IsControlled(notifInfo.Trl))
							{
								// concurency check
								try
								{
									originalSql = notifInfo.OriginalSql;
									RepositoryManager manager = RepositoryManager.GetManager(notifInfo.Trl, true);
									if (manager != null && !manager.HaveLatestRevision(notifInfo.Trl, originalSql))
									{
										// some other user already checked in source code
										// disable the checkbox until we do partial refresh for
										// explorer tree for this object
										Connection.RefreshChildren(notifInfo.Trl.Parent);
										NotifyForm notify = NotifyForm.CreateNotification(Options.NotifyOnError, ConfirmationButtons.OKOnly);
										notify.NotificationIcon = System.Drawing.SystemIcons.Warning;
										notify.DontShowAgainEnabled = false;
										notify.Message = String.Format(TextManager.GetString(typeof(OdbcDropEditForm), "Concurency check failed",
											"Cannot drop {0} because its source code has been changed since it was last fetched from the database"),
											notifInfo.Trl.Description);
										notify.ShowDialog(this);
										success = false;

										// The decrement at the loop's end is skipped by continue,
										// so it has to happen here.
										i--;
										continue;
									}
								}
								catch
								{
								}
							}

							ScriptEngine engine = this.CreateScriptEngine();
							// When the engine has a database connection, the object's database is
							// selected on it and committed before the statement runs.
							if (engine.DbConnection != null)
							{
								((OdbcToadConnection)Connection).SelectDatabase(engine.DbConnection, notifInfo.Trl);
								engine.Connection.CommitConnection(engine.DbConnection);
							}
							try
							{
								// The first result that carries an exception is rethrown. Only a
								// DatabaseException is caught below. success becomes true only
								// when at least one result arrived without an error.
								foreach(CommandResult result in engine.ExecuteScript(statement))
								{
									if(result.Exception != null)
									{
										throw result.Exception;
									}


									success = true;
								}

								if(success)
								{
									this.ScriptSuccessfull(engine);

									((DevExpress.XtraEditors.Controls.ListBoxItemCollection)(imageListBoxControl.Items)).Remove(item);

									NativeOdbcConnection odbcConnection = (NativeOdbcConnection)Connection.Db(ConnectionType.Default);
									try
									{
										if (odbcConnection.IsJetEngineConnection)
										{
											// since Jet engine is tracking or something, we need
											//	to wait for a while before we send notification that something has changed
											// see TOADMYSQL-315
											System.Threading.Thread.Sleep(5000);
										}
									}
									finally
									{
										Connection.Release(odbcConnection);
									}

									NotificationManager.DBObjectAlert(this, notifInfo.Trl,
										notifInfo.Activity, originalSql, notifInfo.CreateStatement, notifInfo.AlterStatement, notifInfo.Data);

									if (notifInfo.ExtraTrlCount > 0)
									{
										foreach (ITrl extra in notifInfo.ExtraTrls)
										{
											NotificationManager.DBObjectAlert(this, extra, notifInfo.Activity, null);
										}
									}
								}
							}
							catch(DatabaseException ex)
							{
								// Items run in reverse, so inserting at the front leaves the
								// messages in the list's forward order.
								if (ex.InnerException != null)
									errors.Insert(0, ex.InnerException.Message);
								else
									errors.Insert(0, ex.Message);
								this.ScriptFailed(engine);
							}
						}

						success = false;
						i--;
					}

					// One or more errors skip NotifySuccess and return false, even when other
					// items were dropped.
					if (errors.Count > 0)
					{
						StringBuilder sb = new StringBuilder();

						foreach (string error in errors)
						{
							sb.Append(error);
							sb.Append("\n");
						}

						ConfirmationForm.Show(System.Drawing.SystemIcons.Warning, sb.ToString());
						return false;
					}

					this.NotifySuccess();

					return true;
				}

				// A null script, or one rejected by CheckErrors, runs nothing.
				return false;
			}
		}
	}
}

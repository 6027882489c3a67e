/*
 * Warns the user when an open ODBC connection's driver reports an ODBC version below 3, and lets
 * them choose whether to go on. ShowDialog checks the connection state and calls
 * CorrectOdbcVersion, which records its outcome in a static flag. If a thread switch is needed,
 * ShowDialog moves to the UI thread through Global.Invoke before it shows the modal form. Continue
 * maps to OK and Cancel maps to Cancel, and only Cancel makes ShowDialog return false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc
{
  /// <summary>
  /// Declaration of class "OdbcDriverInfoDialog" with inheritance from BaseDialogForm.
  /// Represent custon dialog for iformation about drivers.
  /// </summary>
  public class OdbcDriverInfoDialog : BaseDialogForm
  {
    /// <summary>
    /// Matches ShowDialog's signature so the call can be re-dispatched through Global.Invoke.
    /// </summary>
    internal delegate bool ShowDialogDelegate(IDbConnection connection);
    #region vars
    /// <summary>
    /// Static, so it is shared across all instances and threads; each CorrectOdbcVersion call
    /// overwrites it, and ShowDialog reads it to pick the warning text.
    /// </summary>
    static private bool _failedVersionCheck;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pbImage;
    private System.Windows.Forms.Label messageLabel;
    private DevExpress.XtraEditors.SimpleButton btnContinue;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    #endregion vars

    #region constructor

    public OdbcDriverInfoDialog()
    {
      InitializeComponent();
      pbImage.Image = SystemIcons.Error.ToBitmap();
    }
    #endregion constructor

    /// <summary>
    /// "Dispose(bool)" method. Overrides that in declared base class
    /// Release all resources when 'disposing' is true.
    /// </summary>
    /// <param name="disposing">true, if managed resources should be released</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initialization of window components
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OdbcDriverInfoDialog));
      pbImage = new System.Windows.Forms.PictureBox();
      messageLabel = new System.Windows.Forms.Label();
      btnContinue = new DevExpress.XtraEditors.SimpleButton();
      btnCancel = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(pbImage)).BeginInit();
      SuspendLayout();
      // 
      // pbImage
      // 
      helpTopicProvider.SetHelpFile(pbImage, "");
      helpTopicProvider.SetHelpTopic(pbImage, "");
      resources.ApplyResources(pbImage, "pbImage");
      pbImage.Name = "pbImage";
      toolTip.SetSuperTip(pbImage, null);
      pbImage.TabStop = false;
      // 
      // messageLabel
      // 
      resources.ApplyResources(messageLabel, "messageLabel");
      helpTopicProvider.SetHelpFile(messageLabel, "");
      helpTopicProvider.SetHelpTopic(messageLabel, "");
      messageLabel.Name = "messageLabel";
      toolTip.SetSuperTip(messageLabel, null);
      messageLabel.UseMnemonic = false;
      // 
      // btnContinue
      // 
      resources.ApplyResources(btnContinue, "btnContinue");
      btnContinue.DialogResult = DialogResult.OK;
      helpTopicProvider.SetHelpFile(btnContinue, "");
      helpTopicProvider.SetHelpTopic(btnContinue, "");
      btnContinue.Name = "btnContinue";
      // 
      // btnCancel
      // 
      resources.ApplyResources(btnCancel, "btnCancel");
      btnCancel.DialogResult = DialogResult.Cancel;
      helpTopicProvider.SetHelpFile(btnCancel, "");
      helpTopicProvider.SetHelpTopic(btnCancel, "");
      btnCancel.Name = "btnCancel";
      // 
      // OdbcDriverInfoDialog
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(btnCancel);
      Controls.Add(btnContinue);
      Controls.Add(pbImage);
      Controls.Add(messageLabel);
      helpTopicProvider.SetHelpFile(this, "");
      helpTopicProvider.SetHelpTopic(this, "");
      Name = "OdbcDriverInfoDialog";
      toolTip.SetSuperTip(this, null);
      ((System.ComponentModel.ISupportInitialize)(pbImage)).EndInit();
      ResumeLayout(false);
    }

    internal static bool CorrectOdbcVersion(IDbConnection connection)
    {
      // The connection must be a NativeOdbcConnection, or the cast throws.
      NativeOdbcConnection nativeConnection = (NativeOdbcConnection)connection;
      // For example, "02.50" gives Major 2 and fails, while "03.80" passes; Version's constructor
      // throws on an unparsable string.
      Version version = new Version(nativeConnection.DriverInformation.DriverSupportedODBCVersion);
      if (version.Major < 3)
      {
        _failedVersionCheck = true;
        return false;
      }
      _failedVersionCheck = false;
      return true;
    }

    /// <summary>
    /// Determines whether to show the dialog or not and if to use it then to do that
    /// </summary>
    /// <param name="connection"></param>
    /// <returns>true if continue the connection sucsessfully</returns>
    internal static bool ShowDialog(IDbConnection connection)
    {
      // A connection that is not open skips the check and counts as success.
      if (connection.State.Equals(ConnectionState.Open) && !CorrectOdbcVersion(connection))
      {
        if (Global.InvokeRequired)
          return (bool) Global.Invoke (new ShowDialogDelegate(ShowDialog), new object[] { connection });
        using (OdbcDriverInfoDialog dialog = new OdbcDriverInfoDialog())
        {
          if (_failedVersionCheck)
          {
            dialog.Text = Global.GetString(typeof(OdbcDriverInfoDialog), "Minimum driver version not met.");
            dialog.messageLabel.Text = Global.GetString(typeof(OdbcDriverInfoDialog), "Minimum driver version requirement not met.  You will still be able to connect, however some Toad features may not be available.");
          }
          
          // Any result other than Cancel counts as continuing.
          if (dialog.ShowDialog().Equals(DialogResult.Cancel))
            return false;
        }
      }
      return true;
    }


  }
}

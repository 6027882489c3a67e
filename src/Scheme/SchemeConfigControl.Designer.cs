using System.ComponentModel;

namespace Quest.Toad.Odbc.Scheme
{
    partial class SchemeConfigControl
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // this
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SchemeConfigControl";
            this.ResumeLayout(false);
        }
    }
}

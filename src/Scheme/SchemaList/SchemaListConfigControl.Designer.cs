namespace Quest.Toad.Odbc.Scheme.SchemaList
{
    public partial class SchemaListConfigControl : Quest.Toad.Odbc.Scheme.Editor.BaseDataConfigControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.ComboBoxEdit nameColumnEdit;
        private DevExpress.XtraEditors.ComboBoxEdit sourceTabEdit;
        private DevExpress.XtraEditors.ComboBoxEdit systemObjectColumnEdit;
        private DevExpress.XtraEditors.ComboBoxEdit commentColumnEdit;
        private DevExpress.XtraEditors.LabelControl sourceTabLabel;
        private DevExpress.XtraEditors.LabelControl systemObjectColumnLabel;
        private DevExpress.XtraEditors.LabelControl commentColumnLabel;
        private DevExpress.XtraEditors.LabelControl nameColumnLabel;
        private Quest.Toad.Odbc.Scheme.Editor.GlobalImageListComboBoxEdit imageListEdit;
        private DevExpress.XtraEditors.LabelControl imageListLabel;
        private DevExpress.XtraEditors.CheckEdit inInsightEdit;
        private DevExpress.XtraEditors.TextEdit objectDescriptionEdit;
        private DevExpress.XtraEditors.LabelControl objectDescriptionLabel;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

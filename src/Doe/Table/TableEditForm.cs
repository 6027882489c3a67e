/*
 * Declares the form's controls and lays them out: a top panel with the name/schema control and the
 * temporary-table check boxes, then a columns page and a constraints page, added to Pages in that
 * order. InitializeComponent also wires up the handlers defined in the script half of the class,
 * such as those for column changes, the temporary box, name changes, load and error selection.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Db;
using Quest.Toad.Doe.Base;
using Quest.Toad.Doe.Components;


namespace Quest.Toad.Odbc.Doe.Table
{
    /// <summary>
    /// Summary description for TableEditForm.
    /// </summary>
    public sealed partial class TableEditForm : BaseDoeForm
    {
        #region Designer components

        private IContainer components;
        private DoePageControl doePageControlColumns;
        private Panel panelTop;
        private NameSchemaControl nameSchemaControl;
        private Panel panelColumns;
        private TableColumnsControl tableColumnsControl;
        private ErrorProvider errorProvider;
        private DoePageControl doePageControlTable;
        private TableConstraintsControl tableConstraintsControl;
        private FlowLayoutPanel flowLayoutPanelTempTable;
        private CheckEdit checkEditDefault;
        private CheckEdit checkEditLocal;
        private CheckEdit checkEditGlobal;
        private CheckEdit checkEditTemporary;

        #endregion Designer components

        #region Constructor code

        public TableEditForm()
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates every control that the script
            // half of the class later reads.
            DatabaseType = ToadObjectType.Table.ToString();
        }

        #endregion Constructor code

        #region Destructor code

        protected override void Dispose(bool disposing)
        {
            // The container's components, such as the error provider, are disposed here before the
            // base class's Dispose is called.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Destructor code

        #region Designer code

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (TableEditForm));
            this.doePageControlColumns = new DoePageControl();
            this.panelColumns = new Panel();
            this.tableColumnsControl = new TableColumnsControl();
            this.panelTop = new Panel();
            this.flowLayoutPanelTempTable = new FlowLayoutPanel();
            this.checkEditTemporary = new CheckEdit();
            this.checkEditDefault = new CheckEdit();
            this.checkEditLocal = new CheckEdit();
            this.checkEditGlobal = new CheckEdit();
            this.nameSchemaControl = new NameSchemaControl();
            this.errorProvider = new ErrorProvider(this.components);
            this.doePageControlTable = new DoePageControl();
            this.tableConstraintsControl = new TableConstraintsControl();
            this.doePageControlColumns.SuspendLayout();
            this.panelColumns.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.flowLayoutPanelTempTable.SuspendLayout();
            ((ISupportInitialize) (this.checkEditTemporary.Properties)).BeginInit();
            ((ISupportInitialize) (this.checkEditDefault.Properties)).BeginInit();
            ((ISupportInitialize) (this.checkEditLocal.Properties)).BeginInit();
            ((ISupportInitialize) (this.checkEditGlobal.Properties)).BeginInit();
            ((ISupportInitialize) (this.errorProvider)).BeginInit();
            this.doePageControlTable.SuspendLayout();
            ((ISupportInitialize) (this)).BeginInit();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // doePageControlColumns
            // 
            this.doePageControlColumns.Controls.Add(this.panelColumns);
            this.doePageControlColumns.Controls.Add(this.panelTop);
            this.doePageControlColumns.Description = null;
            this.helpTopicProvider.SetHelpFile(this.doePageControlColumns, "");
            this.helpTopicProvider.SetHelpTopic(this.doePageControlColumns, "");
            this.doePageControlColumns.ImageIndex = 44;
            resources.ApplyResources(this.doePageControlColumns, "doePageControlColumns");
            this.doePageControlColumns.Name = "doePageControlColumns";
            this.doePageControlColumns.ShowLabel = false;
            this.doePageControlColumns.ShowPage = true;
            // 
            // panelColumns
            // 
            this.panelColumns.Controls.Add(this.tableColumnsControl);
            resources.ApplyResources(this.panelColumns, "panelColumns");
            this.helpTopicProvider.SetHelpFile(this.panelColumns, "");
            this.helpTopicProvider.SetHelpTopic(this.panelColumns, "");
            this.panelColumns.Name = "panelColumns";
            this.panelColumns.TabStop = true;
            // 
            // tableColumnsControl
            // 
            resources.ApplyResources(this.tableColumnsControl, "tableColumnsControl");
            this.helpTopicProvider.SetHelpFile(this.tableColumnsControl, "");
            this.helpTopicProvider.SetHelpTopic(this.tableColumnsControl, "");
            this.tableColumnsControl.IsAlter = false;
            this.tableColumnsControl.IsCreateLike = false;
            this.tableColumnsControl.Name = "tableColumnsControl";
            this.tableColumnsControl.Trl = null;
            this.tableColumnsControl.ColumnChanged += new System.EventHandler<Quest.Toad.Odbc.Doe.Table.ColumnChangedEventArgs>(this.tableColumnsControl_ColumnChanged);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.flowLayoutPanelTempTable);
            this.panelTop.Controls.Add(this.nameSchemaControl);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.helpTopicProvider.SetHelpFile(this.panelTop, "");
            this.helpTopicProvider.SetHelpTopic(this.panelTop, "");
            this.panelTop.Name = "panelTop";
            this.panelTop.TabStop = true;
            // 
            // flowLayoutPanelTempTable
            // 
            this.flowLayoutPanelTempTable.Controls.Add(this.checkEditTemporary);
            this.flowLayoutPanelTempTable.Controls.Add(this.checkEditDefault);
            this.flowLayoutPanelTempTable.Controls.Add(this.checkEditLocal);
            this.flowLayoutPanelTempTable.Controls.Add(this.checkEditGlobal);
            resources.ApplyResources(this.flowLayoutPanelTempTable, "flowLayoutPanelTempTable");
            this.helpTopicProvider.SetHelpFile(this.flowLayoutPanelTempTable, "");
            this.helpTopicProvider.SetHelpTopic(this.flowLayoutPanelTempTable, "");
            this.flowLayoutPanelTempTable.Name = "flowLayoutPanelTempTable";
            // 
            // checkEditTemporary
            // 
            this.helpTopicProvider.SetHelpFile(this.checkEditTemporary, "");
            this.helpTopicProvider.SetHelpTopic(this.checkEditTemporary, "");
            resources.ApplyResources(this.checkEditTemporary, "checkEditTemporary");
            this.checkEditTemporary.Name = "checkEditTemporary";
            this.checkEditTemporary.Properties.Caption = resources.GetString("checkEditTemporary.Properties.Caption");
            this.checkEditTemporary.CheckedChanged += new System.EventHandler(this.checkEditTemporary_CheckedChanged);
            // 
            // checkEditDefault
            // 
            resources.ApplyResources(this.checkEditDefault, "checkEditDefault");
            this.helpTopicProvider.SetHelpFile(this.checkEditDefault, "");
            this.helpTopicProvider.SetHelpTopic(this.checkEditDefault, "");
            this.checkEditDefault.Name = "checkEditDefault";
            this.checkEditDefault.Properties.Caption = resources.GetString("checkEditDefault.Properties.Caption");
            this.checkEditDefault.Properties.CheckStyle =
                DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditDefault.Properties.RadioGroupIndex = 0;
            // 
            // checkEditLocal
            // 
            resources.ApplyResources(this.checkEditLocal, "checkEditLocal");
            this.helpTopicProvider.SetHelpFile(this.checkEditLocal, "");
            this.helpTopicProvider.SetHelpTopic(this.checkEditLocal, "");
            this.checkEditLocal.Name = "checkEditLocal";
            this.checkEditLocal.Properties.Caption = resources.GetString("checkEditLocal.Properties.Caption");
            this.checkEditLocal.Properties.CheckStyle =
                DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditLocal.Properties.RadioGroupIndex = 0;
            this.checkEditLocal.TabStop = false;
            // 
            // checkEditGlobal
            // 
            resources.ApplyResources(this.checkEditGlobal, "checkEditGlobal");
            this.helpTopicProvider.SetHelpFile(this.checkEditGlobal, "");
            this.helpTopicProvider.SetHelpTopic(this.checkEditGlobal, "");
            this.checkEditGlobal.Name = "checkEditGlobal";
            this.checkEditGlobal.Properties.Caption =
                resources.GetString("checkEditGlobal.Properties.Caption");
            this.checkEditGlobal.Properties.CheckStyle =
                DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditGlobal.Properties.RadioGroupIndex = 0;
            this.checkEditGlobal.TabStop = false;
            // 
            // nameSchemaControl
            // 
            resources.ApplyResources(this.nameSchemaControl, "nameSchemaControl");
            this.helpTopicProvider.SetHelpFile(this.nameSchemaControl, "");
            this.helpTopicProvider.SetHelpTopic(this.nameSchemaControl, "");
            this.nameSchemaControl.Name = "nameSchemaControl";
            this.nameSchemaControl.NameLabel = "Name:";
            this.nameSchemaControl.ObjectName = "";
            this.nameSchemaControl.ObjectSchema = "";
            this.nameSchemaControl.SchemaLabel = "Schema:";
            this.nameSchemaControl.ShowName = true;
            this.nameSchemaControl.ShowSchema = true;
            this.nameSchemaControl.DatabaseObjectChanged +=
                new DevExpress.XtraEditors.Controls.ChangingEventHandler(
                    this.nameSchemaControl_DatabaseObjectChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // doePageControlTable
            // 
            this.doePageControlTable.Controls.Add(this.tableConstraintsControl);
            this.doePageControlTable.Description = null;
            this.helpTopicProvider.SetHelpFile(this.doePageControlTable, "");
            this.helpTopicProvider.SetHelpTopic(this.doePageControlTable, "");
            this.doePageControlTable.ImageIndex = 44;
            resources.ApplyResources(this.doePageControlTable, "doePageControlTable");
            this.doePageControlTable.Name = "doePageControlTable";
            this.doePageControlTable.ShowLabel = false;
            this.doePageControlTable.ShowPage = true;
            // 
            // tableConstraintsControl
            // 
            this.tableConstraintsControl.Columns = null;
            resources.ApplyResources(this.tableConstraintsControl, "tableConstraintsControl");
            this.helpTopicProvider.SetHelpFile(this.tableConstraintsControl, "");
            this.helpTopicProvider.SetHelpTopic(this.tableConstraintsControl, "");
            this.tableConstraintsControl.Name = "tableConstraintsControl";
            this.tableConstraintsControl.TabStop = false;
            this.tableConstraintsControl.Trl = null;
            // 
            // TableEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.doePageControlColumns);
            this.Controls.Add(this.doePageControlTable);
            this.helpTopicProvider.SetHelpFile(this, "toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Navigate_Object_Editors.htm");
            this.Name = "TableEditForm";
            this.Pages.AddRange(
                new DoePageControl[] {this.doePageControlColumns, this.doePageControlTable});
            this.ShowRefresh = false;
            this.ShowSqlPage = true;
            this.TopPanel = this.panelTop;
            this.Load += new System.EventHandler(this.TableEditForm_Load);
            this.SelectErrorContext += new Quest.Toad.Doe.SelectErrorContextHandler(this.TableEditForm_SelectErrorContext);
            this.Controls.SetChildIndex(this.doePageControlTable, 0);
            this.Controls.SetChildIndex(this.doePageControlColumns, 0);
            this.doePageControlColumns.ResumeLayout(false);
            this.panelColumns.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.flowLayoutPanelTempTable.ResumeLayout(false);
            ((ISupportInitialize) (this.checkEditTemporary.Properties)).EndInit();
            ((ISupportInitialize) (this.checkEditDefault.Properties)).EndInit();
            ((ISupportInitialize) (this.checkEditLocal.Properties)).EndInit();
            ((ISupportInitialize) (this.checkEditGlobal.Properties)).EndInit();
            ((ISupportInitialize) (this.errorProvider)).EndInit();
            this.doePageControlTable.ResumeLayout(false);
            ((ISupportInitialize) (this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer code
    }
}

/*
 * Hosts the scheme editor's header fields and its definition list, and exposes each editor control
 * through read-only properties for other code to load and save. The constructor builds the
 * designer layout first and then hands the definition list a callback that offers SQL statements
 * still lacking a definition. The version boxes share one validator, and the author box is resized
 * with its panel.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;

using Quest.Toad.Controls;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Processing;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	internal sealed partial class SchemeDataControl : BaseUserControl
	{
		public SchemeDataControl()
		{
			this.InitializeComponent();

			// This runs after InitializeComponent because definitionControl does not exist until
			// then.
			this.definitionControl.NewItem = new DataDefinitionControl.NewItemHandler(this.NewItem);
		}

		/// <summary>
		/// Returns null when no statement is left to add or the picker is not confirmed with OK.
		/// </summary>
		private DataDefinitionItem NewItem(Object sender, EventArgs args)
		{
			using(new Busy())
			{
				ComboBoxEdit comboBox = new ComboBoxEdit();
				comboBox.Properties.Sorted = true;
				comboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

				// Only statements outside the DB2, MySQL, SQL Server and Oracle namespaces are
				// offered.
				foreach(string sqlId in Sql.AvailableSql)
				{
					if (((!sqlId.StartsWith("Quest.Toad.DB2.")) &&
						(!sqlId.StartsWith("Quest.Toad.MySQL.")) &&
						(!sqlId.StartsWith("Quest.Toad.SqlServer.")) &&
						(!sqlId.StartsWith("Quest.Toad.Oracle."))))
					{
						// A linear scan of the existing definitions drops any id that already has
						// one, so the same statement is never listed twice.
						bool exists = false;
						foreach(DataDefinitionItem i in this.definitionControl.DataDefinitions)
						{
							if (i.Id == sqlId)
							{
								exists = true;
								break;
							}
						}

						if (!exists)
						{
							Sql sql = Sql.Get(sqlId);
							comboBox.Properties.Items.Add(sql);
						}
					}
				}
				// Nothing to add when every statement has a definition.
				if (comboBox.Properties.Items.Count == 0)
					return null;
				// Preselecting the first entry opens the dialog with a choice already made; the
				// hidden text editor lets the user change it only from the list.
				comboBox.EditValue = comboBox.Properties.Items[0];
				if (ConfirmationForm.Show(
					Confirmations.Question, ConfirmationButtons.OkCancel, 
					SystemIcons.Question, Global.ApplicationTitle,
					Global.GetString(typeof(SchemeDataControl), "Select the SQL statement you want to add a definition for:"), 
					null, comboBox)
					== DialogResult.OK)
				{
					Sql sql = (Sql)comboBox.EditValue;
					// The new item starts with an empty DataDefinition, labelled with the chosen
					// statement's name and description.
					return new DataDefinitionItem(new DataDefinition(), sql.Name, sql.Description);
				}

				return null;
			}
		}

        /// <summary>
        /// Shared by the version, minimum version and maximum version boxes. Blank or
        /// whitespace-only text passes. Text that fails to parse, or parses to Major, Minor and
        /// Build all zero, sets Cancel, which keeps focus in the box.
        /// </summary>
        internal static void versionEdit_Validating(object sender, CancelEventArgs e)
        {
            TextEdit c = (TextEdit)sender;
            string txt = c.Text;
            if (txt != null)
            {
                txt = txt.Trim();
            }

            if (!string.IsNullOrEmpty(txt))
            {
                try
                {
                    DatabaseVersion m = new DatabaseVersion(txt);
                    if ((m.Major == 0) && (m.Minor == 0) && (m.Build == 0))
                    {
                        e.Cancel = true;
                    }
                }
                catch
                {
                    e.Cancel = true;
                }
            }
        }

		#region Properties

		/// <summary>
		/// These expose the designer controls so callers can read and set values without reaching
		/// into the layout.
		/// </summary>
		public ComboBoxEdit UserTypeEdit
		{
			get { return this.userTypeEdit; }
		}

		public TextEdit AuthorEdit
		{
			get { return this.authorEdit; }
		}

		public TextEdit VersionEdit
		{
			get { return this.versionEdit; }
		}

		public TextEdit TypeEdit
		{
			get { return this.typeEdit; }
		}

		public TextEdit MaximumVersionEdit
		{
			get { return this.maximumVersionEdit; }
		}

		public TextEdit MinimumVersionEdit
		{
			get { return this.minimumVersionEdit; }
		}

		public TextEdit LocaleEdit
		{
			get { return this.localeEdit; }
		}

		public TextEdit EndQuoteEdit
		{
			get { return this.endQuoteEdit; }
		}

		public TextEdit StartQuoteEdit
		{
			get { return this.startQuoteEdit; }
		}

		public CheckEdit UsesOwnerEdit
		{
			get { return this.usesOwnerEdit; }
		}

		public DataDefinitionControl DefinitionControl
		{
			get
			{
				return this.definitionControl;
			}
		}

		public TextEdit BatchTerminatorEdit
		{
			get
			{
				return this.batchTerminatorEdit;
			}
		}

		public TextEdit StatementTerminatorEdit
		{
			get
			{
				return this.statementTerminatorEdit;
			}
		}

		public TextEdit ParameterMarkerEdit
		{
			get
			{
				return this.parameterMarkerEdit;
			}
		}

		#endregion

		private void topPanel_Resize(object sender, EventArgs e)
		{
			// This keeps a three-pixel right margin; for example, a panel width of 400 with the
			// box at Left 100 gives a width of 297.
			this.authorEdit.Width = this.topPanel.Width - 3 - this.authorEdit.Left;
		}
	}
}

/*
 * Builds and runs the CREATE TABLE script for the table editor form. GetScript first checks the
 * name through CheckForErrors, and if that finds errors it returns a script that holds only two
 * error notes. Otherwise it assembles CREATE [GLOBAL|LOCAL] [TEMPORARY] TABLE name ( columns,
 * primary key, constraints ) from the name/schema, columns and constraints controls.
 * CreateColumns, FormatIntervalType and CreateTableConstraints all append to one NotificationInfo,
 * so the order of their calls fixes the order of the clauses. Execute calls GetScript, checks
 * version control, switches to the selected database, runs each statement and then tells listeners
 * about the changed object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;
using Quest.Toad.Doe.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Doe;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Processing;
using System.Threading;

namespace Quest.Toad.Odbc.Doe.Table
{
    public sealed partial class TableEditForm
    {
        /// <summary>
        /// Object type string used both when building the parser for a new table and when
        /// HandleType decides whether an object belongs to this editor.
        /// </summary>
        private const string TableType = "TABLE";

        #region Code that helps BaseDoeForm

        /// <summary>
        /// Passes the form's object reference to the name, columns and constraints controls, and
        /// copies the alter and create-like modes to the columns control.
        /// </summary>
        protected override void Initialize()
        {
            nameSchemaControl.Trl = this.Trl;

            tableColumnsControl.IsAlter = IsAlter;
            tableColumnsControl.IsCreateLike = IsCreateLike;
            if (IsCreateLike)
            {
                // The name box is emptied for a create-like copy, so CheckForErrors reports a
                // missing name until the user enters one.
                nameSchemaControl.ObjectName = string.Empty;
            }
            tableColumnsControl.Trl = this.Trl;

            // For connections whose ODBC database type equals this value, compared without regard
            // to case, the constraints page is both hidden and removed from Pages.
            if (Trl.Connection is OdbcToadConnection &&
                ((OdbcToadConnection)Trl.Connection).OdbcDBType.
                Equals("Excel", StringComparison.InvariantCultureIgnoreCase))
            {
                doePageControlTable.Visible = false;
                Pages.Remove(doePageControlTable);
            }

            tableConstraintsControl.Trl = this.Trl;
        }

        /// <summary>
        /// Claims an object only when it comes from this form's connection, has the table type and
        /// names an object, so an empty object name returns false.
        /// </summary>
        protected override bool HandleType(ITrl trl)
        {
            if (trl.Connection == Connection && trl.Parser.Type == TableType && !string.IsNullOrEmpty(trl.Parser.DatabaseObject))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears earlier error icons and validates the input. It returns either a script with
        /// errors only or one NotificationInfo holding the full CREATE TABLE statement.
        /// </summary>
        public override ScriptInfo GetScript()
        {
            errorProvider.Clear();
            ScriptInfo script = new ScriptInfo();
            // perform error checking
            CheckForErrors(script);

            NotificationInfo ninfo;
            // With errors, the script carries only the two localized notes and no SQL; Execute
            // runs no text that begins with "--".
            if (script.Errors.Count > 0)
            {
                ninfo = new NotificationInfo(ObjectActivity.None, Trl);
                ninfo.Append(Global.GetString(GetType(), "-- Errors encountered generating script"));
                ninfo.Append("\n");
                ninfo.Append(Global.GetString(GetType(), "-- Select items in the error list to the left"));
                script.NotificationInfo.Add(ninfo);
                return script;
            }

            if (IsCreate)
            {
                ITrlScheme scheme = Connection.Scheme;

                TrlParser parser = new TrlParser(Connection.TypeTrl);
                parser.Type = TableType;
                parser.Schema = nameSchemaControl.ObjectSchema;
                string objectName = nameSchemaControl.ObjectName;
                // A dotted name is split: the first part goes to Extra and the second, unquoted,
                // becomes the object name. For example, "db.orders" gives Extra {"db"} and object
                // "orders"; any parts after the second are not used.
                string[] splittedName = objectName.Split('.');
                if(splittedName.Length > 1)
                {
                    parser.Extra = new[] { splittedName[0] };
                    parser.DatabaseObject = scheme.Unquote(Connection, splittedName[1],true);
                }
                else
                {
                    parser.DatabaseObject = scheme.Unquote(Connection, nameSchemaControl.ObjectName, true);                    
                }

                // The object reference built from the parser becomes the notification's target,
                // and GetObjectName formats it into the CREATE statement.
                ITrl tableTrl = TrlScheme.CreateTrl(parser.Trl, Connection);

                ninfo = new NotificationInfo(ObjectActivity.None, tableTrl);
                ninfo.Append("CREATE ");
                
                // Temporary tables get a prefix: GLOBAL or LOCAL when that radio option is checked
                // and nothing for the default option. For example, the global option gives "CREATE
                // GLOBAL TEMPORARY TABLE ".
                if(checkEditTemporary.Checked)
                {
                    string tempTableType = string.Empty;
                    if (checkEditGlobal.Checked)
                    {
                        tempTableType = "GLOBAL ";                        
                    }
                    else if (checkEditLocal.Checked)
                    {
                        tempTableType = "LOCAL ";
                    }
                    ninfo.Append(string.Format("{0}{1} ", tempTableType, "TEMPORARY"));
                }
                ninfo.Append("TABLE ");
                
                ninfo.Append(scheme.GetObjectName(tableTrl, scheme));
                ninfo.Append(" (\n");

                // Columns are written first because CreateTableConstraints begins its primary key
                // clause with a ",\n" separator.
                CreateColumns(ninfo, script);
                CreateTableConstraints(ninfo, script);
            }
            else
            {
                ninfo = new NotificationInfo(ObjectActivity.Modify, Trl);
            }

            // Appended in both branches, just before the single NotificationInfo is added to the
            // script.
            ninfo.Append(" \n) ");
            script.NotificationInfo.Add(ninfo);

            return script;
        }

        /// <summary>
        /// Appends one line per column in this order: name (quoted only when the scheme says it
        /// needs quoting), type, optional length or precision/scale, default, and NOT NULL. The
        /// ",\n" separator is written before every column but the first, so no comma is left
        /// trailing.
        /// </summary>
        private void CreateColumns(NotificationInfo ninfo, ScriptInfo si)
        {
            bool first = true;            
            foreach (ColumnProperties column in tableColumnsControl.Columns)
            {
                if (!first)
                {
                    ninfo.Append(",\n");
                }
                first = false;
                ITrlScheme scheme = Connection.Scheme;
                ninfo.Append("\t");
                if(scheme.NeedsQuoteInSql(Connection, column.ColumnName))
                {
                    ninfo.Append(scheme.Quote(Connection, column.ColumnName, true));                    
                }
                else
                {
                    ninfo.Append(column.ColumnName);
                }
                
                ninfo.Append(" ");

                string typeName = column.DataType.Name;
                bool appendLengthAfterType = true;
                // Interval types are rebuilt word by word so their precisions end up inside the
                // type name; see FormatIntervalType.
                if (typeName.StartsWith("Interval", StringComparison.InvariantCultureIgnoreCase))
                {
                    ninfo.Append(FormatIntervalType(typeName, column));
                }
                else if (typeName.Contains("()"))
                {
                    // An empty "()" takes the length, so "Varchar()" with Length 20 becomes
                    // "Varchar(20)". The flag then stops a second " (20)" from being added below.
                    ninfo.Append(typeName.Replace("()", string.Format("({0})",column.Length)));
                    appendLengthAfterType = false;
                }
                else
                {
                    ninfo.Append(typeName);   
                }

                // Other types with a visible length get it after a space, for example "Char (10)".
                if(column.LengthVisible)
                {
                    if(appendLengthAfterType)
                    {
                        ninfo.Append(string.Format(" ({0})",column.Length));
                    }
                }

                // Precision is written as " (p, s)" when scale is shown, for example " (10, 2)".
                // Without scale, interval types are skipped here because FormatIntervalType has
                // already placed their precision.
                if(column.PrecisionVisible)
                {
                    if(column.ScaleVisible)
                        ninfo.Append(string.Format(" ({0}, {1})",column.Precision,column.Scale));
                    else if (typeName.IndexOf("interval", StringComparison.InvariantCultureIgnoreCase) < 0)
                        ninfo.Append(string.Format(" ({0})",column.Precision));
                        
                }

                // Defaults for types whose name starts with Char or Varchar are wrapped in single
                // quotes. All other defaults are written exactly as typed, so numbers and
                // expressions pass through.
                if(!string.IsNullOrEmpty(column.DefaultValue))
                {
                    if (typeName.StartsWith("Char", StringComparison.InvariantCultureIgnoreCase) ||
                        typeName.StartsWith("Varchar", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ninfo.Append(string.Format(" DEFAULT '{0}'", column.DefaultValue));
                    }
                    else
                    {
                        ninfo.Append(string.Format(" DEFAULT {0}",column.DefaultValue));
                    }
                }

                if(column.NotNull)
                {
                    ninfo.Append(" NOT NULL ");
                }
            }
        }

        /// <summary>
        /// Rewrites an interval type name by walking its space-separated words with a position
        /// counter. The word at position 1 (unless it is "fraction") and any later word holding
        /// "(%d)" lose the placeholder and take a precision: Precision at position 1,
        /// SecondaryPrecision after that, or none when the value is not positive. All other words
        /// are copied unchanged. For example, "Interval Day(%d) to Second(%d)" with Precision 2 and
        /// SecondaryPrecision 6 gives "Interval Day(2) to Second(6) ".
        /// </summary>
        private string FormatIntervalType(string typeName, ColumnProperties columnProperties)
        {
            // Null or empty input is returned unchanged.
            if(string.IsNullOrEmpty(typeName))
            {
                return typeName;
            }
            var intervalType = new StringBuilder();

            var words = typeName.Split(' ');
            int intervalIndex = 0;

            //type name should be separated by words: first is type and second should be type or (%d)
            foreach (var word in words)
            {
                if ((intervalIndex == 1 && !word.Equals("fraction", StringComparison.InvariantCultureIgnoreCase)) || (intervalIndex > 1 && word.Contains("(%d)")))
                {
                    string typeWord = word;
                    if(typeWord.Contains("(%d)"))
                    {
                        // Keeps the text before the first '(', so "Second(%d)" becomes "Second".
                        typeWord = word.Substring(0, word.IndexOf('('));
                    }

                    intervalType.Append(typeWord);

                    //user precision with date type
                    if(intervalIndex == 1 && columnProperties.Precision > 0)
                    {
                        intervalType.Append("(");
                        intervalType.Append(columnProperties.Precision);
                        intervalType.Append(") ");
                    }
                    //use secondary precision for fraction
                    else if (intervalIndex > 1 && columnProperties.SecondaryPrecision > 0)
                    {
                        intervalType.Append("(");
                        intervalType.Append(columnProperties.SecondaryPrecision);
                        intervalType.Append(") ");                    
                    }
                    else
                    {
                        intervalType.Append(" ");
                    }
                }
                else
                {
                    intervalType.Append(word + " ");
                }
                intervalIndex++;
            }

            return intervalType.ToString();
        }
        /// <summary>
        /// Appends the primary key clause and then one clause per constraint, each after a ",\n"
        /// separator. A constraint can combine, in this order, a name, a UNIQUE list, a CHECK
        /// expression, FOREIGN KEY ... REFERENCES with MATCH and ON DELETE/UPDATE actions, and
        /// DEFERRABLE.
        /// </summary>
        private void CreateTableConstraints(NotificationInfo ninfo, ScriptInfo si)
        {
            CommaDelimitedStringCollection names = new CommaDelimitedStringCollection();
            ITrlScheme scheme = Connection.Scheme;
            // The primary key list comes from columns whose PrimaryKey value equals 1; when there
            // are none, no clause is written.
            if (! string.IsNullOrEmpty(GetPrimaryKeyColumnList()))
            {
                ninfo.Append(",\n");
                ninfo.Append("\t");
                ninfo.Append(string.Format(" PRIMARY KEY ({0})", GetPrimaryKeyColumnList()));
            }

            bool first = true;
            foreach (ConstraintProperties constraint in tableConstraintsControl.Constraints)
            {
                // The first constraint gets a separator only when columns exist; every later one
                // always gets one.
                if ((first && tableColumnsControl.Columns.Count > 0) || !first)
                {
                    ninfo.Append(",\n");
                }
                first = false;

                ninfo.Append("\t");
                // A name equal to the localized "Unnamed" placeholder counts as no name, so no
                // CONSTRAINT prefix is written.
                if (!string.IsNullOrEmpty(constraint.ConstraintName) &&
                    constraint.ConstraintName != Global.GetString(typeof(TableEditForm), "Unnamed"))
                {
                    ninfo.Append(string.Format(" CONSTRAINT {0}", constraint.ConstraintName));
                }

                if (constraint.Unique != null && constraint.Unique.Count > 0)
                {
                    // The shared collection is cleared so names from the previous constraint do
                    // not carry over.
                    names.Clear();
                    foreach (ITrl trl in constraint.Unique)
                    {
                        if (scheme.NeedsQuoteInSql(Connection,trl.Name))
                        {
                            names.Add(scheme.Quote(Connection, trl.Name, true));
                        }
                        else
                        {
                            names.Add(trl.Name);
                        }
                    }
                    ninfo.Append(string.Format(" UNIQUE ({0})", names));
                }

                if (!string.IsNullOrEmpty(constraint.CheckExpression))
                {
                    ninfo.Append(string.Format(" CHECK ({0})", constraint.CheckExpression));
                }

                // A foreign key clause needs both a reference schema and a reference table. The
                // helpers below record a script error when a column list is missing.
                if (constraint.ReferenceSchema != null && constraint.ReferenceTable != null)
                {
                    string foreignKey = GetForeignKeyColumnList(constraint, si);

                    string referenceList = GetReferenceColumnList(constraint, si);

                    // An empty reference list leaves out the parentheses, so only the referenced
                    // table name follows REFERENCES.
                    if (!string.IsNullOrEmpty(referenceList))
                    {
                        referenceList = string.Format("({0})", referenceList);
                    }

                    ninfo.Append(string.Format(" FOREIGN KEY ({0}) REFERENCES {1} {2}", foreignKey, scheme.GetObjectName(constraint.ReferenceTable, scheme), referenceList));
                    // Enum member names are written in upper case; Match None and the NoAction
                    // actions write no clause.
                    if (constraint.Match != MatchEnum.None)
                    {
                        ninfo.Append(string.Format(" MATCH {0}", constraint.Match.ToString().ToUpper()));
                    }
                    if (constraint.OnDeleteAction != ConstraintActionEnum.NoAction)
                    {
                        ninfo.Append(string.Format(" ON DELETE {0}", constraint.OnDeleteAction.ToString().ToUpper()));
                    }
                    if (constraint.OnUpdateAction != ConstraintActionEnum.NoAction)
                    {
                        ninfo.Append(string.Format(" ON UPDATE {0}", constraint.OnUpdateAction.ToString().ToUpper()));
                    }
                }

                // Deferrable constraints also write INITIALLY followed by the upper-cased
                // Initially value.
                if (constraint.Deferrable)
                {
                    ninfo.Append(string.Format(" DEFERRABLE INITIALLY {0}", constraint.Initially.ToString().ToUpper()));
                }
            }
        }
        #endregion

        #region Code that extends BaseDoeForm

        /// <summary>
        /// The only check is for a missing name. The error points at the columns page and the name
        /// box, and the same text appears as an error icon next to that box.
        /// </summary>
        private void CheckForErrors(ScriptInfo script)
        {
            if (string.IsNullOrEmpty(nameSchemaControl.ObjectName))
            {
                ScriptError error = new ScriptError(Global.GetString(typeof(TableEditForm), "Missing Name"), Global.GetString(typeof(TableEditForm), "You need to enter a name"), doePageControlColumns,
                                                nameSchemaControl, nameSchemaControl.NameControl as Control);
                script.Errors.Add(error);
                errorProvider.SetError(nameSchemaControl.NameControl as Control, error.Description);
            }
        }

        /// <summary>
        /// Runs when an error is picked in the error list. If the error's ExtraContext is a
        /// Control, that control gets the error icon and the focus; the foreign key errors pass
        /// null, so nothing is selected for them.
        /// </summary>
        private void TableEditForm_SelectErrorContext(object sender, SelectErrorContextArgs args)
        {
            if (args.Context.ExtraContext != null)
            {
                Control control = args.Context.ExtraContext as Control;
                if (control != null)
                {
                    errorProvider.SetError(control, args.ScriptError.Description);
                    control.Select();                                           
                }
            }
        }

        /// <summary>
        /// When creating a table, focus goes to the name/schema control.
        /// </summary>
        private void TableEditForm_Load(object sender, EventArgs e)
        {
            if (IsCreate)
            {
                Focus();
                nameSchemaControl.Focus();
                ActiveControl = nameSchemaControl;
            }
        }

        /// <summary>
        /// Hands the columns control's current collection to the constraints control after every
        /// column change, keeping the two lists in step.
        /// </summary>
        private void tableColumnsControl_ColumnChanged(object sender, ColumnChangedEventArgs e)
        {
            tableConstraintsControl.Columns = tableColumnsControl.Columns;
        }

        /// <summary>
        /// Returns the names of columns whose PrimaryKey equals 1, separated by commas and quoted
        /// where the scheme requires. Returns an empty string when there are none.
        /// </summary>
        private string GetPrimaryKeyColumnList()
        {
            CommaDelimitedStringCollection names = new CommaDelimitedStringCollection();
            ITrlScheme scheme = Connection.Scheme;
            foreach (ColumnProperties column in tableColumnsControl.Columns)
            {
                if (column.PrimaryKey == 1)
                {
                    if (scheme.NeedsQuoteInSql(Connection, column.ColumnName))
                    {
                        names.Add(scheme.Quote(Connection, column.ColumnName, true));
                    }
                    else
                    {
                        names.Add(column.ColumnName);
                    }
                    
                }
            }

            return names.ToString();
        }

        /// <summary>
        /// Returns the foreign key column names, separated by commas and quoted as needed. When the
        /// list is null it records a "Foreign Key Error" against the second page and the
        /// constraints control, and returns the message text, which then appears inside the FOREIGN
        /// KEY parentheses.
        /// </summary>
        private string GetForeignKeyColumnList(ConstraintProperties constraintProperties, ScriptInfo si)
        {
            CommaDelimitedStringCollection names = new CommaDelimitedStringCollection();
            ITrlScheme scheme = Connection.Scheme;
            if (constraintProperties.ForeignKeyColumns == null)
            {
                string message = Global.GetString(typeof(TableEditForm), "Missing source columns");
                ScriptError error = new ScriptError("Foreign Key Error", message, Pages[1],
                                                    tableConstraintsControl, null);
                si.Errors.Add(error);
                return message;
            }

            foreach (ITrl trl in constraintProperties.ForeignKeyColumns)
            {
                if (scheme.NeedsQuoteInSql(Connection, trl.Name))
                {
                    names.Add(scheme.Quote(Connection, trl.Name, true));
                }
                else
                {
                    names.Add(trl.Name);
                }                
            }
            return names.ToString();
        }

        /// <summary>
        /// Works like GetForeignKeyColumnList, but for the referenced columns; the caller wraps the
        /// result in parentheses only when it is not empty.
        /// </summary>
        private string GetReferenceColumnList(ConstraintProperties constraintProperties, ScriptInfo si)
        {
            CommaDelimitedStringCollection names = new CommaDelimitedStringCollection();
            ITrlScheme scheme = Connection.Scheme;
            if (constraintProperties.ReferenceColumns == null)
            {
                string message = Global.GetString(typeof(TableEditForm), "Missing reference columns");
                ScriptError error = new ScriptError("Foreign Key Error", message, Pages[1],
                                                    tableConstraintsControl, null);
                si.Errors.Add(error);
                return message;
            }

            foreach (ITrl trl in constraintProperties.ReferenceColumns)
            {
                if (scheme.NeedsQuoteInSql(Connection, trl.Name))
                {
                    names.Add(scheme.Quote(Connection, trl.Name, true));
                }
                else
                {
                    names.Add(trl.Name);
                }               
            }
            return names.ToString();
        }

        #endregion

        /// <summary>
        /// The default, GLOBAL and LOCAL radio options are enabled only while the temporary box is
        /// checked.
        /// </summary>
        private void checkEditTemporary_CheckedChanged(object sender, EventArgs e)
        {
            checkEditDefault.Enabled = checkEditGlobal.Enabled = checkEditLocal.Enabled = checkEditTemporary.Checked;
        }

        /// <summary>
        /// Builds the script, runs it and notifies listeners, all inside a Busy scope. It returns
        /// false when the script fails its checks, the object is not at the latest version-control
        /// revision, or the driver throws NativeOdbcException. Otherwise it returns true, even when
        /// nothing ran. Other exception types propagate to the caller.
        /// </summary>
        public override bool Execute()
        {
            using (new Busy())
            {
                //get script
                ScriptInfo script = GetScript();

                // Nothing runs unless there is a script and CheckErrors passes it.
                if (script != null && CheckErrors(script))
                {
                    string scriptText = script.ToString();

                    // Becomes true once any statement completes, and gates the success handling
                    // below.
                    bool statementExecuted = false;
                    //execute script
                    if (scriptText.Length != 0 && !scriptText.StartsWith("--"))
                    {
                        ScriptEngine engine = CreateScriptEngine();

                        //check source control status
                        try
                        {
                            foreach (NotificationInfo n in script.NotificationInfo)
                            {
                                // For checked-out objects under version control, a stale local
                                // copy stops the whole run before any SQL is sent.
                                if (CheckedOut && VersionControl.RepositoryManager.IsControlled(n.Trl))
                                {
                                    VersionControl.RepositoryManager manager =
                                        VersionControl.RepositoryManager.GetManager(n.Trl, true);

                                    if (manager != null && !manager.HaveLatestRevision(n.Trl, n.OriginalSql))
                                    {
                                        return false;
                                    }
                                }
                            }

                            // Before running, the connection switches to the database chosen in
                            // the schema box, and that change is committed.
                            if (engine.DbConnection != null)
                            {                              
                                engine.DbConnection.ChangeDatabase(nameSchemaControl.SchemaControl.SelectedItem.ToString());
                                engine.Connection.CommitConnection(engine.DbConnection);
                            }

                            // The first failed statement's exception is rethrown, which ends the
                            // loop; a NativeOdbcException lands in the catch below.
                            foreach (CommandResult result in engine.ExecuteScript(scriptText))
                            {
                                if (result.Exception != null)
                                {
                                    throw result.Exception;
                                }
                                statementExecuted = true;
                            }

                            if (statementExecuted)
                            {
                                //we call ScriptSuccessfull before notifying interested parties because some people make catalog changes in ScriptSuccessful (like Schema Doe)
                                ScriptSuccessfull(engine);

                                NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Normal);
                                try
                                {
                                    // When the connection reports this engine flag, the thread
                                    // waits five seconds before notifying; the connection is
                                    // released in finally either way.
                                    if (conn.IsJetEngineConnection)
                                    {
                                        Thread.Sleep(5000);
                                    }
                                }
                                finally
                                {
                                    Connection.Release(conn);
                                }

                                // Each notification goes to listeners. For activities other than
                                // Drop that have a create statement, an object implementing
                                // ITrlSource supplies its RecreateSource in place of that
                                // statement.
                                foreach (NotificationInfo n in script.NotificationInfo)
                                {
                                    string createStatement = n.CreateStatement;
                                    if (n.Activity != ObjectActivity.Drop && createStatement != null)
                                    {
                                        ITrlSource source = n.Trl as ITrlSource;
                                        if (source != null)
                                        {
                                            createStatement = source.RecreateSource;
                                        }
                                    }
                                    NotificationManager.DBObjectAlert(this,
                                                                      n.Trl,
                                                                      n.Activity,
                                                                      n.OriginalSql,
                                                                      createStatement,
                                                                      n.AlterStatement,
                                                                      n.Data);
                                }
                            }
                        }
                        catch (NativeOdbcException nde)
                        {
                            // Shows the driver message, passes the failure to ScriptFailed, and
                            // returns false without calling NotifySuccess.
                            ConfirmationForm.Show(SystemIcons.Error, nde.Message);

                            ScriptFailed(engine);
                            return false;
                        }
                    }

                    // NotifySuccess runs only when at least one statement ran.
                    if (statementExecuted)
                    {
                        NotifySuccess();
                    }                  

                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Keeps the form's DatabaseObject in step with the name box, and uses the localized
        /// "&lt;Untitled&gt;" placeholder when the box is empty.
        /// </summary>
        private void nameSchemaControl_DatabaseObjectChanged(object sender, ChangingEventArgs e)
        {
            if (!string.IsNullOrEmpty((string)e.NewValue))
            {
                DatabaseObject = (string)e.NewValue;
            }
            else
            {
                DatabaseObject = Global.GetString(typeof (TableEditForm), "<Untitled>");
            }
        }
    }
}

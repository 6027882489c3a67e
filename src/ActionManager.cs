/*
 * Enables, disables and relabels ODBC menu and toolbar items, and runs a stored procedure picked
 * in the schema view. ReadOnlyIdleDelegate is called for each item with its UIActionEntry. It sets
 * Enabled, Caption and ImageIndex from the item name and the OdbcToadConnection's database type.
 * ExecuteProcedure reads the procedure's parameters from the connection, gets input values through
 * StatementParameters, builds a call statement and runs it in a new editor document.
 * StatementParameters shows the bind-variable dialog on the UI thread, going through Global.Invoke
 * when called from another thread.
 */
using System;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Editor;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Controls;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.ProcedureList;
using System.Text;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Quest.Toad.Odbc.Scheme.IndexTab;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.Odbc
{
	public static class ActionManager
	{
		/// <summary>
		/// Items with no action entry, or whose connection is not an OdbcToadConnection, are left
		/// unchanged. The first chain sets Enabled from the database type. The second chain then
		/// overwrites Enabled for the three procedure items, so the "text" check has no effect on
		/// those.
		/// </summary>
		public static void ReadOnlyIdleDelegate(BarItem item)
		{
			UIActionEntry action = UIActionEntry.GetUIActionEntry(item);
			if (action != null)
			{
				IActionConnection conn = action.UIInvocationPoint.GetConnection();
				OdbcToadConnection connection = conn.Connection as OdbcToadConnection;
				if (connection != null)
				{
					// View DDL items are disabled for the "text" and "excel" types. Any other item
					// not handled by a later branch is disabled only for "text".
					if (item.Name.Equals("createview", StringComparison.CurrentCultureIgnoreCase) || item.Name.Equals("alterview", StringComparison.CurrentCultureIgnoreCase)
						|| item.Name.Equals("dropview", StringComparison.CurrentCultureIgnoreCase))
						item.Enabled = !connection.OdbcDBType.Equals("text", StringComparison.CurrentCultureIgnoreCase) && !connection.OdbcDBType.Equals("excel", StringComparison.CurrentCultureIgnoreCase);
					else if (item.Name.Equals("createsynonymlinks", StringComparison.InvariantCultureIgnoreCase))
					{
						item.Enabled = connection.EnableSynonyms;
					}
					else
						item.Enabled = !connection.OdbcDBType.Equals("text", StringComparison.CurrentCultureIgnoreCase);

					if (item.Name.Equals("createprocedure", StringComparison.CurrentCultureIgnoreCase))
					{
						item.Enabled = connection.SupportProcedureSource;
					}
					else if (item.Name.Equals("alterprocedure", StringComparison.CurrentCultureIgnoreCase))
					{
						// Alter and drop are enabled only when the first selected object is a
						// ProcedureTrl, whatever the database type.
						ITrl[] trls = action.UIInvocationPoint.GetDataTrls();
						if (trls != null && trls.Length > 0 && trls[0] is ProcedureTrl)
						{
							item.Enabled = true;
						}
						else
						{
							item.Enabled = false;
						}
					}
					else if (item.Name.Equals("dropprocedure", StringComparison.CurrentCultureIgnoreCase))
					{
						ITrl[] trls = action.UIInvocationPoint.GetDataTrls();
						if (trls != null && trls.Length > 0 && trls[0] is ProcedureTrl)
						{
							item.Enabled = true;
						}
						else
						{
							item.Enabled = false;
						}
					}
					// When the type name contains "Vertica", the procedure items are shown as
					// function items, matching the SELECT form that ExecuteProcedure builds for
					// that type.
					if (connection.OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						if (item.Name.Equals("createprocedure", StringComparison.CurrentCultureIgnoreCase))
						{
							item.Caption = "Create Function";
							item.ImageIndex = CompositeImageManager.CompositeImageIndex(new int[] { 62, 87 });
						}
						else if (item.Name.Equals("alterprocedure", StringComparison.CurrentCultureIgnoreCase))
						{
							item.Caption = "Alter Function...";
							item.ImageIndex = CompositeImageManager.CompositeImageIndex(new int[] { 60, 87 });
						}
						else if (item.Name.Equals("dropprocedure", StringComparison.CurrentCultureIgnoreCase))
						{

							item.Caption = "Drop Function";
							item.ImageIndex = CompositeImageManager.CompositeImageIndex(new int[] { 138, 87 });
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs only when exactly one object is selected and it is a ProcedureTrl. Example:
		/// procedure P with inputs a (Int) = 5 and b (VarChar) = x gives a comment block listing
		/// each parameter's name, ODBC type and direction. It is followed by "{CALL P (5,...)}",
		/// with b re-quoted through the scheme, or "SELECT P (5,...)" on Vertica. Cancelling the
		/// bind dialog throws InformationException out of this method, so no editor is opened.
		/// </summary>
		public static void ExecuteProcedure(object sender, ItemClickEventArgs e)
		{
			UIActionEntry action = UIActionEntry.GetUIActionEntry(e.Item);
			if (action == null)
				return;

			ITrl[] trls = action.UIInvocationPoint.GetDataTrls();
			if (trls != null && trls.Length == 1)
			{
				ProcedureTrl proc = trls[0] as ProcedureTrl;
				if (proc != null)
				{
					OdbcParameterCollection procParams = ((OdbcToadConnection)proc.Connection).ObtainParameters(proc.Parser.Schema, proc.Name);

					IConnection connection = ActionsRenderer.ResolveConnection(e);
					ITrlScheme scheme = connection.Scheme;

					StringBuilder sb = new StringBuilder();
					sb.Append("/*Executing procedure ");
					sb.AppendLine(proc.Name);
					if (procParams.Count > 0) // We need to check if there are parameters
						foreach (OdbcParameter p in procParams)
						{
							sb.Append(p.ParameterName);
							sb.Append(" ");
							sb.Append(p.OdbcType.ToString());
							sb.Append(" ");
							sb.AppendLine(p.Direction.ToString());
						}
					sb.AppendLine("*/");
					sb.AppendLine(" ");
					if (((OdbcToadConnection)proc.Connection).OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						sb.Append("SELECT ");
					}
					else
					{
						sb.Append("{CALL ");
					}
					// The procedure name is quoted only when the connection's scheme reports that
					// it needs quoting.
					if (scheme.NeedsQuoteInSql(connection, proc.Name))
						sb.Append(scheme.Quote(connection, proc.Name, true));
					else
						sb.Append(proc.Name);

					object[] parameterObjects = null;
					// With no parameters, parameterObjects stays null and the statement ends with
					// empty parentheses, e.g. "{CALL P ()}" for a name that needs no quoting.
					if (procParams.Count > 0)
						parameterObjects = StatementParameters(connection, procParams);
					sb.Append(" ");
					sb.Append("(");
					if (parameterObjects != null && parameterObjects.Length > 0)
					{
						CommaDelimitedStringCollection paramCollection = new CommaDelimitedStringCollection();
						foreach (IDataParameter param in parameterObjects)
						{
							// String values are unquoted first, so a value the user already typed
							// in quotes is not quoted twice.
							if (Global.IsDbTypeStringType(param.DbType))
							{
								string paramstring = scheme.Unquote(connection, param.Value.ToString(), false);
								paramCollection.Add(scheme.Quote(connection, paramstring, false));
							}
							else
								paramCollection.Add(param.Value.ToString());
						}
						sb.Append(paramCollection.ToString());

					}

					if (((OdbcToadConnection)proc.Connection).OdbcDBType.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						sb.Append(")");
					}
					else
					{
						sb.Append(")}");
					}

					// The SQL and connection are set before the editor is added and executed, so
					// execution runs against the connection resolved from the click event.
					EditorForm editor = new EditorForm();
					editor.ReceiveSql(sb.ToString());
					editor.Connection = connection;
					Global.MainForm.AddDocument(editor);
					editor.ExecuteSqlStatement();
				}
			}
		}

		/// <summary>
		/// Returns null for a null or empty collection. Only Input and InputOutput parameters are
		/// offered to the user, and output and return parameters are dropped. If every parameter is
		/// output-only, the dialog is still shown with an empty list.
		/// </summary>
		public static object[] StatementParameters(IConnection connection, OdbcParameterCollection procParams)
		{
			if (procParams != null && procParams.Count > 0)
			{
				List<IDataParameter> paramList = new List<IDataParameter>();
				foreach (OdbcParameter p in procParams)
				{
					if (p.Direction.Equals(ParameterDirection.Input) || p.Direction.Equals(ParameterDirection.InputOutput))
						paramList.Add(p);
				}
				IDataParameter[] param = paramList.ToArray();

				if (Global.InvokeRequired)
					return (IDataParameter[])Global.Invoke(new InternalStatementParametersHandler(InternalStatementParameters), connection, param);

				return InternalStatementParameters(connection, param);
			}

			return null;
		}

		/// <summary>
		/// Pre-fills the dialog from the global bind variables that match these parameters. On OK
		/// it stores the edited values back into Global.BindVariables before returning them, so the
		/// next run starts from the last values entered.
		/// </summary>
		private static IDataParameter[] InternalStatementParameters(IConnection connection, IDataParameter[] param)
		{
			using (BindVariablesForm form = new BindVariablesForm(connection))
			{
				form.ParameterControl.Variables = Global.BindVariables.Filtered(param);
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					Global.BindVariables.Update(form.ParameterControl.Variables);
					return form.ParameterControl.GetParameters();
				}
				else
				{
					throw new InformationException(Confirmations.Abort, System.Drawing.SystemIcons.Warning, Global.GetString(typeof(ActionManager), "Aborted execution."));
				}
			}

		}

		/// <summary>
		/// Gives Global.Invoke a typed delegate for calling InternalStatementParameters on the UI
		/// thread.
		/// </summary>
		private delegate IDataParameter[] InternalStatementParametersHandler(IConnection connection, IDataParameter[] param);
	}
}

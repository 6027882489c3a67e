/*
 * Builds a CREATE TABLE or CREATE VIEW script for one database object from ODBC catalog metadata,
 * and serves it as a one-column, one-row table for a background-loaded script tab. Reading
 * BackgroundData or DDLScript runs GenerateDDL. That method borrows an internal connection, picks
 * a builder by the object type parsed from the TRL string, and stores the formatted text in
 * ddlScript. Source and RecreateSource return that stored text, so they stay empty until a
 * generation has run. Show binds the result to a script control.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;
using Quest.Toad.Processing;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using System.Collections.Generic;
using Quest.Toad.NativeOdbc;
using Quest.Toad.NativeOdbc.OdbcAPI;
using Quest.Toad.Odbc.Dov;

namespace Quest.Toad.Odbc.Scheme.ScriptTab
{
	public sealed class DDLScriptTrl : BackgroundCachedTrl, ITrlShowExtended, ITrlSource
	{
		/// <summary>
		/// Set only while GenerateDDL runs. The view builder reads columns through it, while the
		/// table builder borrows its own StateBrowsing connection.
		/// </summary>
		private NativeOdbcConnection internalConnection;

		/// <summary>
		/// These fields start empty, so an object type other than TABLE or VIEW leaves ddlScript
		/// empty and the output row blank.
		/// </summary>
		private string objectType = string.Empty;
		private string ddlScript = string.Empty;
		private string objectName = string.Empty;
		/// <summary>
		/// Filled from the first extra TRL segment when one exists. The table builder falls back to
		/// the parsed schema when this is empty.
		/// </summary>
		private string ownerObject = string.Empty;

		public DDLScriptTrl(string trl, Db.IConnection conn) : base(trl, conn)
		{
			this.Name = Global.GetString(typeof(DDLScriptTrl), "Script");

			TrlParser parser = new TrlParser(trl);
			objectType = parser.Type;
			objectName = parser.DatabaseObject;
			if (Parser.Extra != null && Parser.Extra.Length > 0)
			{
				ownerObject = Parser.Extra[0];
			}
		}

		protected override object BackgroundData
		{
			get { return GenerateDDL(); }
		}
		
		/// <summary>
		/// The finally block rolls back and releases the borrowed connection, so it is handed back
		/// even when a metadata call throws.
		/// </summary>
		private FastTable GenerateDDL()
		{
			using (Busy busy = new Busy())
			{
				internalConnection = (NativeOdbcConnection)Connection.Db(ConnectionType.Internal);

				try
				{
					GetObjectDDL();
					return ConvertDDLToDataTable();
				}
				finally
				{
					Connection.RollbackConnection(internalConnection);
					Connection.Release(internalConnection);
				}
			}
		}

		/// <summary>
		/// Any other type does nothing here, so ddlScript keeps whatever it held before.
		/// </summary>
		private void GetObjectDDL()
		{
			switch (objectType)
			{
				case "TABLE":
					GetTableDDL();
					break;

				case "VIEW":
					GetViewDDL();
					break;
			}
		}

		private void GetViewDDL()
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.Append("CREATE VIEW ");
			if (Connection.Scheme.NeedsQuoteInSql(Connection, objectName))
				buffer.Append(Connection.Scheme.Quote(Connection, objectName, true));
			else
				buffer.Append(objectName);
			buffer.AppendLine(" AS");

			buffer.Append("  SELECT ");
			// With owner support, the parsed schema fills the first (catalog) argument and the
			// owner the second. Without it, the catalog is null and the schema moves into the
			// second slot.
			FastTable result = internalConnection.HasOwner
				? internalConnection.GetColumns(Parser.Schema, ownerObject, objectName)
				: internalConnection.GetColumns(null, Parser.Schema, objectName);

			foreach (FastRow row in result.Rows)
			{
				var objName = GetQuotedName(row["COLUMN_NAME"].ToString());
				// A name that GetQuotedName already quoted needs no more quoting.
				if (Connection.Scheme.NeedsQuoteInSql(Connection, objName))
					buffer.Append(Connection.Scheme.Quote(Connection, objName, true));
				else
					buffer.Append(objName);
				buffer.Append(", ");
			}

			// Drops the comma from the trailing ", " but keeps the space, so "FROM" follows
			// directly. With no columns there is no comma to drop.
			if (result.Rows.Count > 0)
				buffer.Remove(buffer.Length - 2, 1);
			// Example: "A, B, " loses its comma to become "A, B ", and then the FROM clause
			// follows.
			buffer.Append("FROM <table_name>;");
			ddlScript = Quest.Toad.Formatting.SqlFormatter.FormatText(((OdbcToadConnection)Connection).Parser, buffer.ToString());
		}

		/// <summary>
		/// Writes the column lines first, then one PRIMARY KEY clause, then one FOREIGN KEY clause
		/// per key row. It closes the parenthesis, adds a DISTRIBUTE clause for Netezza, ends with
		/// a semicolon and formats the text.
		/// </summary>
		private void GetTableDDL()
		{
			var buffer = new System.Text.StringBuilder();
			
			buffer.Append("CREATE TABLE ");
			buffer.Append(TrlScheme.ObjectName(this));
			buffer.AppendLine("(");

			var internalConn = (NativeOdbcConnection)Connection.Db(ConnectionType.StateBrowsing);
			FastTable pKeys, fKeys, columns;
			var netezzaDistributeOn = new SortedList<int, string>();
			try
			{
				// The catalog calls below resolve against the database selected here, which is the
				// connection's last schema.
				internalConn.ChangeDatabase(Connection.LastSchema);
				string schema = ownerObject;
				if (string.IsNullOrEmpty(schema)) 
					schema = Parser.Schema;
				// For file-based databases, the key lookups get a null schema.
				if (((OdbcToadConnection)Connection).IsFileBasedDatabase)
				{
					schema = null;
				}

				pKeys = internalConn.GetPrimaryKeys(schema, objectName);
				fKeys = internalConn.GetForeignKeys(schema, objectName, ForeignKeyType.Export);
				columns = internalConn.HasOwner
					? internalConn.GetColumns(Parser.Schema, ownerObject, objectName)
					: internalConn.GetColumns(null, Parser.Schema, objectName);
			}
			finally
			{
				Connection.Release(internalConn);
			}

			// counter runs one ahead of the current row. With 3 columns, a comma follows rows 1
			// and 2 (3>1, 3>2) but not row 3 (3>3 is false).
			int counter = 1;
			foreach (FastRow column in columns.Rows)
			{
				buffer.Append("  ");
				buffer.Append(GetQuotedName(column["COLUMN_NAME"].ToString()));
				buffer.Append(" ");
				buffer.Append(ColumnList.ColumnTrl.ContructDatatype(column));
				buffer.Append(" ");
				// In ODBC column metadata, NULLABLE "0" means the column accepts no nulls. Other
				// values add nothing.
				if (column["NULLABLE"].ToString().Equals("0"))
					buffer.Append("NOT NULL");

				if (columns.Rows.Count > counter++)
					buffer.AppendLine(",");

				if (internalConn.IsNetezza)
				{
					try
					{
						// A DISTSEQNO that fails to parse, or one that is repeated, throws inside
						// this try. The error is logged and that column is left out of the
						// distribution list.
						if (column["DISTSEQNO"] != null)
							netezzaDistributeOn.Add(int.Parse(column["DISTSEQNO"].ToString()),
													GetQuotedName(column["COLUMN_NAME"].ToString()));

					}
					catch (Exception ex)
					{
						Quest.Toad.NativeOdbc.Debug.WriteLine("Error while determining distribution keys: ");
						Quest.Toad.NativeOdbc.Debug.WriteLine(ex.Message);
					}	
					
				}
			}

			if (pKeys != null && pKeys.Count > 0)
			{
				// Ends the last column line, because the column loop writes no comma after it.
				buffer.AppendLine(",");

				int pk = 1;
				foreach (FastRow pKey in pKeys.Rows)
				{
					// The constraint header is written only before the first key column. Later
					// rows append just their column name.
					if (pk == 1)
					{
						var pk_name = pKey["PK_NAME"] == null
							? string.Empty
							: pKey["PK_NAME"].ToString();
						
						// A named constraint is used unless the source is Informix. AS400 prefixes
						// the constraint name with the quoted schema.
						if (!String.IsNullOrEmpty(pk_name) && !internalConn.IsInformix)
						{
							buffer.Append("  CONSTRAINT ");
							if (internalConn.IsAS400)
							{
								buffer.Append(GetQuotedName(Parser.Schema) + ".");
							}
							buffer.Append(pk_name + "  PRIMARY KEY (");
						}
						else
						{
							buffer.Append("  PRIMARY KEY (");
						}
						
					}

					buffer.Append(GetQuotedName(pKey["COLUMN_NAME"].ToString()));
					if (pKeys.Rows.Count > pk++)
						buffer.Append(", ");
				}

				buffer.Append(")");
			}

			if (fKeys != null && fKeys.Count > 0)
			{
				// Each foreign-key row produces its own single-column clause, preceded by a comma
				// that ends the previous line.
				foreach (FastRow fKey in fKeys.Rows)
				{
					buffer.AppendLine(",");

					var fk_name = fKey["FK_NAME"] == null
						? string.Empty
						: fKey["FK_NAME"].ToString();

					if (!String.IsNullOrEmpty(fk_name) && !internalConn.IsInformix)
					{
						buffer.Append("  CONSTRAINT ");
						if (internalConn.IsAS400)
						{
							buffer.Append(GetQuotedName(Parser.Schema) + ".");
						}
						buffer.Append(fk_name + "  FOREIGN KEY (");
					}
					else
					{
						buffer.Append("  FOREIGN KEY (");
					}
					buffer.Append(GetQuotedName(fKey["FKCOLUMN_NAME"].ToString()));
					buffer.Append(") REFERENCES ");

					// The count sets how the referenced table is qualified: 1 gives name only, 2
					// gives schema.name, and any other count gives catalog.schema.name.
					switch (OdbcScheme.NumSchemaArgs((OdbcToadConnection)Connection, ""))
					{
						case 1:
							buffer.Append(GetQuotedName(fKey["PKTABLE_NAME"].ToString()));
							break;
						case 2:
							buffer.Append(GetQuotedName(fKey["PKTABLE_SCHEM"].ToString()));
							buffer.Append(".");
							buffer.Append(GetQuotedName(fKey["PKTABLE_NAME"].ToString()));
							break;
						default:
							buffer.Append(GetQuotedName(fKey["PKTABLE_CAT"].ToString()));
							buffer.Append(".");
							buffer.Append(GetQuotedName(fKey["PKTABLE_SCHEM"].ToString()));
							buffer.Append(".");
							buffer.Append(GetQuotedName(fKey["PKTABLE_NAME"].ToString()));
							break;
					}

					buffer.Append(" (");
					buffer.Append(GetQuotedName(fKey["PKCOLUMN_NAME"].ToString()));
					buffer.Append(")");
				}
			}

			buffer.AppendLine("");
			buffer.Append(")");

			if (internalConn.IsNetezza && netezzaDistributeOn.Count > 0)
			{
				buffer.AppendLine("");
				buffer.Append("DISTRIBUTE on (");

				// Distribution keys are written in DISTSEQNO order; a gap in the numbers skips
				// nothing.
				for (int idx = 1; idx <= netezzaDistributeOn.Count; idx++)
				{
					if (idx > 1)
					{
						buffer.Append(", ");
					}
					// SortedList keeps its values in key order, so position idx-1 gives the idx-th
					// smallest DISTSEQNO.
					buffer.Append(netezzaDistributeOn.Values[idx - 1]);
				}
				
				buffer.Append(")");
			}
			
			buffer.Append(";");
			ddlScript = Quest.Toad.Formatting.SqlFormatter.FormatText(((OdbcToadConnection)Connection).Parser, buffer.ToString());
		}

		/// <summary>
		/// Quotes a name only when the connection's scheme says it needs quoting. Otherwise the
		/// name is returned unchanged.
		/// </summary>
		private string GetQuotedName(string name)
		{
			ITrlScheme scheme = Connection.Scheme;
			var quote = scheme.NeedsQuoteInSql(Connection, name);
			return quote ? scheme.Quote(Connection, name, true) : name;
		}

		/// <summary>
		/// The result always has one "Text" column holding the whole script as a single accepted
		/// row.
		/// </summary>
		private FastTable ConvertDDLToDataTable()
		{
			FastTable table = new FastTable();

			var column = new FastColumn("Text", System.Type.GetType("System.String"));
			table.Columns.Add(column);

			//-- The SqlMetrix does not see to the diffrence between semicolons and linebreaks.
			//-- At least not in Multi statement editing. So we forse at semicolon in there.
			ddlScript = ddlScript.Replace("\n \n", ";\n \n");

			table.AddRowAccepted(Format());
			return table;
		}

		/// <summary>
		/// View scripts are formatted a second time and have tag lines stripped. Table scripts are
		/// returned as they are.
		/// </summary>
		private string Format()
		{
			if (objectType == "VIEW" && ddlScript.Length > 0)
			{
				ddlScript = Quest.Toad.Formatting.SqlFormatter.FormatText(((Db.Connection)Connection).Parser, ddlScript);
				ddlScript = Quest.Toad.Formatting.SqlFormatter.RemoveTagLines(ddlScript);
				return ddlScript;
			}
			else
			{
				return ddlScript;
			}

		}

		/// <summary>
		/// Every read regenerates the script against the database, then returns the refreshed
		/// field.
		/// </summary>
		public string DDLScript
		{
			get
			{
				GenerateDDL();
				return ddlScript;
			}
		}

		#region ITrlShow members
		public override string Description
		{
			get
			{
				return Global.GetString(this.GetType(), "Retrieving DDL");
			}
		}

		/// <summary>
		/// No cancellation is offered. The total of -1 together with zero finished steps reports
		/// progress of unknown length that is still running.
		/// </summary>
		public override bool CanCancel
		{
			get { return false; }
		}

		public override int TotalSteps
		{
			get { return -1; }
		}

		public override bool Processing
		{
			get { return true; }
		}

		public override int FinishedSteps
		{
			get { return 0; }
		}

		public override void Cancel()
		{
		}

		/// <summary>
		/// Reuses the previous control when it is already a BaseScriptControl. Only a newly created
		/// control gets a SimpleExtensible attached for this connection.
		/// </summary>
		public Control Show(Control previous)
		{
			BaseScriptControl ctrl = previous as BaseScriptControl ?? new BaseScriptControl();
			ctrl.ScriptTrl = this;
			ContainerControl container = ctrl as ContainerControl;
			if (ctrl != previous && container != null && ctrl != null)
			{
				new Quest.Toad.ActionManagement.SimpleExtensible(container, Connection);
			}
			
			return ctrl;
		}

		public Control Show()
		{
			return Show(null);
		}
		#endregion

		#region ITrlSource members
		/// <summary>
		/// Returns the last generated text without querying again.
		/// </summary>
		public string Source
		{
			get { return ddlScript; }
		}
		#endregion

		public string RecreateSource
		{
			get { return ddlScript; }
		}
	}
}

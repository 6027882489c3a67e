using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;
using Quest.Toad.NativeOdbc.OdbcAPI;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.LiveCache;
using Quest.Toad.Odbc.Scheme.ScriptTab;

using Quest.FastData;


namespace Quest.Toad.Odbc.Scheme.TableList
{
	/// <summary>
	/// Explorer node for an ODBC table: drop SQL, DDL, columns, foreign-key relations in both
	/// directions and the table comment.
	/// </summary>
	public sealed class TableTrl : ObjectTrl, ITrlDrop, ITrlDropOption, ICloneable, ITrlSource, ITrlColumnList, ITrlRelation, ITrlComment
	{
		#region Fields (5) 

		private string _subFolder = null;
		private bool _isSystemTable;
		private TableTrlType _type = TableTrlType.Table;

		private TrlCollection columnList;
		private string _comment;

		#endregion Fields 

		#region Enumerations (1) 

		
		/// <summary>
		/// Types of tables that can exist in DB
		/// </summary>
		public enum TableTrlType
		{
			/// <summary>
			/// 'standard' table
			/// </summary>
			Table,
			/// <summary>
			/// External table in some other database
			/// </summary>
			LinkedTable
		}

		#endregion Enumerations 

		#region Constructors (1) 

		/// <summary>
		/// Initialize the instance
		/// </summary>
		/// <param name="trl">TRL of the folder we are listing</param>
		/// <param name="conn">Connection to the database</param>
		public TableTrl(string trl, string tableName, string owner, IConnection conn)
			: base(TrlStrings.CreateNewStringTrl(typeof(TableTrl), trl, tableName, owner), conn)
		{}

		#endregion Constructors 

		#region Properties (16) 

		/// <summary>
		/// Gets a short description of the table
		/// </summary>
		public override string Description
		{
			get
			{
				return "Table " + this.TableWithOwner;
			}
		}

		/// <summary>
		/// Gets name of the table with owner
		/// </summary>
		public string TableWithOwner
		{
			get
			{
				// With no owner the bare name is used, e.g. ORDERS instead of SALES.ORDERS.
				if (string.IsNullOrEmpty(Owner))
					return base.Parser.DatabaseObject;
				return String.Format("{0}.{1}", this.Owner, base.Parser.DatabaseObject);
			}
		}

		/// <summary>
		/// Gets table owner
		/// </summary>
		public string Owner
		{
			get
			{
				// The owner is the first extra part of the TRL, and empty when there is none.
				if (this.Parser.Extra != null && this.Parser.Extra.Length > 0)
					return this.Parser.Extra[0];
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets name of the table
		///
		/// Required implementation of ITrl
		/// </summary>
		public override string Name
		{
			get
			{
				return Parser.DatabaseObject;
			}
		}

		/// <summary>
		/// Gets the drop options that can be used to characterize the drop statement
		///
		/// Required implementation of ITrlDropOption
		/// </summary>
		public object DropOptions
		{
			// A new options object is made on every get, so changes to one instance are not kept
			// on this node.
			get	{ return new TableDropOptions();	}
		}
	
		/// <summary>
		/// Gets the drop options that go into generated SQL
		///
		/// Required implementation of ITrlDropOption
		/// </summary>
		public object GenerateSqlDropOptions
		{
			get	{ return this.DropOptions;			}
		}

		/// <summary>
		/// Gets an SQL command to drop the table
		///
		/// Required implementation of ITrlDrop
		/// </summary>
		/// <param name="options">Options to consider in generating the command</param>
		/// <returns>SQL command</returns>
		public string GetDropSql(object options)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("DROP TABLE ");
			sb.Append(TrlScheme.ObjectName(this));
			TableDropOptions dropOptions = options as TableDropOptions;
			if (dropOptions != null)
			{
				// The Constraints enum name is appended as SQL, so each value name must be valid
				// syntax for the target database; None adds nothing.
				if (dropOptions.Constraints != TableDropConstraint.None)
				{
					sb.Append(String.Format(" {0}", dropOptions.Constraints));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets all extra TRLs that should be dropped if main drop is being done
		/// This function usually is used to delete indexes and other "hierarchical" tree dependencies
		///
		/// Required implementation of ITrlDrop
		/// </summary>
		/// <param name="options">Options to consider in generating the command</param>
		/// <returns>Extra TRLs</returns>
		public ITrl[] GetDropExtraTrls(object options)
		{
			return null;
		}

		/// <summary>
		/// Create a copy of the instance
		///
		/// Required implementation of ICloneable
		/// </summary>
		/// <returns>Duplicate of the instance</returns>
		public object Clone()
		{
			// The clone passes null name and owner, so it depends on Location already holding the
			// full TRL.
			return new TableTrl(Location, null, null, Connection);
		}

		/// <summary>
		/// Gets or sets if table si system table
		/// </summary>
		public bool IsSystemTable
		{
			get
			{
				return this._isSystemTable;
			}
			set
			{
				this._isSystemTable = value;
			}
		}

		/// <summary>
		/// Gets or sets a kind of the table
		/// </summary>
		public TableTrlType TableType
		{
			get { return this._type; }
			set { this._type = value; }
		}

		/// <summary>
		/// Gets a source code of the table
		///
		/// Required implementation of ITrlSource
		/// </summary>
		public string Source
		{
			get
			{
				return RecreateSource;
			}
		}

		/// <summary>
		/// Gets DDL of the table
		/// </summary>
		public string RecreateSource
		{
			get
			{
				// The DDL comes from the node's SCRIPT child and is rebuilt on every read.
				return new Odbc.Scheme.ScriptTab.DDLScriptTrl(this.Location + "/SCRIPT", this.Connection).DDLScript;
			}
		}

		/// <summary>
		/// Gets an index to the image to be used for graphical presentation
		///
		/// Required implementation of ITrl
		/// </summary>
		public override int ImageIndex
		{
			get
			{
				switch(this._type)
				{
					case TableTrlType.LinkedTable:	return 465;
					default:						return 111;
				}
			}
		}

		/// <summary>
		/// Gets an index to the image of the folder that is displayed when the folder is selected
		///
		/// Required implementation of ITrl
		/// </summary>
		public override int SelectedImageIndex
		{
			get
			{
				return this.ImageIndex;
			}
		}

		/// <summary>
		/// Gets an index to the image that shows super imposed on the standard folder icon
		///
		/// Required implementation of ITrl
		/// </summary>
		public override int StateImageIndex
		{
			get
			{
				return -1;
			}
		}

		public override string SubFolder
		{
			get
			{
				// A system table is always put in the localized System Tables folder, whatever
				// SubFolder was set to.
				if (this._isSystemTable)
					return Global.GetString(typeof(Odbc.Scheme.TableList.TableTrl), "System Tables");
				return this._subFolder;
			}
			set
			{
				this._subFolder = value;
			}
		}

		#endregion Properties 

		#region Methods (10) 

		/// <summary>
		/// Get a list of columns
		/// </summary>
		/// <returns></returns>
		public TrlCollection GetColumnTrls()
		{
			// Columns are loaded once and cached; later schema changes are not seen by this
			// instance.
			if (this.columnList == null)
			{
				this.columnList = new ColumnList.ColumnListTrl(this.Location, this.Connection).GetTrls();
			}

			return this.columnList;
		}

		/// <summary>
		/// Encapsulate table data for the cache
		///
		/// Inherited from ObjectTrl
		/// </summary>
		/// <param name="data">Actual data to encapsulate</param>
		/// <returns>Object that is going to be used for caching</returns>
		protected override object EncapsulateData(object data)
		{
			return new Quest.Toad.Odbc.LiveCache.TableCache(this, data);
		}

		/// <summary>
		/// Gets column trl by name
		/// </summary>
		/// <param name="columnName">name of the column</param>
		/// <returns></returns>
		public ColumnList.ColumnTrl GetColumnByName(string columnName)
		{
			List<ITrl> cols = this.GetColumnTrls();
			foreach(ColumnList.ColumnTrl col in cols)
			{
				// The match is an exact, case-sensitive compare; no match returns null.
				if (columnName.Equals(col.Name))
					return col;
			}
			return null;
		}

		/// <summary>
		/// Get a list of trls of this table - its columns, indexes etc.
		///
		/// Required implementation of ITrl
		/// </summary>
		/// <returns>List of TRLs</returns>
		public override TrlCollection GetTrls()
		{
			TrlCollection toReturn = new TrlCollection();

			SchemeDefinition schemeDefinition = ((OdbcToadConnection)Connection).SchemeDefinition;

			TypeTrlDefinition type = schemeDefinition.GetType(base.Parser.Type);

			foreach(BaseTrlDefinition def in type.TabTrls)
			{
				if (def.CanHandle(Connection))
					toReturn.Add(def.BaseTrlImplementation.CreateTrl(Connection, this.Location, def));
			}

			// When this node's type is the schema type, one child per in-schema type is added,
			// with the object name cleared so each child lists that whole type.
			if (schemeDefinition.SchemaType == type)
			{
				TrlParser parser = new TrlParser(this);
				parser.DatabaseObject = null;

				foreach(TypeTrlDefinition def in schemeDefinition.Types)
				{
					if (def.InSchema)
					{
						parser.Type = def.Id;
						toReturn.Add(def.BaseTrlImplementation.CreateTrl(Connection, parser.Trl, def));
					}
				}
			}

			toReturn.Add(new DDLScriptTrl(this.Location + "/SCRIPT", this.Connection));

			return toReturn;
		}

		public override List<TrlExtraColumnValue> ExtraColumns
		{
			get
			{
				List<TrlExtraColumnValue> extraValues = new List<TrlExtraColumnValue>();

				string extraColumnName = ((OdbcToadConnection)Connection).ExtraColumnInfoName;

				// if database contains schemas, add schema field into extra columns
				if (Parser.Extra != null && Parser.Extra.Length > 0 &&
					!String.IsNullOrEmpty(Parser.Extra[0]))
				{
					string extraColumnDescription = OdbcUtil.ToDisplayName(extraColumnName);
					
					extraValues.Add(new TrlExtraColumnValue(new SimpleExtraColumn(extraColumnDescription, "", true), Parser.Extra[0]));
				}

				return extraValues;
			}
		}

		/// <summary>
		/// Builds the relations in which other tables' foreign keys point at this table. Rows are
		/// grouped by FKTABLE_NAME, so the driver must return the rows of one table together, and
		/// each run becomes one relation named after the last FK_NAME read. For example, rows from
		/// A, A, B give two relations: A with two column pairs and B with one.
		/// </summary>
		public TrlRelation[] GetReferedTo()
		{
			ArrayList relations = new ArrayList();
			ArrayList currentSources = new ArrayList() ; //foreign keys
			ArrayList currentTargets = new ArrayList(); //primary keys

			//get Relations
			NativeOdbcConnection odbcConnection = (NativeOdbcConnection)this.Connection.Db(ConnectionType.Default);
			FastTable foreignKeysColumns;
			string schemaName;
			try
			{
				schemaName = Owner;
				// Falls back to the TRL schema when there is no owner; file-based databases send
				// no schema at all.
				if (String.IsNullOrEmpty(schemaName))
					schemaName = Parser.Schema;

				// for file based databse hide schema name (i.e. Access)
				if (((OdbcToadConnection)Connection).IsFileBasedDatabase)
					schemaName = null;

				foreignKeysColumns = odbcConnection.GetForeignKeys(schemaName, Name, ForeignKeyType.Referenced);
			}
			finally
			{
				Connection.Release(odbcConnection);
			}
			currentSources.Clear();
			currentTargets.Clear();
			string currentName = String.Empty;
			TableTrl currentTableRef = null;
			string tableName = String.Empty;
			string recentTableName = String.Empty;
			bool firstTimeTable = false;

			if (foreignKeysColumns != null)
			{
				foreach (Quest.FastData.FastRow backrefRow in foreignKeysColumns.Rows)
				{
					//first find table in which current foreign column is
					if (backrefRow["FKTABLE_NAME"] != null)
					{
						tableName = backrefRow["FKTABLE_NAME"].ToString();
					}

					// A change of table name closes the relation being built and looks up the new
					// table among the tables of the same schema.
					if (String.IsNullOrEmpty(recentTableName) || !tableName.Equals(recentTableName))
					{
						//first time table, or changed the table
						firstTimeTable = true;
						recentTableName = tableName;
					}

					if (firstTimeTable)
					{
						//remember old table reference (if we previously didn't finished with another table)
						TableTrl tempTbl = currentTableRef;
						currentTableRef = null;
						//enumerate tables with this table name
						TableListTrl tblListTrl = new TableListTrl(Parser.BaseTrl + "/TABLE/" + TrlParser.Encode(Parser.Schema), this.Connection);
						foreach (TableTrl tableTrl in tblListTrl.GetTrls())
						{
							if (tableName.Equals(tableTrl.Name))
							{
								//found the target table
								currentTableRef = tableTrl;
								break;
							}
						}

						//finish the last relation

						if (tempTbl != null && currentSources.Count > 0 && currentTargets.Count > 0)
						{
							relations.Add(new TrlRelation(currentName,
								this, (ITrl[]) currentTargets.ToArray(typeof(ITrl)),
								tempTbl, (ITrl[]) currentSources.ToArray(typeof(ITrl))));

							currentSources.Clear();
							currentTargets.Clear();
						}

						firstTimeTable = false;

					}

					// Rows whose table is not found in the list add nothing.
					if (currentTableRef != null)
					{
						//add this truple into the arraylist
						if (backrefRow["FK_NAME"] != null)
						{
							currentName = backrefRow["FK_NAME"].ToString();
						}
						
						if (backrefRow["FKCOLUMN_NAME"] != null && !backrefRow["FKCOLUMN_NAME"].ToString().Equals(""))
						{
							ColumnList.ColumnTrl t = currentTableRef.GetColumnByName(
								backrefRow["FKCOLUMN_NAME"].ToString().Replace('`', ' ').Trim());
							currentSources.Add(t);
						}
						
						if (backrefRow["PKCOLUMN_NAME"] != null && !backrefRow["PKCOLUMN_NAME"].ToString().Equals(""))
						{
							ColumnList.ColumnTrl t = GetColumnByName(
								backrefRow["PKCOLUMN_NAME"].ToString().Replace('`', ' ').Trim());
							currentTargets.Add(t);
						}
					}
				}
			}

			// Closes the last run, which no change of table name ever ends.
			if (currentSources.Count > 0 && currentTargets.Count > 0)
			{
				relations.Add(new TrlRelation(currentName,
					this, (ITrl[])currentTargets.ToArray(typeof(ITrl)),
					currentTableRef, (ITrl[])currentSources.ToArray(typeof(ITrl))));
			}
			return (TrlRelation[])relations.ToArray(typeof(TrlRelation));
		}

		/// <summary>
		/// Mirror of GetReferedTo for the foreign keys this table holds: rows are grouped by
		/// PKTABLE_NAME, the referenced columns come from the other table and the foreign-key
		/// columns come from this one.
		/// </summary>
		public TrlRelation[] GetReferedBy()
		{
			ArrayList relations = new ArrayList();

			ArrayList currentSources = new ArrayList(); //primary keys
			ArrayList currentTargets = new ArrayList(); //foreign keys

			//get Relations
			NativeOdbcConnection odbcConnection = (NativeOdbcConnection)this.Connection.Db(ConnectionType.Default);
			FastTable foreignKeysColumns;
			string schemaName;
			try
			{
				schemaName = Owner;
				if (String.IsNullOrEmpty(schemaName))
					schemaName = Parser.Schema;

				// for file based databse hide schema name (i.e. Access)
				if (((OdbcToadConnection)Connection).IsFileBasedDatabase)
					schemaName = null;

				foreignKeysColumns = odbcConnection.GetForeignKeys(schemaName, Name, ForeignKeyType.Exported);
			}
			finally
			{
				Connection.Release(odbcConnection);
			}
			currentSources.Clear();
			currentTargets.Clear();
			string currentName = String.Empty;
			TableTrl currentTableRef = null;
			string tableName = String.Empty;
			string recentTableName = String.Empty;
			bool firstTimeTable = false;

			if (foreignKeysColumns != null)
			{
				foreach (Quest.FastData.FastRow backrefRow in foreignKeysColumns.Rows)
				{
					//first find table in which previous (parent) table is
					if (backrefRow["PKTABLE_NAME"] != null)
					{
						tableName = backrefRow["PKTABLE_NAME"].ToString();
					}

					if (String.IsNullOrEmpty(recentTableName) || !tableName.Equals(recentTableName))
					{
						//first time table, or changed the table
						firstTimeTable = true;
						recentTableName = tableName;
					}

					if (firstTimeTable)
					{
						//remember old table reference (if we previously didn't finished with another table)
						TableTrl tempTbl = currentTableRef;
						currentTableRef = null;
						//enumerate tables with this table name
						TableListTrl tblListTrl = new TableListTrl(Parser.BaseTrl + "/TABLE/" + TrlParser.Encode(Parser.Schema), this.Connection);
						foreach (TableTrl tableTrl in tblListTrl.GetTrls())
						{
							if (tableName.Equals(tableTrl.Name))
							{
								//found the target table
								currentTableRef = tableTrl;
								break;
							}
						}
						//finish the last relation
						if (tempTbl != null && currentSources.Count > 0 && currentTargets.Count > 0)
						{
							relations.Add(new TrlRelation(currentName, tempTbl,
								(ITrl[])currentSources.ToArray(typeof(ITrl)), this,
								(ITrl[])currentTargets.ToArray(typeof(ITrl))));

							currentSources.Clear();
							currentTargets.Clear();
						}

						firstTimeTable = false;

					}

					if (currentTableRef != null)
					{
						//add this truple into the arraylist
						if (backrefRow["FK_NAME"] != null)
						{
							currentName = backrefRow["FK_NAME"].ToString();
						}

						if (backrefRow["FKCOLUMN_NAME"] != null && !backrefRow["FKCOLUMN_NAME"].ToString().Equals(""))
						{
							ColumnList.ColumnTrl t = GetColumnByName(
								backrefRow["FKCOLUMN_NAME"].ToString().Replace('`',' ').Trim());
							currentTargets.Add(t);
						}

						if (backrefRow["PKCOLUMN_NAME"] != null && !backrefRow["PKCOLUMN_NAME"].ToString().Equals(""))
						{
							ColumnList.ColumnTrl t = currentTableRef.GetColumnByName(
								backrefRow["PKCOLUMN_NAME"].ToString().Replace('`',' ').Trim());
							currentSources.Add(t);
						}
					}
				}
			}

			if (currentSources.Count > 0 && currentTargets.Count > 0)
			{
				relations.Add(new TrlRelation(currentName, currentTableRef,
					(ITrl[])currentSources.ToArray(typeof(ITrl)), this,
					(ITrl[])currentTargets.ToArray(typeof(ITrl))));

			}
			return (TrlRelation[])relations.ToArray(typeof(TrlRelation));
		}

		#endregion Methods

		#region ITrlComment Members

		public string Comment
		{
			get
			{
				// A fetched comment is cached. When no query is defined or the query fails, the
				// table name is cached instead, and an empty result returns an empty string that
				// is not cached, so the query runs again on the next read.
				if (_comment != null) return _comment;
				if (Connection is OdbcToadConnection)
				{
					NativeOdbcConnection odbcConnection = (NativeOdbcConnection)this.Connection.Db(ConnectionType.Default);
					try
					{
						try
						{
							string sqlQuery = CommonSQLEvents.SelectTableComment.String(Connection);
							if (!string.IsNullOrEmpty(sqlQuery))
							{
								IDataParameter[] param;
								sqlQuery = SqlFunction.EvaluateSql(
									(OdbcToadConnection)this.Connection, sqlQuery,
									new object[] { Parser.DatabaseObject, Parser.Schema },
									out param);

								FastTable commentTable = odbcConnection.ExecuteSQL(sqlQuery);
								if (commentTable != null && commentTable.Rows.Count > 0)
								{
									_comment = commentTable.Rows[0]["COMMENT"].ToString();
									return _comment;
								}
								return string.Empty;
							}
						}
						catch (Exception ex)
						{
							Debug.WriteLine("Error fetching table comment:");
							Debug.WriteLine(ex.Message);
						}
					}
					finally
					{
						this.Connection.Release(odbcConnection);
					}
				}
				_comment = Name;
				return _comment;
			}
		}

		#endregion
	}
}

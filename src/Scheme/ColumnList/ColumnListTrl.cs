/*
 * Builds one ColumnTrl per column of a database object from the ODBC column catalog, marking each
 * one that appears in the object's primary key. GenerateData fetches the column table on an opened
 * connection and always releases it, and GetTrls walks that data row by row. The primary-key table
 * is fetched lazily on the first GetTrls call and cached in a field, so each instance queries keys
 * at most once while the result is non-null. Key membership is matched by column name, ignoring
 * case.
 */
using System;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.ColumnList
{
   internal sealed partial class ColumnListTrl : ObjectTrl, ITrlFilter
   {
      /// <summary>
      /// Primary-key rows cached by GetPrimaryKeyList; null until first fetched, and a null fetch
      /// result is retried on the next call.
      /// </summary>
      private FastTable _primaryKeyList;

      public ColumnListTrl(string trl, IConnection conn)
         : base(TrlStrings.CreateNewStringTrl(typeof(ColumnListTrl), trl, null, null), conn)
      {
      }

      public override TrlCollection GetTrls()
      {
         TrlCollection trls = new TrlCollection();
         // Data is cast directly, so anything other than a FastTable throws; a null table yields
         // an empty collection.
         FastTable columns = (FastTable)Data;
         FastTable primaryKeys = GetPrimaryKeyList();
         if (columns != null)
         {
            foreach (FastRow row in columns.Rows)
            {
               string columnName = string.Empty;
               if (row["COLUMN_NAME"] != null)
               {
                  columnName = row["COLUMN_NAME"].ToString();
               }

               // Display form of the type with size and scale appended, e.g. "NUMERIC(10, 2)"; see
               // ColumnTrl.ContructDatatype.
               string datatype = ColumnTrl.ContructDatatype(row);

               string rawDatatype = "VARCHAR";
               if (row["Type_Name"] != null)
               {
                  rawDatatype = row["TYPE_NAME"].ToString();
               }

               string comment = string.Empty;
               if (row["REMARKS"] != null)
               {
                  comment = row["REMARKS"].ToString();
               }

               bool allowNull = false;
               if (row["NULLABLE"] != null)
               {
                  // ODBC reports NULLABLE as 1 for nullable columns; 0 or any other value leaves
                  // allowNull false.
                  allowNull = row["NULLABLE"].ToString().Equals("1");
               }

               bool primaryKey = IsColumnPartOfPrimaryKey(columnName, primaryKeys);

               int columnSize = 0;
               if (row["COLUMN_SIZE"] != null)
               {
                  // A non-numeric value makes int.Parse throw, which aborts the whole list.
                  columnSize = int.Parse(row["COLUMN_SIZE"].ToString());
               }

               int precision = 0;
               if (row["COLUMN_SIZE"] != null)
               {
                  // Precision is read from COLUMN_SIZE as well, so for COLUMN_SIZE "10" and
                  // DECIMAL_DIGITS "2" the column gets size 10, precision 10, scale 2.
                  precision = int.Parse(row["COLUMN_SIZE"].ToString());
               }

               int scale = 0;
               if (row["DECIMAL_DIGITS"] != null)
               {
                  scale = int.Parse(row["DECIMAL_DIGITS"].ToString());
               }

               trls.Add(new ColumnTrl(Location, columnName, datatype, rawDatatype,
                  comment, allowNull, primaryKey, columnSize, precision, scale, null, Connection));
            }
         }
         return trls;
      }

      private FastTable GetPrimaryKeyList()
      {
         // Fetch only once; later calls reuse the cached table.
         if (_primaryKeyList == null)
         {
            string owner = string.Empty;
            if (Parser.Extra != null)
            {
               // The owner comes from the first extra part of the TRL and takes precedence over
               // the parsed schema.
               owner = Parser.Extra[0];
            }

            NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Opened);
            try
            {
               string schema = owner;
               if (string.IsNullOrEmpty(schema))
               {
                  schema = Parser.Schema;
               }
               // File-based databases are queried with no schema at all.
               if (((OdbcToadConnection)Connection).IsFileBasedDatabase)
               {
                  schema = null;
               }
               _primaryKeyList = conn.GetPrimaryKeys(schema, Parser.DatabaseObject);
            }
            finally
            {
               // Released in finally so a failing key query does not keep the connection.
               Connection.Release(conn);
            }
         }
         return _primaryKeyList;
      }

      private bool IsColumnPartOfPrimaryKey(string columnName, FastTable keyList)
      {
         // Null or empty key lists mean no column is a key.
         if (keyList != null && keyList.Rows.Count > 0)
         {
            foreach (FastRow row in keyList.Rows)
            {
               if (row["COLUMN_NAME"] != null)
               {
                  string keyColumn = row["COLUMN_NAME"].ToString();
                  // Rows with an empty COLUMN_NAME are skipped; comparison ignores case under the
                  // current culture.
                  if (!string.IsNullOrEmpty(keyColumn) && keyColumn.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      protected override object GenerateData
      {
         get
         {
            NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Opened);
            try
            {
               // With an owner-aware driver the schema goes first and the owner from Extra[0]
               // second; otherwise the first argument is null and the schema goes second.
               if (conn.HasOwner)
               {
                  string owner = string.Empty;
                  if (Parser.Extra != null)
                  {
                     owner = Parser.Extra[0];
                  }
                  return conn.GetColumns(Parser.Schema, owner, Parser.DatabaseObject);
               }

               string schema = Parser.Schema;
               // Jet-engine connections are queried without a schema.
               if (conn.IsJetEngineConnection)
               {
                  schema = null;
               }
               return conn.GetColumns(null, schema, Parser.DatabaseObject);
            }
            finally
            {
               Connection.Release(conn);
            }
         }
      }
   }
}

/*
 * Describes one column of a database object: its name, display and raw type, nullability, key
 * membership, size, precision, scale, comment and default, all fixed at construction. QuoteInSql
 * and GetLength consult the driver's supported-type table on an opened connection, released in
 * finally, to decide whether literals need quoting and whether a length suffix applies. The static
 * ContructDatatype turns an ODBC column-catalog row into a type string with size and scale, and is
 * called by the column list when building each instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Data;
using Quest.FastData;
using Quest.Toad;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.ColumnList
{
   public sealed class ColumnTrl : BaseTrl, ITrlColumn, ITrlDatatype, ITrlImages, ITrlComment
   {
      /// <summary>
      /// ODBC type code for SQL_WVARCHAR, used among the sized types in ContructDatatype.
      /// </summary>
      private const short SQL_WVARCHAR = -9;

      private readonly string _datatype;
      private readonly string _rawDatatype;
      private readonly bool _allowNull;
      private readonly bool _primaryKey;
      private readonly string _comment;
      private readonly int _columnsize;
      private readonly int _precision;
      private readonly int _scale;
      /// <summary>
      /// The only mutable state; set by callers that place the column in an index.
      /// </summary>
      private bool _descendingInIndex;
      private readonly Object _defaultValue;

      #region Constructors

      /// <summary>
      /// datatype is the sized display type such as "VARCHAR(50)"; datatypeForDisplay is stored as
      /// the raw type name.
      /// </summary>
      public ColumnTrl(string trl, string columnName, string datatype, string datatypeForDisplay,
      string comment, bool allowNull, bool primaryKey, int columnSize, int precision, int scale,
      Object defaultValue, IConnection conn)
         : base(TrlStrings.CreateNewStringTrl(typeof(ColumnTrl), trl, columnName, null), conn)
      {
         Description = string.Format("Column {0}", Name);
         _datatype = datatype;
         _rawDatatype = datatypeForDisplay;
         _allowNull = allowNull;
         _comment = comment;
         _primaryKey = primaryKey;
         _columnsize = columnSize;
         _precision = precision;
         _scale = scale;
         _defaultValue = defaultValue;
      }

      #endregion

      public override string Name
      {
         get
         {
             // The column name is the second extra part of the TRL string; without extras the name
             // is empty.
             if (Parser.Extra != null)
                 return Parser.Extra[1];
             return string.Empty;
         }
      }

      public string Datatype
      {
         get { return this._datatype;}
      }

      public string RawDatatype
      {
         get { return this._rawDatatype; }
      }

      #region ITrlImages Members

      public int ImageIndex
      {
         get { return 157;  } // a column
      }

      public int SelectedImageIndex
      {
         get { return ImageIndex;}
      }

      public int StateImageIndex
      {
         get { return -1; }
      }

      #endregion

      public bool QuoteInSql
      {
         
         get
         {
            const string STRING_TERMS = "(";
            string rawDataType;

            // Strips any size suffix before matching, e.g. "varchar(20)" becomes "varchar".
            int charPos = _datatype.IndexOf(STRING_TERMS);
            if(charPos != -1)
            {
               rawDataType = _datatype.Substring(0, charPos);
            }
            else
            {
               rawDataType = _datatype;
            }

            // PostgreSQL connections treat the blank-padded bpchar type as quoted without
            // consulting the type table.
            if (((OdbcToadConnection)Connection).OdbcDBType.IndexOf("PostgreSQL",
               StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
               if (rawDataType.Equals("bpchar", StringComparison.InvariantCultureIgnoreCase))
               {
                  //Vertica actually requires quotes around everything unless it's
                  //been confirmed to be a number.  Since we're not sure how that
                  //converts over to SQL Server, we're going to limit this to PostgreSQL
                  //for now.   It may be the default anyway.
                  return true;
               }
            }
               

            NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Opened);
            FastTable supportedTypes;
            try
            {
               supportedTypes = conn.GetSupportedDataTypes();
            }
            finally
            {
               Connection.Release(conn);
            }

            // Only the first row whose TYPE_NAME matches decides: both a literal prefix and a
            // suffix mean quoting, otherwise the loop stops and the result is false; no matching
            // row also gives false.
            foreach(FastRow row in supportedTypes.Rows)
            {
               if(row["TYPE_NAME"].ToString().Equals(rawDataType, StringComparison.InvariantCultureIgnoreCase))
               {
                  object prefix = row["LITERAL_PREFIX"];
                  object suffix = row["LITERAL_SUFFIX"];
                  if (prefix != null && suffix != null && !string.IsNullOrEmpty(prefix.ToString()) &&
                     !string.IsNullOrEmpty(suffix.ToString()))
                  {
                     return true;
                  }
                  else
                  {
                     break;
                  }
               }
            }
            return false;
         }
         

      }

      /// <summary>
      /// Always ReturnValue for a column.
      /// </summary>
      public ParameterDirection Direction
      {
         get
         {
            return ParameterDirection.ReturnValue;
         }
      }

      /// <summary>
      /// Returns "(size)" when the first supported type whose name equals the whole stored datatype
      /// has CREATE_PARAMS mentioning "length", e.g. "(50)" for column size 50; otherwise an empty
      /// string.
      /// </summary>
      public string GetLength()
      {
         NativeOdbcConnection conn = (NativeOdbcConnection)Connection.Db(ConnectionType.Opened);
         FastTable supportedTypes;
         try
         {
            supportedTypes = conn.GetSupportedDataTypes();
         }
         finally
         {
            Connection.Release(conn);
         }

         foreach(FastRow row in supportedTypes.Rows)
         {
            if (row["TYPE_NAME"].ToString().Equals(_datatype, StringComparison.InvariantCultureIgnoreCase) )
            {
               // A missing or length-free CREATE_PARAMS ends the search with no suffix.
               if (row["CREATE_PARAMS"] == null) break;
            
                  string createParams = row["CREATE_PARAMS"].ToString();
                  if (string.IsNullOrEmpty(createParams) || createParams.IndexOf("length", StringComparison.InvariantCultureIgnoreCase) == -1) break;
                  return "(" + _columnsize + ")";
               }
            }
         return string.Empty;
      }

      /// <summary>
      /// Builds a type string from a catalog row; a null row gives an empty string.
      /// </summary>
      public static string ContructDatatype(FastRow row)
      {
         StringBuilder sb = new StringBuilder();
         if (row != null)
         {
            sb.Append(row["TYPE_NAME"]);
            // Only a type name without parentheses and with a DATA_TYPE gets a size appended.
            if (sb.ToString().IndexOf("(") == -1 && ! string.IsNullOrEmpty(row["DATA_TYPE"].ToString()))
            {
               Int16 dataType = Int16.Parse(row["DATA_TYPE"].ToString());
               // Character, wide character, binary, decimal and numeric types take a size, e.g.
               // VARCHAR with COLUMN_SIZE 50 becomes "VARCHAR(50)".
               if(dataType.Equals(ODBC_CONSTANTS.SQL_CHAR) || dataType.Equals(ODBC_CONSTANTS.SQL_VARCHAR) ||
                  dataType.Equals(ODBC_CONSTANTS.SQL_WCHAR) || dataType.Equals(SQL_WVARCHAR) ||
                  dataType.Equals(ODBC_CONSTANTS.SQL_DECIMAL) || dataType.Equals(ODBC_CONSTANTS.SQL_NUMERIC) ||
                  dataType.Equals(ODBC_CONSTANTS.SQL_VARBINARY) || dataType.Equals(ODBC_CONSTANTS.SQL_BINARY))
               {
                  sb.Append("(");
                  sb.Append(row["COLUMN_SIZE"]);
                  // Decimal and numeric types also get the scale when present, e.g. NUMERIC, size
                  // 10, digits 2 gives "NUMERIC(10, 2)".
                  if (dataType.Equals(ODBC_CONSTANTS.SQL_DECIMAL) ||
                     dataType.Equals(ODBC_CONSTANTS.SQL_NUMERIC))
                  {
                     if ((row["DECIMAL_DIGITS"] != null) && ! string.IsNullOrEmpty(row["DECIMAL_DIGITS"].ToString()))
                     {
                        sb.Append(", ");
                        sb.Append(row["DECIMAL_DIGITS"]);
                     }
                  }
                  sb.Append(")");
               }

            }
            else if(sb.ToString().IndexOf("()") > 0 && ! string.IsNullOrEmpty(row["DATA_TYPE"].ToString()))
            {
               // A type name already carrying empty parentheses gets the size inserted inside
               // them, e.g. "CHAR()" with size 5 becomes "CHAR(5)".
               sb.Insert(sb.ToString().IndexOf("(") + 1,row["COLUMN_SIZE"]);
            }
         }
         return sb.ToString();
      }

      #region ITrlColumn Members

      public bool AllowNulls
      {
         get
         {
            return _allowNull;
         }
      }
      
      public bool PrimaryKey
      {
         get 
         {
            return _primaryKey;
         }
      }


      public int Precision
      {
         get
         {
            return _precision;
         }
      }

      public int Scale
      {
         get
         {
            return _scale;
         }
      }

      public object DefaultValue
      {
         get
         {
            return _defaultValue;
         }
      }

      /// <summary>
      /// Columns are always reported as writable.
      /// </summary>
      public bool ReadOnly
      {
         get
         {
            return false;
         }
      }

      public int ColumnSize
      {
         get
         {
            return _columnsize;
         }
      }

      #endregion



      #region ITrlComment Members

      public string Comment
      {
         get
         {
            return _comment;
         }
      }

      #endregion

      public bool DescendingInIndex
      {
         get
         {
            return _descendingInIndex;
         }

         set
         {
            _descendingInIndex = value;
         }
      }
   }
}

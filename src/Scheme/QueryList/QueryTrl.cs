/*
 * Represents a named view or stored procedure, chosen by a type flag set at construction. It
 * builds DROP VIEW or DROP PROCEDURE text from table drop options, delegates its column list to
 * ColumnListTrl at the same location, and builds tab children from the connection's scheme
 * definition for its type. When its type is the schema type it also adds one child per in-schema
 * type. Instances sort by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Data;
using Quest.FastData;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.NativeOdbc;

namespace Quest.Toad.Odbc.Scheme.QueryList
{
   internal sealed class QueryTrl : ObjectTrl, ITrlDrop, ITrlDropOption, ICloneable, ITrlColumnList, IComparable<QueryTrl>, IComparable
   {
      #region QueryTypeEnum enum

      public enum QueryTypeEnum
      {
         View,
         Procedure
      }

      #endregion

      private readonly QueryTypeEnum _type;

      public QueryTrl(string trl, string queryName, QueryTypeEnum queryType, IConnection conn)
         : base(TrlStrings.CreateNewStringTrl(typeof(QueryTrl), trl, queryName, null), conn)
      {
         _type = queryType;
      }

      #region Description Overrides

      public override string Description
      {
         get { return "Query " + Name; }
      }

      #endregion

      public QueryTypeEnum QueryType
      {
         get { return _type; }
      }

      #region ITrlObject Overrides

      public override string Name
      {
         get { return Parser.DatabaseObject; }
      }

      #endregion

      #region ITrlDrop Members

      public object DropOptions
      {
         // A new options object on each read, so edits by one caller do not affect another.
         get { return new Quest.Toad.Odbc.Scheme.TableList.TableDropOptions();   }
      }

      public object GenerateSqlDropOptions
      {
         get { return DropOptions;}
      }

      /// <summary>
      /// Emits DROP VIEW, or DROP PROCEDURE for the procedure type; for example "DROP VIEW x CASCADE"
      /// when CASCADE is chosen.
      /// </summary>
      public string GetDropSql(object options)
      {
         StringBuilder sb = new StringBuilder();
         Quest.Toad.Odbc.Scheme.TableList.TableDropOptions dropOptions = options as TableList.TableDropOptions;

         sb.Append(_type == QueryTypeEnum.Procedure ? "DROP PROCEDURE " : "DROP VIEW ");
         sb.Append(TrlScheme.ObjectName(this));

         // Options of any other type, or a None constraint, add nothing; otherwise the enum member
         // name itself, CASCADE or RESTRICT, is appended.
         if((dropOptions != null) && (dropOptions.Constraints != TableList.TableDropConstraint.None))
            sb.Append(string.Format(" {0}", dropOptions.Constraints));

         return sb.ToString();
      }

      public ITrl[] GetDropExtraTrls(object options)
      {
         return null;
      }


      #endregion

      public object Clone()
      {
         // Rebuilds from the same location and type, passing no separate name.
         return new QueryTrl(Location, null, _type, Connection);
      }

      #region ITrlImages Members

      public override int ImageIndex
      {
         get
         {
            if( _type ==  QueryTypeEnum.View )
               return CompositeImageManager.CompositeImageIndex(new int[] { 545, 197 });
            return 197;
         }
      }

      public override int SelectedImageIndex
      {
         get { return ImageIndex; }
      }

      public override int StateImageIndex
      {
         get { return -1; }
      }

      #endregion

      #region ITrlColumnList Members

      public TrlCollection GetColumnTrls()
      {
         // Columns are fetched through a fresh ColumnListTrl on each call, so nothing is cached
         // here.
         return new ColumnList.ColumnListTrl(Location, Connection).GetTrls();
      }

      #endregion

      #region ITrlList Overrides

      public override TrlCollection GetTrls()
      {
         TrlCollection trls = new TrlCollection();
         SchemeDefinition definition = ((OdbcToadConnection)Connection).SchemeDefinition;

         TypeTrlDefinition type = definition.GetType(Parser.Type);

         foreach (BaseTrlDefinition tabTrl in type.TabTrls)
         {
            // Only tab definitions that can handle this connection produce a child.
            if (tabTrl.CanHandle(Connection))
               trls.Add(tabTrl.BaseTrlImplementation.CreateTrl(Connection, Location, tabTrl));
         }

         // For the schema type, each in-schema type gets a child whose TRL keeps this location but
         // swaps the type and clears the object name.
         if(definition.SchemaType == type)
         {
            TrlParser parser = new TrlParser(this);
            parser.DatabaseObject = null;

            foreach(TypeTrlDefinition td in definition.Types)
            {
               if(td.InSchema)
               {
                  parser.Type = td.Id;
                  trls.Add(td.BaseTrlImplementation.CreateTrl(Connection, parser.Trl, td));
               }
            }
         }
         return trls;
      }

      #endregion

      #region IComparable<QueryTrl> Members

      public int CompareTo(QueryTrl other)
      {
         // Culture-sensitive comparison of names; a null other throws.
         return Name.CompareTo(other.Name);
      }

      #endregion

      #region IComparable Members

      public int CompareTo(object obj)
      {
         QueryTrl other = (QueryTrl)obj;
         return Name.CompareTo(other.Name);
      }

      #endregion

   }
}

/*
 * Wraps one row of the driver's supported data types, keeping its numeric SQL type and the
 * comma-separated CREATE_PARAMS as a list. The Requires*Modifier methods search that list for the
 * words length, precision or scale to tell callers which modifiers the type's definition needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.NativeOdbc;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Trl.DataTypes
{
   public sealed class DataTypeTrl : BaseTrl
   {
      private readonly int sqlType;
      private readonly List<string> createParameters;

      public DataTypeTrl(string trl, IConnection conn, FastRow row) : base(trl, conn)
      {
         // The type name is taken from the schema part of the TRL.
         Name = Parser.Schema;
         Description = Global.GetString(typeof(DataTypeTrl), "Data Type {0}", Parser.Schema);

         int dataType;
         // A missing or non-numeric DATA_TYPE leaves the SQL type at 0.
         if (int.TryParse(row["DATA_TYPE"].ToString(), out dataType))
         {
            this.sqlType = dataType;
         }

         this.createParameters = new List<string>();
         string createParams = string.Empty;

         if (row["CREATE_PARAMS"] != null)
         {
            // Trailing NUL characters and spaces are trimmed before splitting, so
            // "precision,scale" becomes two entries; pieces themselves are not trimmed.
            createParams = row["CREATE_PARAMS"].ToString().Trim(new[] { '\0', ' ' });
         }
         if (! string.IsNullOrEmpty(createParams))
         {
            this.createParameters.AddRange(createParams.Split(','));
         }
      }

      public int SqlType
      {
         get
         {
            return this.sqlType;
         }
      }

      /// <summary>
      /// Returns the live list, so changes by callers affect later Requires*Modifier results.
      /// </summary>
      public List<string> CreateParameters
      {
         get
         {
            return this.createParameters;
         }
      }

      private static bool DataTypeRequiresLength(string param)
      {
         // Case-insensitive substring test, so "max length" counts as a length parameter.
         return param.ToLower().Contains("length");
      }

      private static bool DataTypeRequiresPrecision(string param)
      {
         return param.ToLower().Contains("precision");
      }

      private static bool DataTypeRequiresScale(string param)
      {
         return param.ToLower().Contains("scale");
      }

      public bool RequiresLengthModifier()
      {
         string lengthMod = this.CreateParameters.Find(DataTypeTrl.DataTypeRequiresLength);
         // Find returns null when no entry matches, giving false.
         return ! string.IsNullOrEmpty(lengthMod);
      }

      public bool RequiresPrecisionModifier()
      {
         string precisionMod = this.CreateParameters.Find(DataTypeTrl.DataTypeRequiresPrecision);
         return ! string.IsNullOrEmpty(precisionMod);
      }

      public bool RequiresScaleModifier()
      {
         string scaleMod = this.CreateParameters.Find(DataTypeTrl.DataTypeRequiresScale);
         return ! string.IsNullOrEmpty(scaleMod);
      }

      public override string ToString ()
      {
         return Name;
      }
   }
}

/*
 * Pages, counts and filters a cached list of TRL items, taking the full collection from the
 * subclass's GetTrls() on every call and wrapping loaded data in a TableListCache. The filtered
 * and paged results test each item with FilterInfo.IncludeTrl, while the unfiltered count reads
 * the row count of the cached Data table.
 */
using System;
using System.Collections.Generic;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Odbc.LiveCache;
using Quest.Toad.Trl;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Odbc.Trl
{
   public abstract class OdbcCachedTrl : CachedTrl, ITrlFilter, ITrlListExtended
   {
      public abstract TrlCollection GetTrls();

      public OdbcCachedTrl(string trl)
         : this(trl, null)
      {
      }

      public OdbcCachedTrl(string trl, IConnection conn)
         : base(trl, conn)
      {
      }

      public OdbcCachedTrl(ITrlParser parser)
         : this(parser, null)
      {
      }

      public OdbcCachedTrl(ITrlParser parser, IConnection conn)
         : base(parser, conn)
      {
      }

      protected override object EncapsulateData(object data)
      {
         return new TableListCache(this, data);
      }

      public virtual TrlCollection GetTrls(int offset, int maxCount)
      {
         TrlCollection res = new TrlCollection();
         TrlCollection trls = GetTrls();
         // Takes indices offset up to offset+maxCount-1, cut short at the end; e.g. offset 5,
         // maxCount 10, 12 items yields items 5 to 11.
         for (int i = offset; (i < offset + maxCount) && (i < trls.Count); i++)
         {
            res.Add(trls[i]);
         }
         return res;
      }

      public virtual int GetTrlCount()
      {
         // While Processing reports true, the count is 0 rather than a row count of the cached
         // data.
         if (Processing)
         {
            return 0;
         }

         FastTable fast_table = Data as FastTable;

         if (fast_table != null)
         {
            return fast_table.Rows.Count;
         }

         System.Data.DataTable data_table = Data as System.Data.DataTable;

         if (data_table != null)
         {
            return data_table.Rows.Count;
         }

         // Null Data, or data that is neither table type, counts as 0.
         return 0;
      }

      #region ITrlFilter Members

      public virtual Type FilterInfoType
      {
         get { return typeof(SimpleFilterInfo); }
      }

      public virtual TrlCollection GetFilteredTrls(FilterInfo info)
      {
         TrlCollection res = GetTrls();

         if ((info != null) && !info.Unfiltered)
         {
            // Items are removed from res while it is enumerated through IterIsolate.
            foreach (ITrl trl in new IterIsolate(res))
            {
               if (!info.IncludeTrl(trl))
               {
                  res.Remove(trl);
               }
            }
         }
         return res;
      }

      public virtual TrlCollection GetFilteredTrls(FilterInfo info, int offset, int maxCount)
      {
         TrlCollection trls = GetTrls();
         TrlCollection res = new TrlCollection();

         // A null or Unfiltered info lets every non-null item pass.
         bool info_valid = (info != null) && !info.Unfiltered;
         int folder_index = 0;

         for (int i = 0; (res.Count < maxCount) && (i < trls.Count); i++)
         {
            ITrl trl = trls[i];

            if (trl == null)
            {
               continue;
            }

            if (info_valid && !info.IncludeTrl(trl))
            {
               continue;
            }

            // The offset counts only items that passed the filter; offset 2 skips the first two
            // matches.
            if (offset > 0)
            {
               offset--;
               continue;
            }

            ITrlType ttrl = trl as ITrlType;

            // Items with a SubFolder are inserted at folder_index, so folders come first in their
            // original order; A, F1, B, F2 becomes F1, F2, A, B.
            if ((ttrl != null) && (ttrl.SubFolder != null))
            {
               res.Insert(folder_index++, trl);
            }
            else
            {
               res.Add(trl);
            }
         }
         return res;
      }

      public virtual int GetFilteredTrlCount(FilterInfo info)
      {
         // A disposed list reports 0 without calling GetTrls().
         if (Disposed)
         {
            return 0;
         }

         return GetFilteredTrls(info).Count;
      }

      #endregion

      #region ITrlListExtended Members

      public virtual bool Processing
      {
         get { return false; }
      }

      private bool backgroundProcessing = false;
      public virtual bool BackgroundProcessing
      {
         get { return backgroundProcessing; }
         set { backgroundProcessing = value; }
      }

      #endregion
   }
}

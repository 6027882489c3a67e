/*
 * Caches an ODBC TRL entry and, when it is invalidated, also invalidates related list entries. For
 * a table or view TRL it builds the matching table or view list TRL and the column list TRL from
 * the entry's location through TrlStrings. It invalidates each of those through the shared
 * LiveCache, then lets the base class invalidate the entry itself.
 */
using System;
using Quest.Toad.Trl;
using Quest.Toad.Cache;
using Quest.Toad.Odbc.Scheme;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Odbc.Scheme.ViewList;
using Quest.Toad.Odbc.Scheme.TableList;


namespace Quest.Toad.Odbc.LiveCache
{
    [Serializable]
    public sealed class TableListCache : OdbcCache
    {
        public TableListCache(ITrl trl, object data)
            : base(trl, data)
        {
        }

        public override bool InvalidateChilds
        {
            get { return false; }
        }

        public override void InvalidateCache(bool update)
        {
            if (this.Trl is TableTrl)
            {
                Quest.Toad.Cache.LiveCache.InvalidateCache(TrlStrings.CreateNewStringTrl(typeof(TableListTrl), this.Trl.Location, null, null), update);
                Quest.Toad.Cache.LiveCache.InvalidateCache(TrlStrings.CreateNewStringTrl(typeof(ColumnListTrl), this.Trl.Location, this.Trl.Parser.DatabaseObject, null), update);
            }

            if (this.Trl is ViewTrl)
            {
                Quest.Toad.Cache.LiveCache.InvalidateCache(TrlStrings.CreateNewStringTrl(typeof(ViewListTrl), this.Trl.Location, null, null), update);
                Quest.Toad.Cache.LiveCache.InvalidateCache(TrlStrings.CreateNewStringTrl(typeof(ColumnListTrl), this.Trl.Location, this.Trl.Parser.DatabaseObject, null), update);
            }

            // Runs last, after the related entries, and passes on the same update flag.
            base.InvalidateCache(update);
        }
    }
}

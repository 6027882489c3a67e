/*
 * Keeps a view's cached object data. When it is invalidated, it also clears the live-cache entry
 * for the column list built from the same location and database object, so the column details
 * refresh too.
 */
using Quest.Toad.Odbc.Scheme;

using Quest.Toad.Cache;
using Quest.Toad.Trl;
using Quest.Toad.Odbc.Scheme.ColumnList;

namespace Quest.Toad.Odbc.LiveCache
{
    public sealed class ViewCache : SimpleObjectCache
    {
        public ViewCache(ITrl trl, object data)
            : base(trl, data)
        {
        }

        public override void InvalidateCache(bool update)
        {
            base.InvalidateCache(update);
            Quest.Toad.Cache.LiveCache.InvalidateCache(TrlStrings.CreateNewStringTrl(typeof(ColumnListTrl), Trl.Location, Trl.Parser.DatabaseObject, null), update);
        }
    }
}

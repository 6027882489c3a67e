/*
 * Represents an owner node in the ODBC scheme tree as a leaf with no children. Its name comes from
 * the parser's database-object part. It shows the same schema image whether selected or not, and
 * reads its description from strings keyed by this type.
 */
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.OwnerList
{
    public sealed class OwnerTrl : ObjectTrl
    {
        public OwnerTrl(string trl, IConnection conn)
            : base(trl, conn)
        {

        }

        public override TrlCollection GetTrls()
        {
            // A new empty collection is returned on each call, so the node never expands.
            return new TrlCollection();
        }

        public override string Name
        {
            get
            {
                return Parser.DatabaseObject;
            }
        }

        public override int ImageIndex
        {
            get
            {
                return (int)ImageIndexes.OraSchema;
            }
        }

        public override int SelectedImageIndex
        {
            get
            {
                return (int)ImageIndexes.OraSchema;
            }
        }

        public override int StateImageIndex
        {
            get
            {
                // Returns -1 instead of an entry from ImageIndexes, unlike the other image
                // properties.
                return -1;
            }
        }

        public override string Description
        {
            get
            {
                return Global.GetString(typeof(OwnerTrl), "Owner");
            }
        }
    }
}

/*
 * Acts as a lazily created singleton factory for relation tab nodes. It supplies the configuration
 * control, builds a RelationTabDefinition from a facility and XML element, and turns that
 * definition into a RelationTabTrl for a path and connection.
 */
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Db;

using System.Xml;

namespace Quest.Toad.Odbc.Scheme.RelationTab
{
    public sealed class RelationTabImplementation : BaseTrlImplementation
	{
        private static RelationTabImplementation instance;
        public static RelationTabImplementation Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RelationTabImplementation();
                }
                return instance;
            }
        }
        public override SchemeConfigControl ConfigurationControl()
        {
            return new RelationTabConfigControl();
        }

		public override Quest.Toad.Trl.ITrl CreateTrl(Quest.Toad.Db.IConnection connection, string path, BaseTrlDefinition definition)
		{
			// The definition must be a RelationTabDefinition, such as one from CreateDefinition;
			// any other type makes this cast throw InvalidCastException.
			RelationTabDefinition reldef = (RelationTabDefinition)definition;

			return new RelationTabTrl(reldef, path, connection);
		}

        public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
        {
            return new RelationTabDefinition(facility, rootElement);
        }
	}
}

/*
 * Lazily creates one shared instance that wires the ODBC script tab: a dedicated config control,
 * ScriptTabDefinition objects built from XML, and nodes made from those definitions. CreateTrl
 * depends on CreateDefinition, because it expects the definition it is given to be the type this
 * class builds.
 */
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ScriptTab
{
    public sealed class ScriptTabImplementation : BaseTrlImplementation
    {
        private static ScriptTabImplementation instance;

        public static ScriptTabImplementation Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ScriptTabImplementation();
                }
                return instance;
            }
        }

        public static Facility Facility
        {
            get
            {
                // The facility is looked up by this fixed key on every read.
                return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:Script");
            }
        }

        #region BaseTrlImplementation Members

        public override SchemeConfigControl ConfigurationControl()
        {
            return new ScriptTabConfigControl();
        }

        public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
        {
            // A definition of another type, such as a plain BaseTrlDefinition, throws
            // InvalidCastException here, while null passes the cast.
            ScriptTabDefinition trlDef = (ScriptTabDefinition)definition;
            // The path is passed unchanged, and the node gets the definition.
            return new ScriptSqlTabTrl(trlDef, path, connection);
        }

		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
		{
			return new ScriptTabDefinition(facility, rootElement);
		}

        #endregion
    }
}

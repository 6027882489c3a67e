namespace Quest.Toad.Odbc.Scheme
{
    using Quest.Toad.Db;
    using Quest.Toad.Trl;
    using Quest.Toad.Util;
    using System.Xml;

    /// <summary>
    /// BaseTrlImplementation is a base class for all abstractions needed by
    /// the two initializing interface. Sub classes should only override what they need.
    /// </summary>
    public abstract class BaseTrlImplementation
    {
        #region Universal Methods

        /// <summary>
        /// Exposes a control which experts the ability to set behaviors
        /// </summary>
        /// <returns></returns>
        public abstract SchemeConfigControl ConfigurationControl();

        /// <summary>
        /// Creates a TRL object for this tab from the definitions and parameters provided
        /// </summary>
        public abstract ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition);

        /// <summary>
        /// Creates a definition object for this tab from the definitions and parameters provided
        /// </summary>        
        public abstract BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement);

        /// <summary>
        /// Returns a facilities vector for each of the affiliated implementations 
        /// that create scheme tabs.   The overridding virtual function
        /// for each derived definition object will likely share these facilities.
        /// </summary>
        public static Facility[] TabTypeFacilities()
        {
            // Registry path under which scheme tab implementations are listed; changing it breaks
            // discovery of all tab types.
            return FacilityFactory.GetFacilities("Database/Scheme/Tabs");
        }

        /// <summary>
        /// Returns a facilities vector for each of the affiliated implementations 
        /// that create object lists.   The overridding virtual function
        /// for each derived definition object will likely share these facilities.
        /// </summary>
        public static Facility[] ObjectListFacilities()
        {
            // Registry path for object list implementations; kept separate from tab types so each
            // lookup returns only its own kind.
            return FacilityFactory.GetFacilities("Database/Scheme/ObjectList");
        }

        #endregion Universal Methods
    }
}

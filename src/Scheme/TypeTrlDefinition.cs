/*
 * Defines an object type node with an ordered list of tab definitions, display flags for schema
 * and insight, and an image index. Tabs are looked up by ids that UpdateTypes derives from their
 * upper-cased names, adding a number to duplicates. UpdateTypes must run after the list changes;
 * the copy and XML constructors call it. SaveDefinition writes each tab as a Tab child, and writes
 * flags and the image index only when they differ from their defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme {
    public class TypeTrlDefinition : BaseTrlDefinition {
        readonly List<BaseTrlDefinition> tabTrls = new List<BaseTrlDefinition>();

        public List<BaseTrlDefinition> TabTrls {
            get {
                return tabTrls;
            }
        }

        readonly Dictionary<string, BaseTrlDefinition> tabMap = new Dictionary<string, BaseTrlDefinition>();

        /// <summary>
        /// Ids are upper-case, and an unknown id throws KeyNotFoundException.
        /// </summary>
        public BaseTrlDefinition GetTab(string id) {
            return tabMap[id];
        }


        private bool inSchema = true;
        public bool InSchema {
            get {
                return inSchema;
            }
            set {
                inSchema = value;
            }
        }

        bool inInsight = true;

        public bool InInsight {
            get {
                return inInsight;
            }
            set {
                inInsight = value;
            }
        }


        int imageIndex = -1;

        public int ImageIndex {
            get {
                return imageIndex;
            }
            set {
                imageIndex = value;
            }
        }

        /// <summary>
        /// For three tabs named "Columns", the first gets "COLUMNS". For the second, "COLUMNS" is
        /// taken, so the loop stops at idnum 0 and gives "COLUMNS0". For the third, both are taken,
        /// so it gets "COLUMNS1". The map is cleared first, so ids depend only on list order.
        /// </summary>
        public void UpdateTypes() {
            tabMap.Clear();
            foreach (BaseTrlDefinition tabTrl in tabTrls) {
                string id = tabTrl.Name.ToUpper();
                if (tabMap.ContainsKey(id)) {
                    int idnum = 0;
                    for (; tabMap.ContainsKey(id + idnum); ++idnum) { }
                    id = id + idnum;
                }
                tabTrl.AssignId(id);
                tabMap[id] = tabTrl;
            }
        }

        public TypeTrlDefinition(Facility facility) : base(facility) {
        }

        /// <summary>
        /// Clones each tab rather than sharing it, then reassigns ids in the same order.
        /// </summary>
        public TypeTrlDefinition(TypeTrlDefinition copy) : base(copy) {
            foreach (BaseTrlDefinition d in copy.TabTrls) {
                tabTrls.Add((BaseTrlDefinition) d.Clone());
            }
            inSchema = copy.inSchema;
            inInsight = copy.inInsight;
            imageIndex = copy.imageIndex;
            UpdateTypes();
        }

        /// <summary>
        /// Only child elements named Tab are read. Each one's Facility attribute selects the
        /// implementation that creates the tab definition, and a facility whose instance is not a
        /// BaseTrlImplementation throws on the cast.
        /// </summary>
        public TypeTrlDefinition(Facility parentFacility, XmlElement rootElem) : base(parentFacility, rootElem) {
            if (rootElem != null) {
                foreach (XmlNode child in rootElem.ChildNodes) {
                    XmlElement e = child as XmlElement;
                    if (e != null) {
                        switch (e.Name) {
                            case "Tab":
                                Facility fac = FacilityFactory.GetFacility(e.GetAttribute("Facility"));
                                BaseTrlImplementation impl = (BaseTrlImplementation) fac.Instance;
                                BaseTrlDefinition tabdef = impl.CreateDefinition(fac, e);
                                tabTrls.Add(tabdef);
                                break;
                        }
                    }
                }
                UpdateTypes();
                if (rootElem.HasAttribute("ImageIndex")) {
                    // Int32.Parse throws on a non-numeric ImageIndex attribute.
                    imageIndex = Int32.Parse(rootElem.GetAttribute("ImageIndex"));
                }
                if (rootElem.HasAttribute("InSchema"))
                    inSchema = SchemeDefinition.GetBooleanValue(rootElem.GetAttribute("InSchema"));
                if (rootElem.HasAttribute("InInsight"))
                    inInsight = SchemeDefinition.GetBooleanValue(rootElem.GetAttribute("InInsight"));
            }
        }

        /// <summary>
        /// The flags are written as "No" only when false, and the image index only when 0 or more.
        /// Absent attributes therefore reload as the defaults true, true and -1.
        /// </summary>
        public override void SaveDefinition(XmlElement rootElement) {
            base.SaveDefinition(rootElement);
            foreach (BaseTrlDefinition trldef in TabTrls) {
                XmlElement e = rootElement.OwnerDocument.CreateElement("Tab");
                trldef.SaveDefinition(e);
                rootElement.AppendChild(e);
            }
            if (!inSchema)
                rootElement.SetAttribute("InSchema", "No");
            if (!inInsight)
                rootElement.SetAttribute("InInsight", "No");
            if (imageIndex >= 0) {
                rootElement.SetAttribute("ImageIndex", imageIndex.ToString());
            }
        }

        public override object Clone() {
            return new TypeTrlDefinition(this);
        }
    }
}

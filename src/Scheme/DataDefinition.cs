/*
 * Keeps an ordered list of DataVersion entries, filled from the "Version" child elements of an XML
 * root, deep-copied from another definition, or written back out as "Version" children. GetVersion
 * returns the first entry in list order that either has no minimum version or has a minimum not
 * above the connection's version.
 */
using System.Collections.Generic;
using System.Xml;

namespace Quest.Toad.Odbc.Scheme {
    public sealed class DataDefinition {
        public DataDefinition() {
        }

        public DataDefinition(DataDefinition copy) {
            foreach (DataVersion version in copy.Versions) {
                versions.Add(new DataVersion(version));
            }
        }

        public DataDefinition(XmlElement rootElement) {
            if (rootElement != null) {
                foreach (XmlNode childNode in rootElement.ChildNodes) {
                    XmlElement element = childNode as XmlElement;
                    // Text nodes, comments and elements with other names are skipped, and a null
                    // root leaves the list empty.
                    if (element != null && element.Name == "Version") {
                        versions.Add(new DataVersion(element));
                    }
                }
            }
        }

        private readonly List<DataVersion> versions = new List<DataVersion>();
        public List<DataVersion> Versions {
            get { return versions; }
        }

        public DataVersion GetVersion(Db.IConnection connection) {
            foreach (DataVersion version in Versions) {
                if (version.MinimumVersion == null || version.MinimumVersion.CompareTo(connection.Version) <= 0) {
                    return version;
                }
            }

            // Reached when the list is empty or no entry qualifies.
            return null;
        }

        public void Save(XmlElement rootElem) {
            foreach (DataVersion version in versions) {
                XmlElement versionElement = rootElem.OwnerDocument.CreateElement("Version");
                version.Save(versionElement);
                rootElem.AppendChild(versionElement);
            }
        }
    }
}

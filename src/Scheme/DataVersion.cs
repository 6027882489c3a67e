/*
 * Describes one version-dependent form of a query definition: either SQL text or a schema
 * reference, the lowest database version it applies to, whether the schema is set first, and the
 * names of its parameters. The XmlElement constructor reads the same attributes and child elements
 * that Save writes, so a definition round-trips through XML. CompareTo orders variants from the
 * highest minimum version down, with unversioned ones last. GetParameters turns the parameter
 * names into a value array in declared order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme
{
   public sealed class DataVersion : IComparable
   {
      /// <summary>
      /// Null means the variant applies to every version; ToString and CompareTo both treat it that
      /// way.
      /// </summary>
      DatabaseVersion minimumVersion;
      DataTypeEnum dataType;
      readonly List<string> parameters = new List<string>();
      string sqlOrSchema;
      bool setSchemaFirst;

      public DataVersion()
      {
         dataType = DataTypeEnum.Sql;
      }

      public DataVersion(DatabaseVersion minimumVersion, DataTypeEnum dataType,
         string sqlOrSchema)
      {
         this.minimumVersion = minimumVersion;
         this.dataType = dataType;
         this.sqlOrSchema = sqlOrSchema;
      }

      /// <summary>
      /// The parameter names are copied into a new list, while the version object is shared with
      /// the source.
      /// </summary>
      public DataVersion(DataVersion copy)
      {
         sqlOrSchema = copy.sqlOrSchema;
         dataType = copy.dataType;
         minimumVersion = copy.minimumVersion;
         setSchemaFirst = copy.setSchemaFirst;

         foreach (string parm in copy.parameters)
         {
            parameters.Add(parm);
         }
      }

      public DataVersion(XmlElement elem)
      {
         sqlOrSchema = elem.InnerText;

         // A missing or unknown Type leaves dataType at its enum default value, unlike the
         // parameterless constructor, which sets Sql.
         switch (elem.GetAttribute("Type"))
         {
            case "Sql":
               dataType = DataTypeEnum.Sql;
               break;
            case "Schema":
               dataType = DataTypeEnum.Schema;
               break;
         }

         if (elem.HasAttribute("Version"))
         {
            minimumVersion = new DatabaseVersion(elem.GetAttribute("Version"));
         }

         if (elem.HasAttribute("SetSchemaFirst"))
         {
            setSchemaFirst = SchemeDefinition.GetBooleanValue(elem.GetAttribute("SetSchemaFirst"));
         }

         foreach (XmlNode child in elem.ChildNodes)
         {
            XmlElement childElem = child as XmlElement;
            // Only child elements named Parameter are read, each giving one name from its Name
            // attribute, in document order.
            if (childElem != null && childElem.Name == "Parameter")
            {
               parameters.Add(childElem.GetAttribute("Name"));
            }
         }
      }

      public DatabaseVersion MinimumVersion
      {
         get { return minimumVersion; }
         set { minimumVersion = value; }
      }

      public DataTypeEnum DataType
      {
         get { return dataType; }
         set { dataType = value; }
      }

      public List<string> Parameters
      {
         get { return parameters; }
      }

      public string SqlOrSchema
      {
         get { return sqlOrSchema; }
         set { sqlOrSchema = value; }
      }

      public bool SetSchemaFirst
      {
         get { return setSchemaFirst; }
         set { setSchemaFirst = value; }
      }

      public void Save(XmlElement elem)
      {
         elem.InnerText = sqlOrSchema;

         switch (dataType)
         {
            case DataTypeEnum.Sql:
               elem.SetAttribute("Type", "Sql");
               break;
            case DataTypeEnum.Schema:
               elem.SetAttribute("Type", "Schema");
               break;
         }

         if (minimumVersion != null)
         {
            elem.SetAttribute("Version", minimumVersion.ToString());
         }

         // Written only when true; when the attribute is absent, the reading constructor leaves
         // the flag false.
         if (setSchemaFirst)
         {
            elem.SetAttribute("SetSchemaFirst", "Yes");
         }

         foreach (string parm in parameters)
         {
            // Needs elem to belong to a document, because the child elements are created through
            // its OwnerDocument.
            XmlElement objElem = elem.OwnerDocument.CreateElement("Parameter");
            objElem.SetAttribute("Name", parm);
            elem.AppendChild(objElem);
         }
      }

      public int CompareTo(object obj)
      {
         DataVersion other = (DataVersion) obj;

         // A variant without a minimum version sorts after every versioned one, and two
         // unversioned ones compare equal.
         if (minimumVersion == null)
         {
            if (other.minimumVersion == null)
            {
               return 0;
            }

            return 1;
         }

         if (other.minimumVersion == null)
         {
            return -1;
         }

         // The operands are reversed to give a descending order: minimums 9 and 10 sort as 10,
         // then 9.
         return other.minimumVersion.CompareTo(minimumVersion);
      }

      public override string ToString()
      {
         if (minimumVersion != null)
         {
            return minimumVersion.ToString();
         }

         return Global.GetString(typeof(DataVersion), "All Versions");
      }

      public object[] GetParameters(Dictionary<string, object> availableParameters)
      {
         object[] parameterValues = new object[parameters.Count];

         int index = 0;
         foreach (string parm in parameters)
         {
            // A name missing from the dictionary, or a null dictionary, leaves null in that slot;
            // names A and B with only B mapped to 5 give [null, 5].
            parameterValues[index++] = (availableParameters != null && availableParameters.ContainsKey(parm))
               ? availableParameters[parm] : null;
         }

         return parameterValues;
      }
   }
}

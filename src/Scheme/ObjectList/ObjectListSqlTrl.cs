using System.Collections.Generic;
using System.Data;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ObjectList
{
    /// <summary>
    /// A sql-trl for objectlists
    /// </summary>
    public sealed class ObjectListSqlTrl : FilteredSqlTrl, ITrlImages, ITrlHasColumnList, ITrlListSource, ITrlType
    {
        private readonly ObjectListDefinition definition;
        private readonly DataVersion version;
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="definition"></param>
        /// <param name="trl"></param>
        /// <param name="conn"></param>
        public ObjectListSqlTrl(ObjectListDefinition definition, string trl, IConnection conn)
            : base(trl, conn)
        {
            this.definition = definition;
            this.Name = definition.Name;
            // The version is chosen once, when the node is built; Statement and Parameters depend
            // on it being non-null.
            version = definition.Definition.GetVersion(conn);
            // The schema goes into the description only for schema-bound lists with a schema in
            // the location, for example "Tables SCOTT".
            if (Parser.Schema == null || !definition.InSchema)
            {
                Description = definition.Description;
            }
            else
            {
                Description = Global.GetString(typeof(ObjectListSqlTrl), "{0} {1}", definition.Description, Parser.Schema);
            }
            Statement = version.SqlOrSchema;
        }

        /// <summary>
        /// The parameters for the sql-statement
        /// </summary>
        public override object[] Parameters
        {
            get
            {
                // Parameters set explicitly take priority over those the version builds from the
                // schema.
                if (base.Parameters != null) return base.Parameters;
                var pars = new Dictionary<string, object> { { "Schema", Parser.Schema } };
                return version.GetParameters(pars);
            }
            set
            {
                base.Parameters = value;
            }
        }

        /// <summary>
        /// Hook to change the schema before executing
        /// </summary>
        /// <param name="dbconnection"></param>
        protected override void PreExecuteCommand(IDbConnection dbconnection)
        {
            // Some versions need the session schema switched before the statement runs, instead of
            // taking it as a parameter.
            if (version.SetSchemaFirst)
            {
                Connection.ChangeSchema(dbconnection, Parser.Schema);
            }
        }

        /// <summary>
        /// Create the resulting TrlObject. Filter secondary definitions, if any.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override ITrl CreateTrl(FastRow row)
        {
            string name;
            if (definition.NameColumn != null)
            {
                name = BaseTrlDefinition.FindColumnString(row, definition.NameColumn);
            }
            else
            {
                // Without a name column the first column is used as the name.
                name = row[0].ToString();
            }
            string owner;
            if (definition.OwnerColumn != null)
            {
                owner = BaseTrlDefinition.FindColumnString(row, definition.OwnerColumn);
            }
            else
            {
                owner = string.Empty;
            }
            // Name and owner are encoded so that a "/" inside them does not split the child
            // location. A missing owner gives an empty last segment.
            string trl = Location + "/" + (TrlParser.Encode(name)) + "/" + TrlParser.Encode(owner);
            ObjectTrl objectTrl = definition.ListImplementation.CreateObjectTrl(Connection, trl, definition);
            if (definition.CommentColumn != null)
            {
                object comment = BaseTrlDefinition.FindColumnData(row, definition.CommentColumn);
                if (comment != null)
                {
                    // A null result leaves no cached comment; a DBNull cell gives an empty string.
                    objectTrl.CachedComment = comment.ToString();
                }
                else
                {
                    objectTrl.CachedComment = null;
                }
            }
            if (definition.SystemObjectColumn != null)
            {
                ObjectListDefinition.SetSystemObject(objectTrl, BaseTrlDefinition.FindColumnData(row, definition.SystemObjectColumn));
            }
            return objectTrl;
        }

        /// <summary>
        /// The imagefrom the definition.
        /// </summary>
        public int ImageIndex
        {
            get { return definition.ImageIndex; }
        }

        /// <summary>
        /// The image from the definition
        /// </summary>
        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        /// <summary>
        /// No state image.
        /// </summary>
        public int StateImageIndex
        {
            get { return -1; }
        }

        /// <summary>
        /// Returns true is a definition is there.
        /// </summary>
        public bool HasColumnList
        {
            get { return definition.ColumnTab != null; }
        }

        /// <summary>
        /// Returns true is a definition is there.
        /// </summary>
        public bool Sources
        {
            get { return definition.SourceTab != null; }
        }

        /// <summary>
        /// The name of the item from the definition.
        /// </summary>
        public string Caption
        {
            get { return definition.Name; }
        }

        /// <summary>
        /// The deeper location.
        /// </summary>
        public string DeeperTrlLocation
        {
            // Throws when the definition has no source tab; check Sources first.
            get { return definition.SourceTab.Id; }
        }

        /// <summary>
        /// Whether the list is schema specific.
        /// </summary>
        public bool InSchema
        {
            get { return definition.InSchema; }
        }

        /// <summary>
        /// The description without the schema name.
        /// </summary>
        public string ParentDescription
        {
            get { return null; }
        }

        /// <summary>
        /// Subfolder for listings. Not used.
        /// </summary>
        public string SubFolder
        {
            get { return null; }
        }
    }
}

/*
 * Lists database objects of one configured kind under a location, optionally scoped to the
 * location's schema. BackgroundData reads the driver's schema collection chosen by the
 * definition's version. When a call throws or returns no rows, it retries with different
 * restriction arrays. GetTrls turns each row into an object node through the definition's list
 * implementation and leaves out system objects unless the connection options include them.
 * GetFilteredTrls then removes the nodes a filter rejects. The image, column-list, source and
 * caption members reflect the definition.
 */
using System;
using System.Data;

using Quest.Toad.NativeOdbc;
using System.Windows.Forms;

using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Processing;

namespace Quest.Toad.Odbc.Scheme.ObjectList
{
    public class ObjectListOdbcTrl : BackgroundCachedTrl,
        ITrlImages, ITrlHasColumnList, ITrlListSource, ITrlType, ITrlList, ITrlFilter
    {
        private readonly ObjectListDefinition definition;
        private readonly string schema;


        public ObjectListOdbcTrl(ObjectListDefinition definition, string trl, IConnection conn)
            : base(trl, conn)
        {
            this.definition = definition;
            this.Name = definition.Description;
            if (Parser.Schema == null)
            {
                // Without a schema in the location, the description is the definition's own.
                // Otherwise the schema is appended through a localised "{0} {1}" format, such as
                // "Tables HR".
                this.Description = definition.Description;
            }
            else
            {
                this.Description = Global.GetString(typeof(ObjectListOdbcTrl),
                                                    "{0} {1}",
                                                    definition.Description,
                                                    Parser.Schema);
            }
            // This is the collection argument for every GetSchema call in BackgroundData. It is
            // resolved once, for the connection's version.
            schema = definition.Definition.GetVersion(conn).SqlOrSchema;
        }

        #region ITrl Overrides

        protected override object BackgroundData
        {
            get
            {
                DataTable res;
                var parse = new TrlParser(Location);
                var connection = (NativeOdbcConnection)Connection.Db(ConnectionType.OdbcSchemaData);
                // The connection's sync object serialises schema reads on this driver connection.
                // It is acquired before either branch and released, along with the connection, in
                // each branch's finally.
                object sync = ((Quest.Toad.Db.Connection)Connection).SyncObject(connection);
                Lock.Acquire(sync);
                if (InSchema)
                {
                    try
                    {
                        try
                        {
                            // The schema is first passed as the only restriction. If that returns
                            // no rows, it is passed as the second restriction after a null. If
                            // either attempt throws, the null-then-schema form is tried again, and
                            // if that fails the collection is read with no restrictions.
                            res = connection.GetSchema(schema, new[] { parse.Schema });

                            if (res.Rows.Count == 0)
                            {
                                res = connection.GetSchema(schema, new[] { null, parse.Schema });
                            }
                        }
                        catch (NativeOdbcException)
                        {
                            try
                            {
                                res = connection.GetSchema(schema, new[] { null, parse.Schema });
                            }
                            catch (NativeOdbcException)
                            {
                                res = connection.GetSchema(schema);
                            }
                        }
                    }
                    finally
                    {
                        Lock.Release(sync);
                        Connection.Release(connection);
                    }
                }
                else
                {
                    try
                    {
                        try
                        {
                            // Without schema scoping, the collection is read unrestricted. An
                            // empty result or a driver error retries with a single null
                            // restriction.
                            res = connection.GetSchema(schema);
                            if (res.Rows.Count == 0)
                            {
                                res = connection.GetSchema(schema, new string[1]);
                            }
                        }
                        catch (NativeOdbcException)
                        {
                            res = connection.GetSchema(schema, new string[1]);
                        }
                    }
                    finally
                    {
                        Lock.Release(sync);
                        Connection.Release(connection);
                    }
                }

                return res;
            }
        }

        #endregion ITrl Overrides

        #region ITrlImages Members

        public int ImageIndex
        {
            get { return definition.ImageIndex; }
        }

        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion ITrlImages Members

        #region ITrlHasColumnList Members

        public bool HasColumnList
        {
            get { return definition.ColumnTab != null; }
        }

        #endregion ITrlHasColumnList Members

        #region ITrlListSource Members

        public bool Sources
        {
            get { return definition.SourceTab != null; }
        }

        #endregion ITrlListSource Members

        #region ITrlType Members

        public string Caption
        {
            get { return definition.Name; }
        }

        /// <summary>
        /// This reads SourceTab.Id directly, so it only has a value when Sources is true.
        /// </summary>
        public string DeeperTrlLocation
        {
            get { return definition.SourceTab.Id; }
        }

        public bool InSchema
        {
            get { return definition.InSchema; }
        }

        public string Schema
        {
            get { return schema; }
        }

        public ObjectListDefinition Definition
        {
            get { return definition; }
        }

        #endregion ITrlType Members

        #region ITrlList Members

        public string ParentDescription
        {
            get { return null; }
        }

        public string SubFolder
        {
            get { return null; }
        }

        #endregion ITrlList Members


        #region Utility Methods

        /// <summary>
        /// Uses the definition's name column when it yields a non-null string. Otherwise it falls
        /// back to the row's third column (index 2).
        /// </summary>
        protected virtual string GetName(DataRow row)
        {
            string name = BaseTrlDefinition.FindColumnString(row, definition.NameColumn);
            if (name != null)
            {
                return name;
            }
            return row[2].ToString();
        }

        /// <summary>
        /// Returns the owner only when it differs from the location's schema, so objects in the
        /// current schema get no owner. When both are null, the result is also null.
        /// </summary>
        protected virtual string GetOwner(DataRow row)
        {
            string owner = BaseTrlDefinition.FindColumnString(row, definition.OwnerColumn);

            if (owner != this.Parser.Schema)
            {
                return owner;
            }

            return null;
        }

        /// <summary>
        /// Rows without a name give no node. The path is the location, the encoded name and the
        /// encoded owner, joined by slashes. A missing owner becomes an empty last segment, so EMP
        /// in the current schema ends in "/EMP/" when encoding leaves EMP unchanged.
        /// </summary>
        protected virtual ITrl CreateTrl(DataRow row)
        {
            var name = GetName(row);
            var owner = GetOwner(row);

            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (owner == null)
            {
                owner = string.Empty;
            }

            string path = Location + "/" + TrlParser.Encode(name) + "/" + TrlParser.Encode(owner);

            var trl = definition.ListImplementation.CreateObjectTrl(Connection, path, definition);
            if (definition.CommentColumn != null)
            {
                trl.CachedComment = BaseTrlDefinition.FindColumnString(row, definition.CommentColumn);
            }
            // The system-object flag comes from the configured column if there is one. Otherwise
            // it comes from a TABLE_TYPE column when the result has one. With neither,
            // SetSystemObject is not called.
            if (definition.SystemObjectColumn != null)
            {
                ObjectListDefinition.SetSystemObject(trl, BaseTrlDefinition.FindColumnData(row, definition.SystemObjectColumn));
            }
            else if (row.Table.Columns.Contains("TABLE_TYPE"))
            {
                ObjectListDefinition.SetSystemObject(trl, row["TABLE_TYPE"]);
            }
            return trl;
        }

        #endregion Utility Methods

        #region ITrlFilter Members
        public virtual TrlCollection GetTrls()
        {
            var col = new TrlCollection();

            var dataTable = this.Data as DataTable;
            if (dataTable != null)
            {
                // The connect options must be an OdbcConnectMediator, or this cast throws. Rows
                // whose node is null or not an ObjectTrl are dropped.
                bool showSystemObjects = ((OdbcConnectMediator)Connection.ConnectOptions).IncludeSystemTables;
                foreach (DataRow row in ((DataTable)Data).Rows)
                {
                    var trl = CreateTrl(row) as ObjectTrl;
                    if (trl != null)
                    {
                        if (showSystemObjects || !trl.SystemObject)
                        {
                            col.Add(trl);
                        }
                    }
                }
            }
            return col;
        }

        public Type FilterInfoType
        {
            get { return typeof(SimpleFilterInfo); }
        }

        public virtual TrlCollection GetFilteredTrls(FilterInfo info)
        {
            var col = GetTrls();
            // A null filter, or one marked Unfiltered, returns every node from GetTrls unchanged.
            // Otherwise rejected nodes are removed from that same collection.
            if (info != null && !info.Unfiltered)
            {
                foreach (ITrl trl in new Iterators.IterIsolate(col))
                {
                    if (!info.IncludeTrl(trl))
                    {
                        col.Remove(trl);
                    }
                }
            }
            return col;
        }


        public TrlCollection GetFilteredTrls(FilterInfo info, int offset, int maxCount) {
            throw new NotSupportedException();
        }

        public int GetFilteredTrlCount(FilterInfo info) {
            throw new NotSupportedException();
        }

        #endregion

    }
}

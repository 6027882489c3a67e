using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Odbc.Trl.DataTypes;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Doe.Table
{
    /// <summary>
    /// Defines the properties for a database column.  As needed these properties
    /// can be used to create a column.
    /// </summary>
    public sealed class ColumnProperties : FilteredObject, ICloneable
    {
        /// <summary>
        /// Held only so Clone can hand the same connection and path to the copy; the property
        /// getters reach the connection through this field rather than through trl.
        /// </summary>
        private readonly IConnection connection;
        private readonly ITrl trl;
        private string name;
        private ITrl dataType;
        private bool notNull;
        private readonly bool unique;
        private int primaryKey = 0;
        private int length;
        private int precision;
        /// <summary>
        /// Starts at 4, which matches the default the SecondaryPrecision description shows the
        /// user.
        /// </summary>
        private int secondaryPrecision = 4;
        private int scale;
        private string defaultValue;
        private bool lengthVisible;
        private bool precisionVisible;
        private bool secondaryPrecisionVisible;
        private bool scaleVisible;
        /// <summary>
        /// Stays true for every connection except one whose ODBC type equals "Excel", ignoring
        /// case, so the NotNull row is hidden only there.
        /// </summary>
        private bool notnullVisible = true; // Excel does not allow properties NULL or NOT NULL
        private readonly string checkExpression;

        /// <summary>
        /// Initializes a new column properties.
        /// </summary>
        /// <param name="trl">The connection.</param>
        public ColumnProperties(ITrl trl)
        {
            this.trl = trl;
            this.connection = trl.Connection;
            // The parser built here and the schema given to it are never read again, so only the
            // Excel check below affects the new object.
            TrlParser connectionParser = new TrlParser(trl.Connection.SchemaTrl);
            connectionParser.Schema = trl.Parser.Schema;
            // The cast is conditional, so a connection that is not ODBC simply keeps NotNull
            // visible instead of failing.
            OdbcToadConnection cnn = trl.Connection as OdbcToadConnection;
            if (cnn != null)
            {
	            if (cnn.OdbcDBType.Equals("Excel", StringComparison.InvariantCultureIgnoreCase) )
	            {
	                this.notnullVisible = false;
	            }
            }
        }

        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        [GlobalizedDescription("The name of the column.")]
        [GlobalizedName("Column Name")]
        [GlobalizedCategory(" General")]
        [PropertyOrder(1)]
        public string ColumnName
        {
            get { return this.name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the column data type.
        /// </summary>
        [PropertyOrder(2)]
        [GlobalizedDescription("The column data type.")]
        [GlobalizedName("Data Type")]
        [GlobalizedCategory(" General")]
        [Editor(typeof(RequiredEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Required(typeof(TrlEditor))]
        [TrlEditor("DataTypeList", TrlDisplayType.List)]
        [PropertyChange(true)]
        public ITrl DataType
        {
            get
            {
                // With nothing chosen yet, the first entry of the connection's type list becomes
                // the type. This throws if the connection reports no data types, and a new list is
                // queried on each such call.
                if (null == this.dataType)
                {
                    DataTypeListTrl dataTypeListTrl = (DataTypeListTrl)this.DataTypeList;
                    this.dataType = (dataTypeListTrl.GetTrls())[0]; // use first type, nothing selected
                }
                return this.dataType;
            }
            set
            {
                if (this.dataType != value)
                {
                    this.dataType = value;

                    // set visible based on required parameters of the type selected
                    if (((DataTypeTrl)this.dataType).RequiresLengthModifier())
                    {
                        this.lengthVisible = true;
                    }
                    if (((DataTypeTrl)this.dataType).RequiresPrecisionModifier())
                    {
                        this.precisionVisible = true;
                        // A type whose name contains "interval", ignoring case, also gets a second
                        // precision. Example: "INTERVAL DAY TO SECOND" shows both Precision and
                        // SecondaryPrecision.
                        if (((DataTypeTrl)this.dataType).Name.IndexOf("interval", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                            this.secondaryPrecisionVisible = true;
                    }
                    if (((DataTypeTrl)this.dataType).RequiresScaleModifier())
                    {
                        this.scaleVisible = true;
                    }
                    // refresh the display (properties objects)
                    OnPropertiesUpdated(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets the data type list.
        /// </summary>
        [Browsable(false)]
        public ITrl DataTypeList
        {
            get
            {
                // Query the connection for a list of available data types.
                TrlParser connectionParser = new TrlParser(this.connection.SchemaTrl);
                return new DataTypeListTrl(connectionParser.BaseTrl + "/DATATYPES", connection);
            }
        }

        /// <summary>
        /// Gets or sets if the column is a primary key.
        /// </summary>
        [GlobalizedName("Primary Key")]
        [Browsable(false)]
        [GlobalizedCategory(" General")]
        [GlobalizedDescription("The column is a primary key.")]
        public int PrimaryKey
        {
            get { return this.primaryKey; }
            set
            {
                if (this.primaryKey != value)
                {
                    this.primaryKey = value;
                    this.OnPropertiesUpdated(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets or sets the column length.
        /// </summary>
        [PropertyOrder(3)]
        [GlobalizedDescription("The length of the column.")]
        [GlobalizedCategory(" General")]
        [GlobalizedName("Length")]
        public int Length
        {
            get { return this.length; }
            // Length, Precision, SecondaryPrecision, Scale and DefaultValue raise no update event,
            // so changing them does not refresh the grid.
            set { this.length = value; }
        }

        /// <summary>
        /// Gets whether the length property grid item is visible.
        /// </summary>
        [Browsable(false)]
        public bool LengthVisible
        {
            get { return this.lengthVisible; }
        }

        /// <summary>
        /// Gets or sets the column precision.
        /// </summary>
        [GlobalizedDescription("The precision of the column.")]
        [PropertyOrder(3)]
        [GlobalizedName("Precision")]
        [GlobalizedCategory(" General")]
        public int Precision
        {
            get { return this.precision; }
            set { this.precision = value; }
        }

        /// <summary>
        /// Gets or sets the column secondaryPrecision.
        /// </summary>
        [GlobalizedCategory(" General")]
        [GlobalizedDescription("The secondary precision of the column.  Default is 4.")]
        [GlobalizedName("SecondaryPrecision")]
        [PropertyOrder(3)]
        public int SecondaryPrecision
        {
            get { return this.secondaryPrecision; }
            set { this.secondaryPrecision = value; }
        }

        /// <summary>
        /// Gets whether the precision property grid item is visible.
        /// </summary>
        [Browsable(false)]
        public bool PrecisionVisible
        {
            get { return precisionVisible; }
        }

        /// <summary>
        /// Gets whether the secondary precision property grid item is visible.
        /// </summary>
        [Browsable(false)]
        public bool SecondaryPrecisionVisible
        {
            get { return secondaryPrecisionVisible; }
        }

        /// <summary>
        /// Gets or sets the column scale.
        /// </summary>
        [GlobalizedCategory(" General")]
        [PropertyOrder(4)]
        [GlobalizedDescription("The scale of the column.")]
        [GlobalizedName("Scale")]
        public int Scale
        {
            get { return this.scale; }
            set { this.scale = value; }
        }

        /// <summary>
        /// Gets whether the scale property grid item is visible.
        /// </summary>
        [Browsable(false)]
        public bool ScaleVisible
        {
            get { return this.scaleVisible; }
        }

        /// <summary>
        /// Gets or sets the column default value.
        /// </summary>
        [GlobalizedName("Default Value")]
        [GlobalizedCategory(" General")]
        [PropertyOrder(6)]
        [GlobalizedDescription("The default value of the column.")]
        public string DefaultValue
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// Gets or sets if the column is not null.
        /// </summary>
        [GlobalizedCategory(" General")]
        [PropertyOrder(2)]
        [GlobalizedDescription("The column does not allow null values.")]
        [GlobalizedName("Not Null")]
        public bool NotNull
        {
            get { return notNull; }
            set
            {
                if (this.notNull != value)
                {
                    this.notNull = value;
                    this.OnPropertiesUpdated(this, new EventArgs());
                }
            }
        }
   
        #region FilteredObject
        /// <summary>
        /// Never makes a property read-only.
        /// </summary>
        protected override bool ForceReadOnly(System.ComponentModel.PropertyDescriptor oProp)
        {
            return false;
        }

        /// <summary>
        /// The grid calls this for each property. Returning false hides the row. The visibility
        /// fields are refreshed here as a side effect, so they reflect the type as of the last
        /// filter pass.
        /// </summary>
        protected override bool PropertyFilter(System.ComponentModel.PropertyDescriptor oProp)
        {
            switch (oProp.Name)
            {
                case "Length":
                    // show the Length item if it has been determined to be required for the type and it is displaying
                    this.lengthVisible = LengthRequiredDataType();
                    return this.lengthVisible;
                case "Precision":
                    // show the Precision item if it has been determined to be required for the type and it is displaying
                    this.precisionVisible = PrecisionRequiredDataType();
                    return this.precisionVisible;
                case "SecondaryPrecision":
                    // show the Precision item if it has been determined to be required for the type and it is displaying
                    this.secondaryPrecisionVisible = SecondaryPrecisionRequiredDataType();
                    return this.secondaryPrecisionVisible;
                case "Scale":
                    // show the Scale item if it has been determined to be required for the type and it is displaying
                    this.scaleVisible = ScaleRequiredDataType();
                    return this.scaleVisible;
                case "NotNull":
                    return notnullVisible;
                case "Unique":
                    // Shown only while the column is not a primary key. This class has no "Unique"
                    // property, so this branch applies only if one is added.
                    return primaryKey == 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Matches a type's create parameter by substring, ignoring case. Example: "max length"
        /// counts as a length; "precision,scale" matches both precision and scale.
        /// </summary>
        private static bool DataTypeRequiresLength(string param)
        {
            return param.ToLower().Contains("length");
        }

        private static bool DataTypeRequiresPrecision(string param)
        {
            return param.ToLower().Contains("precision");
        }

        private static bool DataTypeRequiresScale(string param)
        {
            return param.ToLower().Contains("scale");
        }
        #endregion

        #region private
        private bool LengthRequiredDataType()
        {
            DataTypeTrl typeTrl = (DataTypeTrl)this.DataType;
            // List.Find returns null when nothing matches, so the IsNullOrEmpty test covers a type
            // with no such parameter. An empty-string parameter also counts as not required.
            string param = typeTrl.CreateParameters.Find(DataTypeRequiresLength);
            return !string.IsNullOrEmpty(param);
        }

        private bool PrecisionRequiredDataType()
        {
            DataTypeTrl typeTrl = (DataTypeTrl)this.DataType;
            string param = typeTrl.CreateParameters.Find(DataTypeRequiresPrecision);
            return !string.IsNullOrEmpty(param);
        }

        private bool SecondaryPrecisionRequiredDataType()
        {
            DataTypeTrl typeTrl = (DataTypeTrl)this.DataType;
            // Uses the precision test on purpose: the secondary value is required only when
            // precision is required and the name contains "interval".
            string param = typeTrl.CreateParameters.Find(DataTypeRequiresPrecision);
            return !string.IsNullOrEmpty(param) && typeTrl.Name.IndexOf("interval", System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        private bool ScaleRequiredDataType()
        {
            DataTypeTrl typeTrl = (DataTypeTrl)this.DataType;
            string param = typeTrl.CreateParameters.Find(DataTypeRequiresScale);
            return !string.IsNullOrEmpty(param);
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Copies the visibility flags as they are.
        /// </summary>
        private ColumnProperties(IConnection connection, ITrl trl, string name, ITrl dataType, bool notNull, bool unique,
                                 int primaryKey, int length, int precision, int secondaryPrecision, int scale, string defaultValue,
                                 bool lengthVisible, bool precisionVisible, bool secondaryPrecisionVisible, bool scaleVisible,
                                 bool notnullVisible, string checkExpression)
        {
            this.connection = connection;
            this.trl = trl;
            this.name = name;
            this.dataType = dataType;
            this.notNull = notNull;
            this.unique = unique;
            this.primaryKey = primaryKey;
            this.length = length;
            this.precision = precision;
            this.secondaryPrecision = secondaryPrecision;
            this.scale = scale;
            this.defaultValue = defaultValue;
            this.lengthVisible = lengthVisible;
            this.precisionVisible = precisionVisible;
            this.secondaryPrecisionVisible = secondaryPrecisionVisible;
            this.scaleVisible = scaleVisible;
            this.notnullVisible = notnullVisible;
            this.checkExpression = checkExpression;
        }

        /// <summary>
        /// Shallow copy: the clone shares the same connection, trl and data type objects with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return new ColumnProperties(this.connection, this.trl, this.name, this.dataType, this.notNull, this.unique,
                                        this.primaryKey, this.length, this.precision, this.secondaryPrecision, this.scale, this.defaultValue, this.lengthVisible,
                                        this.precisionVisible, this.secondaryPrecisionVisible, this.scaleVisible, this.notnullVisible, this.checkExpression);
        }
        #endregion
    }
}

/*
 * Supplies the ODBC scheme's Column tab through one shared instance that returns its configuration
 * control, builds a ColumnTabDefinition from XML and creates the tab's background data. CreateTrl
 * hands ColumnTabBackgroundData a callback to CreateChildTrl, which turns a FastRow into a
 * ColumnTrl. Field values are read through column names taken from the definition, falling back to
 * standard ODBC metadata names.
 */
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Odbc.Scheme.BasicTab;
using Quest.Toad.Odbc.Scheme.ColumnList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Xml;

namespace Quest.Toad.Odbc.Scheme.ColumnTab
{
	public sealed class ColumnTabImplementation : BaseTrlImplementation
	{
		/// <summary>
		/// Created on the first read of Instance and reused afterwards.
		/// </summary>
		private static ColumnTabImplementation instance;

		public static ColumnTabImplementation Instance
		{
			get
			{
				if (ColumnTabImplementation.instance == null)
				{
					ColumnTabImplementation.instance = new ColumnTabImplementation();
				}
				return ColumnTabImplementation.instance;
			}
		}

		public static Facility Facility
		{
			get
			{
				return FacilityFactory.GetFacility("Database:Odbc/Scheme:Odbc/Tabs:Column");
			}
		}

		public override SchemeConfigControl ConfigurationControl()
		{
			return new ColumnTabConfigControl();
		}

		public override ITrl CreateTrl(IConnection connection, string path, BaseTrlDefinition definition)
		{
			// The cast throws InvalidCastException for any definition that is not a
			// BasicTabDefinition.
			BasicTabDefinition basicTabDefinition = (BasicTabDefinition)definition;
			return new ColumnTabBackgroundData(basicTabDefinition, path, connection, new CreateTrlCallback(this.CreateChildTrl));
		}

		private ITrl CreateChildTrl(ITrl parent, FastRow row)
		{
			// The parent must implement ITrlSchemeDefinition and carry a ColumnTabDefinition, or
			// these casts throw.
			ITrlSchemeDefinition trlSchemeDefinition = (ITrlSchemeDefinition)parent;
			ColumnTabDefinition columnTabDefinition = (ColumnTabDefinition)trlSchemeDefinition.Definition;
			string columnName = BaseTrlDefinition.FindColumnString(row, columnTabDefinition.NameColumn);
			// When DatatypeColumn is not configured, datatype and datatypeForDisplay both come
			// from TYPE_NAME and are equal.
			string datatype = BaseTrlDefinition.FindColumnString(row, columnTabDefinition.DatatypeColumn ?? "TYPE_NAME");
			string datatypeForDisplay = BaseTrlDefinition.FindColumnString(row, "TYPE_NAME");
			string comment = BaseTrlDefinition.FindColumnString(row, columnTabDefinition.CommentColumn);
			bool primaryKey = SchemeDefinition.GetBooleanValue(BaseTrlDefinition.FindColumnData(row, columnTabDefinition.PrimaryKeyColumn));
			// Parsed without a null check, unlike COLUMN_SIZE and DECIMAL_DIGITS below, so the
			// size column (COLUMN_SIZE unless configured) must hold an integer in every row or
			// int.Parse throws.
			int columnSize = int.Parse(BaseTrlDefinition.FindColumnString(row, columnTabDefinition.ColumnSizeColumn ?? "COLUMN_SIZE"));
			int precision = 0;
			// Precision and scale always use the fixed ODBC columns and ignore the configured
			// names. A null cell leaves the value at 0; for example, a null DECIMAL_DIGITS gives
			// scale 0.
			if (row["COLUMN_SIZE"] != null)
			{
				precision = int.Parse(BaseTrlDefinition.FindColumnString(row, "COLUMN_SIZE"));
			}
			int scale = 0;
			if (row["DECIMAL_DIGITS"] != null)
			{
				scale = int.Parse(BaseTrlDefinition.FindColumnString(row, "DECIMAL_DIGITS"));
			}
			bool allowNull = SchemeDefinition.GetBooleanValue(BaseTrlDefinition.FindColumnData(row, columnTabDefinition.AllowNullColumn));
			return new ColumnTrl(parent.Location, columnName, datatype, datatypeForDisplay, comment, allowNull, primaryKey, columnSize, precision, scale, null, parent.Connection);
		}

		/// <summary>
		/// The facility and the XML element go straight to the ColumnTabDefinition constructor.
		/// </summary>
		public override BaseTrlDefinition CreateDefinition(Facility facility, XmlElement rootElement)
		{
			return new ColumnTabDefinition(facility, rootElement);
		}
	}
}

/*
 * Shows the creation script of one projection. The constructor sets a SQL query whose single
 * parameter is the qualified "schema.object" name, and registers a QueryDone handler that tidies
 * the result before display; Source then reads the text back through the script control.
 */
using System;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Odbc.Scheme.ProjectionList
{
	internal sealed partial class ProjectionSourceTrl : ShowTrl, ITrlSource
	{
		private ProjectionTrl _projectionTrl;

		/// <summary>
		/// The node's location is the projection's location with "/SCRIPT" appended.
		/// </summary>
		public ProjectionSourceTrl(ProjectionTrl projectionTrl): base(projectionTrl.Location + "/SCRIPT", projectionTrl.Connection)
		{
			_projectionTrl = projectionTrl;

			TrlParser parser = new TrlParser(projectionTrl.Location);
			Name = Global.GetString(typeof(ProjectionSourceTrl), "Script");
         Description = Global.GetString(typeof(ProjectionSourceTrl), "Projection {0}", projectionTrl.Name);

			Sql = CommonSQLEvents.GetProjectionSource;
			// For schema "s" and projection "p" the parameter is "s.p".
			Parameters = new object[]{ parser.Schema + "." + parser.DatabaseObject };
         QueryDone += CreateScriptTrlQueryDone;
         ShowCallback += Odbc.Dov.BaseScriptControl.CreateControl;
         HelpFile = "TS90.chm";
         HelpTopic = "Script.htm";
		}

      /// <summary>
      /// Runs after the query: trims the script in the first cell, renames the first column to
      /// "Text", and accepts the edit so it is not left as a pending change; an empty result is
      /// left untouched.
      /// </summary>
      private void CreateScriptTrlQueryDone(object sender, EventArgs e)
      {
         BaseSqlTrl baseSqlTrl = sender as BaseSqlTrl;
         if (baseSqlTrl == null)
            return;

         if (baseSqlTrl.FastTable.Rows.Count > 0)
         {
            string source = baseSqlTrl.FastTable.Rows[0][0].ToString();
            source = source.Trim();
            baseSqlTrl.FastTable.Rows[0][0] = source;
            baseSqlTrl.FastTable.Columns[0].ColumnName = "Text";
            baseSqlTrl.FastTable.AcceptChanges();
         }
      }

		#region ITrlSource Members
		
		public string Source 
		{
         get { return Dov.BaseScriptControl.GetTextFromTrl(this); }
      }

		/// <summary>
		/// A recreate script is not offered for projections; any read throws.
		/// </summary>
		public string RecreateSource { get { throw new NotSupportedException(); } }

		#endregion
		
	}
}

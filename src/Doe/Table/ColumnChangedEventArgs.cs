/*
 * Carries the column settings and the kind of change to event handlers when a table column
 * changes; the constructor stores both values, and the getters return them unchanged.
 */
using System;

namespace Quest.Toad.Odbc.Doe.Table
{
	public sealed class ColumnChangedEventArgs : EventArgs
	{
		private readonly ColumnProperties columnProperties;
		private readonly ColumnChangeEnum change;

		public ColumnChangedEventArgs(ColumnProperties columnProperties, ColumnChangeEnum change)
		{
			this.change      = change;
			this.columnProperties = columnProperties;
		}

		public ColumnProperties ColumnProperties
		{
			get{return columnProperties;}
		}

		public ColumnChangeEnum Change
		{
			get{return change;}
		}
	}
}

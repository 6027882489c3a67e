using System;
using System.Collections.Generic;
using Quest.Toad.Controls;
using Quest.Toad.Db;

namespace Quest.Toad.Odbc.Scheme.Editor
{
	/// <summary>
	/// Edits a data definition, or a list of named data definitions, and previews it on the
	/// connection.
	/// </summary>
	public sealed class DataDefinitionControl : BaseUserControl
	{
		public delegate DataDefinitionItem NewItemHandler(object sender, EventArgs e);
		public delegate void SelectedItemChangedHandler(object sender, SelectedItemChangedArgs args);
		public delegate void ExecuteParameterHandler(object sender, ExecuteParameterArgs args);
		public delegate void AvailableParameterHandler(object sender, AvailableParameterArgs args);

		public sealed class SelectedItemChangedArgs : EventArgs
		{
		}

		public sealed class ExecuteParameterArgs : EventArgs
		{
			public ExecuteParameterArgs(DataDefinitionItem currentItem)
			{
				CurrentItem = currentItem;
			}

			public DataDefinitionItem CurrentItem { get; private set; }
			public Dictionary<string, object> Parameters { get; set; }
		}

		public sealed class AvailableParameterArgs : EventArgs
		{
			public AvailableParameterArgs(DataDefinitionItem currentItem)
			{
				CurrentItem = currentItem;
			}

			public DataDefinitionItem CurrentItem { get; private set; }
			public string[] Parameters { get; set; }
		}

		public event EventHandler Executed;
		public event ExecuteParameterHandler ExecuteParameter;
		public event AvailableParameterHandler AvailableParameter;
		public event SelectedItemChangedHandler SelectedItemChanged;

		private List<DataDefinitionItem> dataDefinitions = new List<DataDefinitionItem>();
		private readonly List<string> previewColumns = new List<string>();

		public bool AllowAdd { get; set; }
		public bool AllowRemove { get; set; }
		public bool AllowOdbc { get; set; }
		public bool AllowParameters { get; set; }
		public bool AllowSetSchema { get; set; }
		public IConnection Connection { get; set; }
		public NewItemHandler NewItem { get; set; }
		public DataDefinitionItem SelectedItem { get; private set; }

		/// <summary>
		/// The single definition edited, for controls that edit one.
		/// </summary>
		public DataDefinition DataDefinition
		{
			get { return SelectedItem != null ? SelectedItem.Definition : null; }
			set { DataDefinitions = new List<DataDefinitionItem> { new DataDefinitionItem(value, string.Empty, string.Empty) }; }
		}

		public List<DataDefinitionItem> DataDefinitions
		{
			get { return dataDefinitions; }
			set
			{
				dataDefinitions = value ?? new List<DataDefinitionItem>();
				SelectedItem = dataDefinitions.Count > 0 ? dataDefinitions[0] : null;
			}
		}

		/// <summary>
		/// The columns of the last preview.
		/// </summary>
		public List<string> PreviewColumns
		{
			get { return previewColumns; }
		}
	}
}

using System;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Trl;

namespace Quest.Toad.Odbc.Scheme.BasicTab
{
  /// <summary>
  /// Base class for data used in the background for displaying a Basic Tab tree node.
  /// </summary>
  internal abstract class BasicTabBackgroundData: BackgroundCachedTrl, ITrlShowExtended, ITrlSchemeDefinition, ITrlList
  {
    /// <summary>
    /// Callback to create a tree node for this one.
    /// </summary>
    internal CreateTrlCallback _createTrlCallback;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BasicTabBackgroundData"/> class.
    /// </summary>
    /// <param name="definition">The definition.</param>
    /// <param name="location">The location.</param>
    /// <param name="connection">The connection.</param>
    public BasicTabBackgroundData(BasicTabDefinition definition, string location, IConnection connection)
      : this(definition, location, connection, null)
    {
      _definition = definition;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BasicTabBackgroundData"/> class.
    /// </summary>
    /// <param name="definition">The definition.</param>
    /// <param name="location">The location.</param>
    /// <param name="connection">The connection.</param>
    /// <param name="createtrlCallback">The createtrl callback.</param>
    public BasicTabBackgroundData(BasicTabDefinition definition, string location, IConnection connection, CreateTrlCallback createtrlCallback)
      : base(location, connection)
    {
      _definition = definition;
      _createTrlCallback = createtrlCallback;
      Name = definition.Name;
    }

    #endregion

    internal BasicTabDefinition _definition;

    #region ITrlSchemeDefinition Members

    /// <summary>
    /// Gets the trl scheme definition.
    /// </summary>
    public BaseTrlDefinition Definition
    {
      get { return _definition; }
    }

    /// <summary>
    /// Gets the help topic.
    /// </summary>
    public string HelpTopic
    {
      get { return @"Database_Browser\Database_Browser.htm"; }
    }

    /// <summary>
    /// Gets the help file.
    /// </summary>
    public string HelpFile
    {
      get { return "Toad.chm"; }
    }

    #endregion

    #region ITrlShowExtended Members

    /// <summary>
    /// Shows the data in a property view or grid view control.
    /// </summary>
    /// <param name="previous">The previously displayed control.</param>
    /// <returns>the control used to display the information</returns>
    public Control Show(Control previous)
    {
      // CardView in the definition selects a property card; otherwise the data goes into a grid,
      // which also offers its own card view.
      if (_definition.CardView)
      {
        BasePropertyViewControl bpvc = BasePropertyViewControl.CheckControl(this, previous);
        bpvc.Trl = this;
        // CheckControl may hand back the previous control for reuse, so the extension is attached
        // only when a new control was created, never twice to the same one.
        if (!ReferenceEquals(bpvc, previous))
        {
          new SimpleExtensible(bpvc, Connection);
        }
        return bpvc;
      }
      else
      {
        BaseGridViewControl bgvc = BaseGridViewControl.CheckControl(this, previous, _createTrlCallback);
        // The handler is static and is subscribed only on a newly created grid control, so a
        // reused grid keeps one subscription however often Show runs.
        if (!ReferenceEquals(bgvc, previous))
        {
          bgvc.Grid.ColumnsPopulated += new EventHandler(Grid_ColumnsPopulated);
        }
        // Trl is assigned after the ColumnsPopulated subscription, so the handler is in place
        // before this data reaches the grid.
        bgvc.Trl = this;
        if (!ReferenceEquals(bgvc, previous))
        {
          new SimpleExtensible(bgvc, Connection);
        }
        return bgvc;
      }
    }
    
    /// <summary>
    /// Shows the data control.
    /// </summary>
    /// <returns>the control used to display the information</returns>
    public Control Show()
    {
      return Show(null);
    }

    #endregion

    #region Internal Functions

    internal static void Grid_ColumnsPopulated(object sender, EventArgs e)
    {
      Control control = sender as Control;
      // The sender is the grid, so the walk climbs through parents to the nearest
      // BaseGridViewControl, whose Trl supplies the tab definition; the walk stops at the first
      // match whether or not a definition is found.
      while (control != null)
      {
        BaseGridViewControl gridViewControl = control as BaseGridViewControl;
        if (gridViewControl != null)
        {
          ITrlSchemeDefinition trl = gridViewControl.Trl as ITrlSchemeDefinition;
          if (trl != null)
          {
            BasicTabDefinition def = trl.Definition as BasicTabDefinition;
            if (def != null)
            {
              int gvIndex = 0;
              int cvIndex = 0;
              // Fields listed in ColumnOrder but absent from a view are skipped without taking a
              // position, so visible indexes stay dense; with order "A, X, B" and no X column, A
              // gets 0 and B gets 1. The grid view and the card view are counted separately.
              foreach (string field in def.ColumnOrder)
              {
                DevExpress.XtraGrid.Columns.GridColumn column = gridViewControl.Grid.GridView.Columns.ColumnByFieldName(field);
                if (column != null)
                {
                  column.VisibleIndex = gvIndex;
                  gvIndex++;
                }
                column = gridViewControl.Grid.CardView.Columns.ColumnByFieldName(field);
                if (column != null)
                {
                  column.VisibleIndex = cvIndex;
                  cvIndex++;
                }
              }
              if (def.OnlyShowSpecifiedColumns)
              {
                // Columns are hidden only if at least one listed field matched a column in either
                // view, so a ColumnOrder that matches nothing leaves every column visible instead
                // of an empty grid.
                if (gvIndex > 0 || cvIndex > 0)
                {
                  foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewControl.Grid.GridView.Columns)
                  {
                    if (!def.ColumnOrder.Contains(column.FieldName))
                    {
                      column.Visible = false;
                    }
                  }
                  foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewControl.Grid.CardView.Columns)
                  {
                    if (!def.ColumnOrder.Contains(column.FieldName))
                    {
                      column.Visible = false;
                    }
                  }
                }
              }
            }
          }
          break;
        }
        control = control.Parent;
      }
    }

    #endregion

    #region ITrlList Members

    /// <summary>
    /// Gets the item's specific child nodes.
    /// </summary>
    /// <returns></returns>
    public TrlCollection GetTrls()
    {
      TrlCollection collection = new TrlCollection();
      // Without a callback there is no way to build child nodes, so the collection stays empty;
      // the same holds when Data is not a FastTable.
      if (_createTrlCallback != null)
      {
        FastTable table = Data as FastTable;
        if (table != null)
        {
          ITrl trl;
          foreach (FastRow row in table.Rows)
          {
            trl = _createTrlCallback(this, row);
            // Rows for which the callback returns null are left out, so the collection may hold
            // fewer nodes than the table has rows.
            if (trl != null)
            {
              collection.Add(trl);
            }
          }
        }
      }
      return collection;
    }

    #endregion
  }
}

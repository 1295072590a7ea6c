/*
 * Builds the column layouts for the timeliner tasks grid and simulation grid, and keeps the saved
 * column order in two static ColumnConfig objects keyed by option paths. Each layout is a
 * ColumnOrder of Column objects made from GanttVM.ColumnEnum values. The Full* lists hold every
 * column a grid can show. The current and custom lists are rebuilt from saved order strings by
 * matching enum names. Column chooser edits flow back through SetColumnOrder, which rewrites both
 * the live order and the saved config. User columns read and write their display names through the
 * main document's settings.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Timeliner.VM
{
  using LcOpState = PelvoTor.clr.LcOpState;
  using ColumnChooser = Autodesk.Pelvotor.Gui.Common.ColumnChooser;
  /*****************************************************************************
  * ColumnSets
  *
  * - Container for the column sets so they only get created once
  */
  class ColumnSets
  {
    /// <summary>
    /// Passed to ColumnConfig as the option path under which the tasks tab column order is stored;
    /// the simulation path below does the same for the simulation tab.
    /// </summary>
    internal const string c_tasks_path = "tools.lctimeliner.dialog_sizing.tasks_tab";
    internal const string c_simulation_path = "tools.lctimeliner.dialog_sizing.simulation_tab";

    /// <summary>
    /// The order of the Add calls in each block is the column order of that set. This instance
    /// constructor also assigns the static TasksColumnConfig and SimulationColumnConfig, so each
    /// new ColumnSets replaces the configs seen by all other code.
    /// </summary>
    public ColumnSets()
    {
      CustomColumnSets = new List<ColumnOrder>();

      List<Column> basicCols = new List<Column>();
      basicCols.Add(GetColumnData(GanttVM.ColumnEnum.Active));
      basicCols.Add(GetColumnData(GanttVM.ColumnEnum.Name));
      basicCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedStart));
      basicCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedEnd));
      basicCols.Add(GetColumnData(GanttVM.ColumnEnum.TaskType));
      basicCols.Add(GetColumnData(GanttVM.ColumnEnum.Attached));
      Basic = new ColumnOrder(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("COLUMN_SET_BASIC"), "dlg_Timeliner_Tasks_ColumnsBasic_cxt", basicCols);

      List<Column> standardCols = new List<Column>();
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.Active));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.Name));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.Status));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedStart));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedEnd));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualStart));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualEnd));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.TaskType));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.Attached));
      standardCols.Add(GetColumnData(GanttVM.ColumnEnum.TotalCost));
      Standard = new ColumnOrder(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("COLUMN_SET_STANDARD"), "dlg_Timeliner_Tasks_ColumnsStandard_cxt", standardCols);

      List<Column> fullCols = new List<Column>();
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.Active));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.Name));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.Status));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedStart));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedEnd));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualStart));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualEnd));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.TaskType));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.Attached));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.MaterialCost));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.LaborCost));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.EquipmentCost));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.SubcontractorCost));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.TotalCost));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.Script));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.Animation));
      fullCols.Add(GetColumnData(GanttVM.ColumnEnum.AnimationBehaviour));
      Full = new ColumnOrder(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("COLUMN_SET_FULL"), "dlg_Timeliner_Tasks_ColumnsFull_cxt", fullCols);

      List<Column> fullSimulateCols = new List<Column>();
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.SimulationProgress));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.Comments));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.Name));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.Status));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedStart));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedEnd));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualStart));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualEnd));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.TotalCost));
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.TaskType));
      // Captured before DisplayID and the ten user columns are appended, so it holds only the
      // first ten simulation column names, SimulationProgress through TaskType. It becomes the
      // third ColumnConfig argument.
      List<string> fd_orderString = new List<string>();
      foreach (Column col in fullSimulateCols)
        fd_orderString.Add(col.Position.ToString());
      fullSimulateCols.Add(GetColumnData(GanttVM.ColumnEnum.DisplayID));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User1));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User2));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User3));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User4));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User5));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User6));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User7));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User8));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User9));
      fullSimulateCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User10));
      FullSimulate = new ColumnOrder("FullSimulate", "dlg_Timeliner_Tasks_ColumnsSimulate_cxt", fullSimulateCols);
      // Holds all 21 simulation column names (the first ten, DisplayID, then User1 to User10). It
      // is passed as the second ColumnConfig argument, and CurrentSimulate is then built from
      // whatever order that config reports.
      List<string> cv_orderString = new List<string>();
      foreach (Column col in fullSimulateCols)
        cv_orderString.Add(col.Position.ToString());

      //Now set the column config
      SimulationColumnConfig = new ColumnConfig(c_simulation_path, cv_orderString.ToArray(), fd_orderString.ToArray());

      {
        //The first time ever, we will want the simulation columns to default to current sim visibility
        CurrentSimulate = new ColumnOrder("CurrentSimulate", "dlg_Timeliner_Tasks_ColumnsSimulate_cxt", CreateColumnList(SimulationColumnConfig.Order, fullSimulateCols));
      }

      // Every column the tasks grid can offer (31 in all). It serves as the lookup pool for both
      // the saved custom order and SetColumnOrder.
      List<Column> fullCustomCols = new List<Column>();
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Active));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Name));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Status));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedStart));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.PlannedEnd));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualStart));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.ActualEnd));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.TaskType));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Attached));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.MaterialCost));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.LaborCost));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.EquipmentCost));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.SubcontractorCost));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.TotalCost));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Link));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.DisplayID));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Comments));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Script));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.Animation));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.AnimationBehaviour));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User1));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User2));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User3));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User4));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User5));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User6));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User7));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User8));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User9));
      fullCustomCols.Add(GetUserColumnData(GanttVM.ColumnEnum.User10));
      fullCustomCols.Add(GetColumnData(GanttVM.ColumnEnum.DataProgress));
      FullCustom = new ColumnOrder("FullCustom", "dlg_Timeliner_Tasks_ColumnsCustom_cxt", fullCustomCols);

      // Enum names of all 31 task columns in pool order, handed to the tasks config as its second
      // argument.
      List<string> orderString = new List<string>();
      foreach (Column col in fullCustomCols)
        orderString.Add(col.Position.ToString());

      // Unlike the simulation config, no third order array is given here.
      TasksColumnConfig = new ColumnConfig(c_tasks_path, orderString.ToArray(), null);

      // A single custom set is created, its columns resolved from the saved tasks order against
      // fullCustomCols, so saved names not found there are dropped.
      CustomColumnSets.Add(new ColumnOrder(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("COLUMN_SET_CUSTOM"),
        "dlg_Timeliner_Tasks_ColumnsCustom_cxt",
        CreateColumnList(TasksColumnConfig.Order, fullCustomCols)
      ));
    }

    public ColumnOrder Basic { get; private set; }
    public ColumnOrder Standard { get; private set; }
    public ColumnOrder Full { get; private set; }

    /// <summary>
    /// Pool of every simulation column, used to resolve chooser ids back to Column objects.
    /// </summary>
    public ColumnOrder FullSimulate { get; private set; }

    /// <summary>
    /// Simulation columns in the order held by SimulationColumnConfig when the constructor ran.
    /// </summary>
    public ColumnOrder CurrentSimulate { get; private set; }

    public ColumnOrder FullCustom { get; private set; }

    /// <summary>
    /// Filled by the constructor with exactly one entry, the custom tasks set.
    /// </summary>
    public List<ColumnOrder> CustomColumnSets { get; private set; }

    /// <summary>
    /// The chooser column id is the enum name, which is the same key that CreateColumnList and
    /// SetColumnOrder match on. Only the Name column is marked required.
    /// </summary>
    public static ColumnChooser.Column ConvertToChooserColumn(Column col, bool visible)
    {
      bool required = false;
      if (col.Position == GanttVM.ColumnEnum.Name)
        required = true;

      return new ColumnChooser.Column(col.Position.ToString(), col.DisplayName, visible, required);
    }

    /// <summary>
    /// Static, so every ColumnSets instance and caller share the config written by the most
    /// recently constructed instance.
    /// </summary>
    public static ColumnConfig TasksColumnConfig { get; private set; }

    public static ColumnConfig SimulationColumnConfig { get; private set; }

    /// <summary>
    /// The null checks let this run before any ColumnSets has been constructed.
    /// </summary>
    public static void UndefineOptions()
    {
      if (TasksColumnConfig != null)
        TasksColumnConfig.UnDefine();
      if (SimulationColumnConfig != null)
        SimulationColumnConfig.UnDefine();
    }

    /// <summary>
    /// Rebuilds currentOrder from the chooser's visible columns in chooser order, resolving each id
    /// to the Column in fullOrder, and writes the same enum names to config.Order. For example,
    /// chooser [Name visible, Status hidden, PlannedStart visible] gives currentOrder [Name,
    /// PlannedStart] and config.Order ["Name", "PlannedStart"]. Each visible id must name a column
    /// present in fullOrder.
    /// </summary>
    public void SetColumnOrder(IList<ColumnChooser.Column> columns, ColumnOrder currentOrder, ColumnOrder fullOrder, ColumnConfig config)
    {

      // Cleared first because the list is rebuilt from scratch; hidden columns simply never get
      // re-added.
      currentOrder.Order.Clear();

      List<string> orderString = new List<string>();
      foreach (ColumnChooser.Column col in columns)
      {
        if (col.Visible)
        {
          Column realCol = fullOrder.Order.Find(o => o.Position.ToString() == col.Id);
          currentOrder.Order.Add(realCol);
          orderString.Add(realCol.Position.ToString());
        }

      }

      config.Order = orderString.ToArray();
    }
    /// <summary>
    /// Pairs a fixed name with its enum value. Position is the identity used for all id and
    /// order-string matching, so two Column objects with equal Position count as the same column.
    /// </summary>
    public class Column
    {
      public Column(string name, GanttVM.ColumnEnum pos)
      {
        Name = name;
        Position = pos;
      }

      /// <summary>
      /// Display name of target column
      /// </summary>        
      public string Name
      {
        get;
        private set;
      }

      public GanttVM.ColumnEnum Position
      {
        get;
        private set;
      }

      /// <summary>
      /// The base setter ignores assignments, so only UserColumn supports renaming.
      /// </summary>
      public virtual string DisplayName
      {
        get
        {
          return Name;
        }
        set
        {
          //no-op
        }
      }
    }

    public class UserColumn : Column
    {
      public UserColumn(string name,
        GanttVM.ColumnEnum pos)
        : base(name, pos)
      { }

      /// <summary>
      /// Looks up a name stored in the main document's settings for this user column index and
      /// falls back to the fixed Name when none is found. The setter writes the new name to the
      /// same settings.
      /// </summary>
      public override string DisplayName
      {
        get
        {
          string data;
          if (LcTlGUISettingsElement.GetUserColumnName(UserColumnIndex, out data, Autodesk.Pelvotor.Api.Application.MainDocument.State))
            return data;
          else
            return Name;
        }
        set
        {
          LcTlGUISettingsElement.SetUserColumnName(UserColumnIndex, value, Autodesk.Pelvotor.Api.Application.MainDocument.State);
        }
      }

      /// <summary>
      /// Zero-based offset from User1, so User1 maps to 0.
      /// </summary>
      private int UserColumnIndex
      {
        get { return (int)Position - (int)GanttVM.ColumnEnum.User1; }
      }
    }

    /// <summary>
    /// The name comes from the NameFileDescriptionAttribute on the enum value.
    /// </summary>
    private Column GetColumnData(GanttVM.ColumnEnum col)
    {
      return new Column(NameFileDescriptionAttribute.FetchFrom(col), col);
    }

    private Column GetUserColumnData(GanttVM.ColumnEnum col)
    {
      return new UserColumn(NameFileDescriptionAttribute.FetchFrom(col), col);
    }

    /// <summary>
    /// Walks the saved names in saved order and takes the first column whose enum name matches each
    /// one. Unknown names are skipped and repeated names add the column again. For example,
    /// ["Name", "Foo", "Status"] against a pool holding Name and Status yields [Name, Status]. An
    /// empty array yields an empty list.
    /// </summary>
    private List<Column> CreateColumnList(string[] orderString, List<Column> fullOrder)
    {
      List<Column> retval = new List<Column>();
      foreach (string colname in orderString)
      {
        foreach (Column col in fullOrder)
        {
          if (col.Position.ToString() == colname)
          {
            retval.Add(col);
            break;
          }
        }
      }

      return retval;
    }
  }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Timeliner.View.Gantt;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Windows.Forms;
using ILOG.Views.Windows.Forms;
using Application = Autodesk.Pelvotor.Api.Application;
using Color = System.Drawing.Color;

namespace Autodesk.Pelvotor.Timeliner.VM
{
  /// <summary>
  /// The Gantt view of a tab (tasks or simulate): a table of the TimeLiner's tasks with the columns of a
  /// column order, and their bars over time (planned, actual, or both, per DateMode). The WinForms chart
  /// is made when a view first asks for it.
  /// </summary>
  public class GanttVM : BaseVM
  {
    /// <summary>
    /// The columns a Gantt table can show: each names its header text and the task field it shows.
    /// User1 to User10 follow one another.
    /// </summary>
    public enum ColumnEnum
    {
      /// <summary>
      /// Each value is a column's Position. GanttChartModel.PropertyMappingDict is looked up by it,
      /// so a value used in a column order needs an entry there.
      /// </summary>
      [NameFileDescription("COLUMN_ACTIVE", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.IsEnabled)]
      Active,

      [NameFileDescription("COLUMN_NAME", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.DisplayName)]
      Name,

      [NameFileDescription("COLUMN_STATUS", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.TaskStatus)]
      Status,

      [NameFileDescription("COLUMN_PLANNED_START", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.PlannedStartDate)]
      PlannedStart,

      [NameFileDescription("COLUMN_PLANNED_END", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.PlannedEndDate)]
      PlannedEnd,

      [NameFileDescription("COLUMN_ACTUAL_START", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.ActualStartDate)]
      ActualStart,

      [NameFileDescription("COLUMN_ACTUAL_END", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.ActualEndDate)]
      ActualEnd,

      [NameFileDescription("COLUMN_TASK_TYPE", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.SimulationTaskTypeName)]
      TaskType,

      [NameFileDescription("COLUMN_ATTACHED", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.Selection)]
      Attached,

      [NameFileDescription("COLUMN_MATERIAL_COST", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.MaterialCost)]
      MaterialCost,

      [NameFileDescription("COLUMN_LABOR_COST", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.LaborCost)]
      LaborCost,

      [NameFileDescription("COLUMN_EQUIPMENT_COST", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.EquipmentCost)]
      EquipmentCost,

      [NameFileDescription("COLUMN_SUBCONTRACTOR_COST", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.SubcontractorCost)]
      SubcontractorCost,

      [NameFileDescription("COLUMN_TOTAL_COST", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.TotalCost)]
      TotalCost,

      [NameFileDescription("COLUMN_SCRIPT", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.ScriptPath)]
      Script,

      [NameFileDescription("COLUMN_ANIMATION", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.AnimationPath)]
      Animation,

      [NameFileDescription("COLUMN_ANIMATION_BEHAVIOUR", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.AnimationBehavior)]
      AnimationBehaviour,

      /// <summary>
      /// The only column with no task field mapping.
      /// </summary>
      [NameFileDescription("COLUMN_SIMULATION_PROGRESS", Plugin = typeof(TimelinerDockPanePlugin))]
      SimulationProgress,

      [NameFileDescription("COLUMN_COMMENTS", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.Comments)]
      Comments,

      [NameFileDescription("COLUMN_DISPLAY_ID", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.DisplayId)]
      DisplayID,

      [NameFileDescription("COLUMN_DATA_SOURCE", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.DataSourceName)]
      Link,

      [NameFileDescription("COLUMN_PROGRESS", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.ProgressPercent)]
      DataProgress,

      [NameFileDescription("COLUMN_USER1", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User1)]
      User1,

      [NameFileDescription("COLUMN_USER2", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User2)]
      User2,

      [NameFileDescription("COLUMN_USER3", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User3)]
      User3,

      [NameFileDescription("COLUMN_USER4", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User4)]
      User4,

      [NameFileDescription("COLUMN_USER5", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User5)]
      User5,

      [NameFileDescription("COLUMN_USER6", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User6)]
      User6,

      [NameFileDescription("COLUMN_USER7", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User7)]
      User7,

      [NameFileDescription("COLUMN_USER8", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User8)]
      User8,

      [NameFileDescription("COLUMN_USER9", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User9)]
      User9,

      [NameFileDescription("COLUMN_USER10", Plugin = typeof(TimelinerDockPanePlugin))]
      [ColumnTaskMapping(TaskField.User10)]
      User10,
    }

    /// <summary>The image and text a task status is shown with.</summary>
    public class StatusInfo
    {
      public StatusInfo(Image image, Image disabledImage, string displayText)
      {
        Image = image;
        DisabledImage = disabledImage;
        DisplayText = displayText;
      }

      public Image Image { get; private set; }
      public Image DisabledImage { get; private set; }
      public string DisplayText { get; private set; }
    }

    private readonly GanttChartModel m_model;
    private ColumnOrder m_order;
    /// <summary>
    /// The chart shows planned bars until DateMode is set.
    /// </summary>
    private GanttDateModeEnum m_date_mode = GanttDateModeEnum.DisplayPlanned;
    private CustomGanttChart m_chart;
    private Dictionary<TaskStatus, StatusInfo> m_status_dict;
    // The last date copied, for a paste when the clipboard cannot be read.
    private static DateTime? s_copied_date;

    internal GanttVM(GanttChartModel model, ColumnOrder order)
      : base("GanttVM")
    {
      m_model = model;
      m_order = order;
      // Both handlers are removed in DisposeManaged, along with the chart.
      m_model.ActivityHighlighted += OnActivityHighlighted;
      m_model.Rebuilt += OnModelRebuilt;
    }

    protected override void DisposeManaged()
    {
      m_model.ActivityHighlighted -= OnActivityHighlighted;
      m_model.Rebuilt -= OnModelRebuilt;
      if (m_chart != null)
      {
        m_chart.Dispose();
        m_chart = null;
      }
      base.DisposeManaged();
    }

    internal GanttChartModel Model
    {
      get { return m_model; }
    }

    /// <summary>The column order the table shows; setting it rebuilds the columns.</summary>
    internal ColumnOrder Columns
    {
      get { return m_order; }
      set
      {
        // Without a chart, the columns are built when the chart is first made, from whatever order
        // is current then.
        m_order = value;
        if (m_chart != null)
        {
          BuildColumns();
        }
        OnPropertyChanged(() => Columns);
      }
    }

    /// <summary>Which bars the chart shows: planned, actual or both.</summary>
    public GanttDateModeEnum DateMode
    {
      get { return m_date_mode; }
      set
      {
        // An unchanged mode keeps the current bar styles.
        if (m_date_mode == value)
        {
          return;
        }
        m_date_mode = value;
        RefreshActivityBarStyles();
        OnPropertyChanged(() => DateMode);
      }
    }

    /// <summary>The chart control; made on first use.</summary>
    internal CustomGanttChart Chart
    {
      get
      {
        if (m_chart == null)
        {
          // m_chart is set before BuildColumns and RefreshActivityBarStyles, which both read it;
          // the latter does nothing while it is null.
          m_chart = new CustomGanttChart();
          m_chart.Dock = DockStyle.Fill;
          m_chart.GanttModel = m_model;
          var table = m_chart.GanttTable;
          table.MouseClick += Table_MouseClick;
          table.MouseMove += Table_MouseMove;
          table.MouseDown += Table_MouseDown;
          table.MouseUp += Table_MouseUp;
          table.MouseLeave += Table_MouseLeave;
          table.KeyDown += Table_KeyDown;
          table.SelectionChanged += Table_SelectionChanged;
          BuildColumns();
          RefreshActivityBarStyles();
        }
        return m_chart;
      }
    }

    /// <summary>The images and texts of the task statuses (blank images: the status art is not in the files).</summary>
    private Dictionary<TaskStatus, StatusInfo> StatusDict
    {
      get
      {
        if (m_status_dict == null)
        {
          m_status_dict = new Dictionary<TaskStatus, StatusInfo>();
          // There is one entry for every TaskStatus value, so a lookup of any status finds one.
          foreach (TaskStatus status in Enum.GetValues(typeof(TaskStatus)))
          {
            // The key is "STATUS_" plus the upper-cased value name; invariant casing keeps the key
            // the same in every culture.
            string text = TimelinerDockPanePlugin.MyPlugin.GetStringSafe("STATUS_" + status.ToString().ToUpperInvariant());
            // Each StatusInfo gets its own two blank 16 by 16 bitmaps.
            m_status_dict[status] = new StatusInfo(new Bitmap(16, 16), new Bitmap(16, 16), text);
          }
        }
        return m_status_dict;
      }
    }

    private void BuildColumns()
    {
      var table = m_chart.GanttTable;
      // Cleared first, so a rebuild replaces the columns instead of adding to them.
      table.Columns.Clear();
      foreach (ColumnSets.Column column in m_order.Order)
      {
        TableColumn table_column = CreateColumn(column.Position);
        // The model's mapping must hold every position in the order; the column shows the task
        // property named there.
        table_column.MappingName = GanttChartModel.PropertyMappingDict[column.Position];
        table_column.HeaderText = column.DisplayName;
        // Only paint columns take a header tooltip.
        var painted = table_column as PaintTableColumn;
        if (painted != null)
        {
          painted.HeaderTooltipText = column.DisplayName;
        }
        table.Columns.Add(table_column);
      }
    }

    private TableColumn CreateColumn(ColumnEnum position)
    {
      // Start and end columns share one kind; only the mapping name set in BuildColumns tells them
      // apart. Columns not listed get a plain paint column with no cell editor, TotalCost among
      // them.
      switch (position)
      {
        case ColumnEnum.Active:
          return new CheckBoxColumn { Width = 30 };
        case ColumnEnum.Name:
          return new PaintTreeColumn { Width = 200 };
        case ColumnEnum.Status:
          return new StatusImageColumn(StatusDict) { Width = 40 };
        case ColumnEnum.PlannedStart:
        case ColumnEnum.PlannedEnd:
          return new DateColumn("PlannedEnabled") { Format = TimelinerFormatting.DateTimeEditFormat, FormatInfo = CultureInfo.CurrentCulture, CellEditor = new DateEditor(this) };
        case ColumnEnum.ActualStart:
        case ColumnEnum.ActualEnd:
          return new DateColumn("ActualEnabled") { Format = TimelinerFormatting.DateTimeEditFormat, FormatInfo = CultureInfo.CurrentCulture, CellEditor = new DateEditor(this) };
        case ColumnEnum.TaskType:
          var type_editor = new TaskTypeEditor();
          // The task types are read only when the column is made, that is, when the columns are
          // rebuilt.
          type_editor.UpdateTaskDefinitions(m_model.DocTimeliner.SimulationTaskTypes);
          return new TaskTypeColumn { CellEditor = type_editor };
        case ColumnEnum.Attached:
          return new AttachedColumn(Cursors.Default) { Width = 150 };
        case ColumnEnum.MaterialCost:
        case ColumnEnum.LaborCost:
        case ColumnEnum.EquipmentCost:
        case ColumnEnum.SubcontractorCost:
          return new PaintTableColumn { CellEditor = new CostEditor() };
        case ColumnEnum.Script:
        case ColumnEnum.Animation:
          return new SavedItemReferenceColumn { CellEditor = new SavedItemReferenceEditor() };
        case ColumnEnum.AnimationBehaviour:
          return new AnimBehaviourColumn { CellEditor = new AnimBehaviourEditor() };
        case ColumnEnum.DataProgress:
          return new PaintTableColumn { CellEditor = new ProgressEditor() };
        default:
          return new PaintTableColumn();
      }
    }

    /// <summary>Sets the chart's bars for the date mode (planned, actual, or both in halves of the row).</summary>
    public void RefreshActivityBarStyles()
    {
      if (m_chart == null)
      {
        return;
      }
      // Cleared so a mode change replaces the styles rather than stacking them.
      m_chart.BarStyles.Clear();
      // In the single-date modes, summary and ordinary tasks get different bars.
      Func<IActivity, bool> normal = a => !a.IsSummary;
      Func<IActivity, bool> summary = a => a.IsSummary;
      switch (m_date_mode)
      {
        case GanttDateModeEnum.DisplayPlanned:
          m_chart.BarStyles.Add(BarStyle("PlannedStart", "PlannedEnd", Color.SteelBlue, new ActivityBar(), normal));
          m_chart.BarStyles.Add(BarStyle("PlannedStart", "PlannedEnd", Color.DimGray, new SummaryPvABar(SummaryPvABar.DisplayType.ePLANNED), summary));
          break;
        case GanttDateModeEnum.DisplayActual:
          m_chart.BarStyles.Add(BarStyle("ActualStart", "ActualEnd", Color.ForestGreen, new ActivityBar(), normal));
          m_chart.BarStyles.Add(BarStyle("ActualStart", "ActualEnd", Color.DimGray, new SummaryPvABar(SummaryPvABar.DisplayType.eACTUAL), summary));
          break;
        case GanttDateModeEnum.DisplayPlannedVsActual:
          // No filter here, so every task, summary or not, gets both an actual and a planned bar.
          m_chart.BarStyles.Add(BarStyle("ActualStart", "ActualEnd", Color.ForestGreen, new SummaryPvABar(SummaryPvABar.DisplayType.eACTUAL), null));
          m_chart.BarStyles.Add(BarStyle("PlannedStart", "PlannedEnd", Color.SteelBlue, new SummaryPvABar(SummaryPvABar.DisplayType.ePLANNED), null));
          break;
      }
      // Redraws with the new styles.
      m_chart.RefreshChart();
    }

    private static ActivityBarStyle BarStyle(string start, string end, Color color, ActivityBar bar, Func<IActivity, bool> filter)
    {
      return new ActivityBarStyle
      {
        StartProperty = start,
        EndProperty = end,
        Color = color,
        Bar = bar,
        Filter = filter,
        InvalidDate = GanttChartModel.m_date_invalid_gantt,
      };
    }

    /// <summary>Selects and shows the task's row.</summary>
    public void HighlightTask(TimelinerTask task)
    {
      var activity = m_model.FindActivity(task);
      if (activity != null)
      {
        Highlight(activity);
      }
    }

    private void OnActivityHighlighted(object sender, GanttChartModelActivityArgs e)
    {
      Highlight(e.Activity);
    }

    private void Highlight(GanttChartActivity activity)
    {
      // Before the chart exists there is no row to select, so the request is dropped.
      var table = m_chart == null ? null : m_chart.GanttTable as ActivityTable;
      if (table == null)
      {
        return;
      }
      int row = table.IndexOf(activity);
      // An activity not in the table changes nothing.
      if (row >= 0)
      {
        table.SetSelection(row);
      }
    }

    private void OnModelRebuilt(object sender, EventArgs e)
    {
      // Before the chart exists nothing needs redrawing; the chart reads the model when it is
      // made.
      if (m_chart != null)
      {
        m_chart.RefreshChart();
      }
    }

    /// <summary>The selected row's task becomes the TimeLiner's current task (asked by this pane itself).</summary>
    private void Table_SelectionChanged(object sender, EventArgs e)
    {
      var table = (ActivityTable)m_chart.GanttTable;
      var rows = table.GetSelection();
      // Only the first selected row counts. An empty selection, or a row without a task, leaves
      // the current task as it is.
      var activity = rows.Length > 0 ? table.GetActivityAt(rows[0]) as GanttChartActivity : null;
      if (activity != null && activity.Task != null)
      {
        TimelinerCurrentTask.SetCurrentTask(activity.Task, true);
        // Attached items become the document selection only when the option is on.
        if (Options.AutoSelectAttached)
        {
          SelectTLSelection(activity.Attached);
        }
      }
    }

    /// <summary>The items a task is attached to become the document's current selection.</summary>
    public static void SelectTLSelection(TimelinerSelection selection)
    {
      if (selection == null)
      {
        return;
      }
      Application.MainDocument.CurrentSelection.CopyFrom(selection);
    }

    /// <summary>Puts the date on the clipboard (as text in the round-trip format).</summary>
    public void CopyDateToClipboard(DateTime date)
    {
      // Stored before the clipboard write, so a paste in this process still works when the write
      // fails.
      s_copied_date = date;
      try
      {
        // The round-trip form is year-month-day, T, then the time with seven fraction digits, then
        // Z or an offset for UTC and local dates; invariant culture lets any culture read it back.
        // ExternalException (clipboard held elsewhere) and ThreadStateException (thread not STA)
        // are ignored.
        Clipboard.SetText(date.ToString("o", CultureInfo.InvariantCulture));
      }
      catch (Exception e) when (e is System.Runtime.InteropServices.ExternalException || e is System.Threading.ThreadStateException)
      {
      }
    }

    /// <summary>The date on the clipboard; false when it holds none.</summary>
    public bool GetDateFromClipboard(out DateTime date)
    {
      try
      {
        // Any date text in invariant culture parses, not only the round-trip form; RoundtripKind
        // reads a Z as UTC and an offset as local time.
        if (Clipboard.ContainsText() && DateTime.TryParse(Clipboard.GetText(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
        {
          return true;
        }
      }
      catch (Exception e) when (e is System.Runtime.InteropServices.ExternalException || e is System.Threading.ThreadStateException)
      {
      }
      // Reached when the clipboard can't be read or holds no text or non-date text. Falls back to
      // the last date copied by any GanttVM in this process, or to the invalid marker with false
      // when none was copied.
      date = s_copied_date ?? GanttChartModel.m_date_invalid_gantt;
      return s_copied_date.HasValue;
    }

    #region Table mouse and keys: passed to the column under the mouse

    /// <summary>
    /// The column last under the mouse; it is told to drop its hover state when the mouse leaves
    /// it.
    /// </summary>
    private TableColumn m_last_move_column;

    private TableColumn ColumnAt(TreeTable.HitTestInfo info)
    {
      // Only cells map to a column; headers and empty space give null, so no column gets the
      // event.
      return info.Type == TreeTable.HitTestType.Cell ? m_chart.GanttTable.Columns[info.Column] : null;
    }

    private void Table_MouseClick(object sender, MouseEventArgs e)
    {
      var info = m_chart.GanttTable.HitTest(e.Location);
      (ColumnAt(info) as IGanttTableColumnMouseClick)?.MouseClick(e, info);
    }

    private void Table_MouseMove(object sender, MouseEventArgs e)
    {
      var info = m_chart.GanttTable.HitTest(e.Location);
      var column = ColumnAt(info);
      // The previous column is cleared before the new one gets the move, so hover state follows
      // the mouse from column to column.
      if (column != m_last_move_column)
      {
        (m_last_move_column as IGanttTableColumnMouseMove)?.InvalidateMouseMove();
        m_last_move_column = column;
      }
      (column as IGanttTableColumnMouseMove)?.MouseMove(e, info);
    }

    private void Table_MouseLeave(object sender, EventArgs e)
    {
      (m_last_move_column as IGanttTableColumnMouseMove)?.InvalidateMouseMove();
      m_last_move_column = null;
    }

    private void Table_MouseDown(object sender, MouseEventArgs e)
    {
      var info = m_chart.GanttTable.HitTest(e.Location);
      (ColumnAt(info) as IGanttTableColumnMouseUpDown)?.MouseDown(e, info);
    }

    private void Table_MouseUp(object sender, MouseEventArgs e)
    {
      var info = m_chart.GanttTable.HitTest(e.Location);
      // The release goes to every column, not only the one under the mouse, so a column that got
      // the press sees the release even if the mouse has left it.
      foreach (var column in m_chart.GanttTable.Columns.OfType<IGanttTableColumnMouseUpDown>())
      {
        column.MouseUp(e, info);
      }
    }

    private void Table_KeyDown(object sender, KeyEventArgs e)
    {
      // Keys have no position, so every column gets them.
      foreach (var column in m_chart.GanttTable.Columns.OfType<IGanttTableColumnKeyDown>())
      {
        column.KeyDown(e);
      }
    }

    #endregion
  }
}

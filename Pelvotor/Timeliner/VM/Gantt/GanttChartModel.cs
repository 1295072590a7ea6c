using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Data;

namespace Autodesk.Pelvotor.Timeliner.VM.Gantt
{
  /// <summary>
  /// The Gantt chart's model of the main document's TimeLiner tasks: one GanttChartActivity per task, in
  /// the task tree's shape, rebuilt whenever the TimeLiner changes. It also holds the names of the
  /// activity properties each Gantt column shows.
  /// </summary>
  internal class GanttChartModel : BaseGanttModel
  {
    /// <summary>
    /// Stands for "no date" wherever the chart needs a DateTime (a task's unset date, an unset range).
    /// </summary>
    internal static readonly DateTime m_date_invalid_gantt = DateTime.MinValue;

    private DocumentTimeliner m_doc_tl;

    public GanttChartModel()
    {
      m_doc_tl = Application.MainDocument.GetTimeliner();
      m_doc_tl.Changed += OnTimelinerChanged;
      Bounds = new TimeBounds();
      Rebuild();
    }

    public override void Dispose()
    {
      if (m_doc_tl != null)
      {
        m_doc_tl.Changed -= OnTimelinerChanged;
        m_doc_tl = null;
      }
      base.Dispose();
    }

    /// <summary>The TimeLiner the activities stand for.</summary>
    internal DocumentTimeliner DocTimeliner
    {
      get { return m_doc_tl; }
    }

    /// <summary>True while the activities are being made again from the tasks.</summary>
    internal bool IsRebuilding { get; private set; }

    /// <summary>The time range the chart shows.</summary>
    internal TimeBounds Bounds { get; private set; }

    /// <summary>Raised when a task is to be highlighted (the activity that stands for it).</summary>
    internal event EventHandler<GanttChartModelActivityArgs> ActivityHighlighted;

    /// <summary>Raised after the activities were made again from the tasks.</summary>
    internal event EventHandler Rebuilt;

    /// <summary>The GanttChartActivity property each column shows.</summary>
    internal static readonly Dictionary<GanttVM.ColumnEnum, string> PropertyMappingDict = new Dictionary<GanttVM.ColumnEnum, string>
    {
      { GanttVM.ColumnEnum.Active, "IsActive" },
      { GanttVM.ColumnEnum.Name, "TaskName" },
      { GanttVM.ColumnEnum.Status, "Status" },
      { GanttVM.ColumnEnum.PlannedStart, "PlannedStart" },
      { GanttVM.ColumnEnum.PlannedEnd, "PlannedEnd" },
      { GanttVM.ColumnEnum.ActualStart, "ActualStart" },
      { GanttVM.ColumnEnum.ActualEnd, "ActualEnd" },
      { GanttVM.ColumnEnum.TaskType, "TaskType" },
      { GanttVM.ColumnEnum.Attached, "Attached" },
      { GanttVM.ColumnEnum.MaterialCost, "MaterialCost" },
      { GanttVM.ColumnEnum.LaborCost, "LaborCost" },
      { GanttVM.ColumnEnum.EquipmentCost, "EquipmentCost" },
      { GanttVM.ColumnEnum.SubcontractorCost, "SubcontractorCost" },
      { GanttVM.ColumnEnum.TotalCost, "TotalCost" },
      { GanttVM.ColumnEnum.Script, "Script" },
      { GanttVM.ColumnEnum.Animation, "Animation" },
      { GanttVM.ColumnEnum.AnimationBehaviour, "AnimBehaviour" },
      { GanttVM.ColumnEnum.SimulationProgress, "SimulationProgress" },
      { GanttVM.ColumnEnum.Comments, "Comments" },
      { GanttVM.ColumnEnum.DisplayID, "DisplayId" },
      { GanttVM.ColumnEnum.Link, "DataSource" },
      { GanttVM.ColumnEnum.DataProgress, "WorkComplete" },
      { GanttVM.ColumnEnum.User1, "User1" },
      { GanttVM.ColumnEnum.User2, "User2" },
      { GanttVM.ColumnEnum.User3, "User3" },
      { GanttVM.ColumnEnum.User4, "User4" },
      { GanttVM.ColumnEnum.User5, "User5" },
      { GanttVM.ColumnEnum.User6, "User6" },
      { GanttVM.ColumnEnum.User7, "User7" },
      { GanttVM.ColumnEnum.User8, "User8" },
      { GanttVM.ColumnEnum.User9, "User9" },
      { GanttVM.ColumnEnum.User10, "User10" },
    };

    /// <summary>The column that shows each GanttChartActivity property (for the names of its edits).</summary>
    internal Dictionary<string, GanttVM.ColumnEnum> PropertyReverseMappingDict
    {
      get
      {
        var reverse = new Dictionary<string, GanttVM.ColumnEnum>();
        foreach (var pair in PropertyMappingDict)
        {
          reverse[pair.Value] = pair.Key;
        }
        return reverse;
      }
    }

    /// <summary>The activity that stands for the task; null when none does.</summary>
    internal GanttChartActivity FindActivity(TimelinerTask task)
    {
      return task == null ? null : Find(Activities, task);
    }

    private static GanttChartActivity Find(IActivityCollection activities, TimelinerTask task)
    {
      foreach (GanttChartActivity activity in activities)
      {
        if (activity.Task != null && activity.Task.Equals(task))
        {
          return activity;
        }
        var found = Find(activity.ChildActivities, task);
        if (found != null)
        {
          return found;
        }
      }
      return null;
    }

    /// <summary>Asks the views to highlight the task's activity.</summary>
    internal void HighlightTask(TimelinerTask task)
    {
      var activity = FindActivity(task);
      if (activity != null)
      {
        ActivityHighlighted?.Invoke(this, new GanttChartModelActivityArgs(activity));
      }
    }

    private void OnTimelinerChanged(object sender, SavedItemChangedEventArgs e)
    {
      Rebuild();
    }

    /// <summary>Makes the activities again from the TimeLiner's tasks; the old ones are no longer valid.</summary>
    internal void Rebuild()
    {
      IsRebuilding = true;
      try
      {
        foreach (GanttChartActivity activity in Activities)
        {
          activity.MakeNoLongerValid();
        }
        Activities.Clear();
        if (m_doc_tl != null)
        {
          Add(Activities, m_doc_tl.Tasks);
        }
      }
      finally
      {
        IsRebuilding = false;
      }
      RaiseActivitiesChanged(new ActivitiesChangeEventArgs(ActivitiesAction.Reset, null));
      Rebuilt?.Invoke(this, EventArgs.Empty);
    }

    private void Add(IActivityCollection activities, TimelinerTaskCollection tasks)
    {
      for (int index = 0; index < tasks.Count; index++)
      {
        var activity = new GanttChartActivity(this);
        activity.CollectionIndex = index;
        activities.Add(activity);
        Add(activity.ChildActivities, tasks[index].Children);
      }
    }
  }
}
